using drataVio.models;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// The town's objects of a seasonal event (tapped to open its pages); they show while the user
	/// has the event's data, the boss's only while the map also holds the event's boss sector.
	/// </summary>
	public abstract class ASpecialEventHandler<T> : MonoBehaviour where T : class
	{
		public GameObject eventObject;
		public GameObject bossObject;

		private T _data;

		/// <summary>The event's boss sector in the map, null if none.</summary>
		protected abstract Map.BossSector GetBossSector();

		private void Start()
		{
			Map.Changed += Refresh;
		}

		private void OnDestroy()
		{
			Map.Changed -= Refresh;
		}

		public void SetData(T data)
		{
			_data = data;
			Refresh();
		}

		private void Refresh()
		{
			eventObject.SetActive(_data != null);
			bossObject.SetActive(_data != null && Models.map != null && GetBossSector() != null);
		}
	}
}
