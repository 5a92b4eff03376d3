using UnityEngine;

namespace scene
{
	/// <summary>
	/// One model of the port ship, shown for its type and action and placed at its offset.
	/// </summary>
	public class PortshipModel : MonoBehaviour
	{
		public PortshipType type;
		public PortshipAction action;
		public Vector3 offset;
	}
}
