/*
 * Keeps one item view per target object. UpdateItems first removes views whose targets are gone,
 * then refreshes existing views or creates and binds new ones. Subclasses supply the text, checked
 * state, picture and click behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Items.Common
{
	public abstract class WrappedItemsController<K, T> : ItemsController<K> where K : ItemController, WrappedItem
	{
		protected readonly Dictionary<T, K> _itemBindings = new Dictionary<T, K>();

		protected abstract string GetTextByTarget(T key);

		protected abstract GameObject GetGOByTarget(T key);

		protected virtual bool IsChecked(T key)
		{
			return false;
		}

		protected virtual void OnClick(GameObject go, T key)
		{
		}

		protected virtual void SetPicture(K item, GameObject go)
		{
		}

		public void UpdateItems(ICollection<T> targets)
		{
			CleanRemovedItems(targets);
			foreach (var target in targets)
			{
				UpdateItem(target);
			}
		}

		private void CleanRemovedItems(ICollection<T> targets)
		{
			var removed = new List<T>();
			foreach (var pair in _itemBindings)
			{
				if (targets.Contains(pair.Key))
				{
					continue;
				}
				Remove(pair.Value);
				removed.Add(pair.Key);
			}
			// Keys are collected and removed after the loop because a Dictionary cannot be
			// modified while it is being enumerated.
			removed.ForEach(key => _itemBindings.Remove(key));
		}

		protected virtual void UpdateItem(T target)
		{
			string text = GetTextByTarget(target);
			if (_itemBindings.ContainsKey(target))
			{
				_itemBindings[target].UpdateItem(text, IsChecked(target));
				return;
			}

			K item = AddOne();
			// The click callback captures target, so GetGOByTarget is called again at click time.
			item.Init(text, binding => OnClick(GetGOByTarget(target), target), IsChecked(target));
			SetPicture(item, GetGOByTarget(target));
			_itemBindings.Add(target, item);
		}

		public void Clear()
		{
			Clear(null);
			_itemBindings.Clear();
		}
	}
}
