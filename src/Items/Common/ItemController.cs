/*
 * Gives item views cached access to their required tk2dUILayout, which is fetched with
 * GetComponent on first read.
 */
using UnityEngine;

namespace Items.Common
{
	[RequireComponent(typeof(tk2dUILayout))]
	public class ItemController : MonoBehaviour
	{
		private tk2dUILayout _layout;

		public tk2dUILayout Layout
		{
			get
			{
				if (_layout == null)
				{
					_layout = GetComponent<tk2dUILayout>();
				}
				return _layout;
			}
		}
	}
}
