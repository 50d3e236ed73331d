/*
 * Pool contract: Spawn returns a Transform for a prefab; Despawn takes one back.
 */
using UnityEngine;

namespace Items.Common
{
	public interface IPool
	{
		Transform Spawn(Transform prefab);

		void Despawn(Transform transform);
	}
}
