/*
 * Lays out a list of item views in a grid under this transform. AddOne gets an instance from a
 * pool when GetPool returns one, or else by Instantiate. AddInstance then parents it, appends it
 * and places it by its index. Remove and Clear release items the same way they were created.
 * Positions are derived from the Item prefab's layout bounds, Layout, Alignment and the Rows or
 * Columns line size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Items.Common
{
	public abstract class ItemsController<T> : MonoBehaviour where T : ItemController
	{
		public T Item;

		public ItemsLayout Layout;

		public ItemsAlignment Alignment;

		public tk2dUIScrollableArea ScrollableArea;

		public int Rows;

		public int Columns;

		protected List<T> _items = new List<T>();

		public List<T> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Returning null makes AddOne use Instantiate and item removal use Destroy; subclasses
		/// return a pool to spawn and despawn instead.
		/// </summary>
		public virtual IPool GetPool()
		{
			return null;
		}

		/// <summary>
		/// A null prefab falls back to Item, and spacing always uses Item's bounds whatever prefab
		/// is spawned.
		/// </summary>
		public T AddOne(T prefab = null)
		{
			if (prefab == null)
			{
				prefab = Item;
			}

			var pool = GetPool();
			T instance = pool != null
				? pool.Spawn(prefab.transform).GetComponent<T>()
				: Instantiate(prefab);
			return AddInstance(instance);
		}

		public T AddInstance(T inst)
		{
			inst.transform.SetParent(transform);
			Items.Add(inst);
			inst.transform.localPosition = GetPositionByIndex(Items.Count - 1);

			// Centered offsets depend on the item count, so adding one item shifts every earlier
			// item and all of them are repositioned.
			if (Alignment == ItemsAlignment.Center)
			{
				UpdateAllPositions();
			}

			if (ScrollableArea != null)
			{
				ScrollableArea.ContentLength = ScrollableArea.MeasureContentLength();
			}

			return inst;
		}

		public void Remove(T item)
		{
			Items.Remove(item);
			DestroyObj(item);
			UpdateAllPositions();
		}

		private void DestroyObj(T item)
		{
			var pool = GetPool();
			if (pool != null)
			{
				pool.Despawn(item.transform);
			}
			else
			{
				Destroy(item.gameObject);
			}
		}

		/// <summary>
		/// With customDestroy the caller decides what happens to each item; positions are not
		/// recomputed because the list ends empty.
		/// </summary>
		public void Clear(Action<T> customDestroy = null)
		{
			foreach (var item in Items)
			{
				if (customDestroy != null)
				{
					customDestroy(item);
				}
				else
				{
					DestroyObj(item);
				}
			}
			Items.Clear();
		}

		private void UpdateAllPositions()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				Items[i].transform.localPosition = GetPositionByIndex(i);
			}
		}

		private Vector3 GetPositionByIndex(int index)
		{
			switch (Alignment)
			{
				case ItemsAlignment.Left:
					return GetPositionByIndexLeftAligned(index);
				case ItemsAlignment.Center:
					return GetPositionByIndexCenterAligned(index);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Walks from index 0, stepping MainSize along the line and jumping to the start of the
		/// next line every LineSize items; a LineSize of 0 never wraps. Example: horizontal layout,
		/// 100-wide items, Columns 3: index 4 lands at (100, -height).
		/// </summary>
		private Vector3 GetPositionByIndexLeftAligned(int index)
		{
			var position = Vector3.zero;
			for (int i = 0; i < index; i++)
			{
				int next = i + 1;
				if (LineSize > 0 && next % LineSize == 0)
				{
					position = NewLineVector * NewLineSize * (next / LineSize);
				}
				else
				{
					position += LayoutVector * MainSize;
				}
			}
			return position;
		}

		private Vector3 GetPositionByIndexCenterAligned(int index)
		{
			// Shifts back by half the length of the widest line, min(count, LineSize); for
			// example, Columns 3 with five 100-wide items gives an offset of 150.
			int offset = Mathf.Clamp(_items.Count, _items.Count, LineSize > 0 ? LineSize : int.MaxValue) * MainSize / 2;
			var position = Vector3.zero - offset * LayoutVector;
			for (int i = 0; i < index; i++)
			{
				int next = i + 1;
				if (LineSize > 0 && next % LineSize == 0)
				{
					position = NewLineVector * NewLineSize * (next / LineSize) - offset * LayoutVector;
				}
				else
				{
					position += LayoutVector * MainSize;
				}
			}
			return position;
		}

		private int LineSize
		{
			get { return Layout == ItemsLayout.Horizontal ? Columns : Rows; }
		}

		private Vector3 LayoutVector
		{
			get { return Layout == ItemsLayout.Horizontal ? Vector3.right : Vector3.down; }
		}

		private Vector3 NewLineVector
		{
			get { return Layout == ItemsLayout.Horizontal ? Vector3.down : Vector3.right; }
		}

		private int NewLineSize
		{
			// The int casts truncate fractional bounds.
			get { return (int)(Layout == ItemsLayout.Horizontal ? ItemSize.y : ItemSize.x); }
		}

		private int MainSize
		{
			get { return (int)(Layout == ItemsLayout.Horizontal ? ItemSize.x : ItemSize.y); }
		}

		private Vector2 ItemSize
		{
			get { return Item.Layout.bMax - Item.Layout.bMin; }
		}
	}
}
