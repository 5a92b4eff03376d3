using System.Collections.Generic;
using drataVio.core;
using UnityEngine;

namespace prefabs
{
	/// <summary>
	/// A list of rows, one copy of the entry prefab per data item; copies are reused when the data
	/// changes.
	/// </summary>
	public abstract class InfiniteScroller<T> : MonoBehaviour
	{
		/// <summary>
		/// One row; SetData fills it from its item.
		/// </summary>
		public abstract class Entry : MonoBehaviour
		{
			public abstract void SetData(T data);
		}

		public Entry prefab;
		public Transform content;

		private GOPool<Entry> _pool;

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		public void SetData(IList<T> data)
		{
			if (_pool == null)
			{
				// The prefab may sit in the list as a template; it never shows itself.
				prefab.gameObject.SetActive(false);
				_pool = GOPool.Create(prefab);
			}

			_pool.Mark();
			foreach (var item in data)
			{
				_pool.AddTo(content).SetData(item);
			}
			_pool.Trim();
		}
	}
}
