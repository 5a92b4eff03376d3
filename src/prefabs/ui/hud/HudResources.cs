using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The player's money, coins and energy at the top of the HUD.
	/// </summary>
	public class HudResources : MonoBehaviour
	{
	}
}
