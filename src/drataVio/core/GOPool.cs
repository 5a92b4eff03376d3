using System.Collections.Generic;
using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// Makes a pool of copies of one prefab.
	/// </summary>
	public static class GOPool
	{
		public static GOPool<T> Create<T>(T prefab) where T : Component
		{
			return new GOPool<T>(prefab);
		}
	}

	/// <summary>
	/// Reuses copies of a prefab: Mark starts a refill, each AddTo hands out the next copy (made
	/// when none is left), and Trim hides the copies not handed out since Mark.
	/// </summary>
	public sealed class GOPool<T> where T : Component
	{
		private readonly T _prefab;
		private readonly List<T> _items = new List<T>();
		private int _used;

		public GOPool(T prefab)
		{
			_prefab = prefab;
		}

		public void Mark()
		{
			_used = 0;
		}

		public T AddTo(Component container)
		{
			T item;
			if (_used < _items.Count)
			{
				item = _items[_used];
			}
			else
			{
				item = Object.Instantiate(_prefab, container.transform, false);
				_items.Add(item);
			}
			_used++;
			// Appended as the container's last child, so items keep the order they were added in.
			item.transform.SetParent(container.transform, false);
			item.transform.SetAsLastSibling();
			item.gameObject.SetActive(true);
			return item;
		}

		public void Trim()
		{
			for (var i = _used; i < _items.Count; i++)
			{
				_items[i].gameObject.SetActive(false);
			}
		}
	}
}
