using UnityEngine;

namespace scene
{
	/// <summary>
	/// The town's objects of a seasonal event (tapped to open its pages); they show while the user
	/// has the event's data.
	/// </summary>
	public abstract class ASpecialEventHandler<T> : MonoBehaviour where T : class
	{
		public GameObject eventObject;
		public GameObject bossObject;

		public void SetData(T data)
		{
			eventObject.SetActive(data != null);
			bossObject.SetActive(data != null);
		}
	}
}
