using UnityEngine;

namespace scene
{
	/// <summary>
	/// A root view of the scene (town, map); its visibility is its GameObject's.
	/// </summary>
	public abstract class AView : MonoBehaviour, IView
	{
		public void Init()
		{
			DoInit();
		}

		protected abstract void DoInit();

		public abstract ACameraController GetCamera();

		public bool IsActive()
		{
			return gameObject.activeSelf;
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}
	}
}
