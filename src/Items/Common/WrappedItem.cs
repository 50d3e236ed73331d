/*
 * Contract for an item with a text and a checked state, set up with a click callback that receives
 * the item.
 */
using System;

namespace Items.Common
{
	public interface WrappedItem
	{
		void UpdateItem(string text, bool isChecked);

		void Init(string text, Action<WrappedItem> onClick, bool isChecked);
	}
}
