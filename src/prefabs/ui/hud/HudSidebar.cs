using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The side bar of the HUD with its menu buttons.
	/// </summary>
	public class HudSidebar : MonoBehaviour
	{
	}
}
