using UnityEngine;

namespace drataVio.town {
	public class TownBaseController : MonoBehaviour {
		public GameObject townBase;

		private Vector3 _startingPos;

		/// <summary>
		/// Moves townBase to this object's position while enabled and puts it back on disable.
		/// </summary>
		void OnEnable () {
			_startingPos = townBase.transform.position;
			townBase.transform.position = transform.position; // Gets passed the parent pos, this one only has child offsets
			townBase.SetActive (true);
		}

		void OnDisable () {
			townBase.SetActive (false);
			townBase.transform.position = _startingPos;
		}
	}
}
