using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The countdown to the next clan war fight.
	/// </summary>
	public class HudGroupWarCountdown : MonoBehaviour
	{
	}
}
