/*
 * Outpost section base class: Prepare stores the type string, activates the object and then calls
 * the subclass's Refresh, which reads that string.
 */
using UnityEngine;

namespace prefabs
{
	public abstract class AOutpostSection : MonoBehaviour
	{
		protected string _type;

		protected abstract void Refresh();

		public void Prepare(string type)
		{
			_type = type;
			gameObject.SetActive(true);
			Refresh();
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
