using UnityEngine;
using UnityEngine.UI;

namespace drataVio.scene.ui {
	/// <summary>
	/// A "+1.2k" text that flies off a resource when shown; its animation restarts on each activation.
	/// </summary>
	public class ResourceFlyer : MonoBehaviour {
		public Text flyerText;
	}
}
