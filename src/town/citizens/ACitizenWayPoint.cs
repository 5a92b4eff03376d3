using UnityEngine;

namespace town.citizens {
	/// <summary>
	/// A point of the citizens' walking net; a citizen goes on to one of its next points.
	/// </summary>
	public abstract class ACitizenWayPoint : MonoBehaviour {
		public ACitizenWayPoint[] nextWayPoints;

		public Vector3 Position {
			get { return transform.position; }
		}
	}
}
