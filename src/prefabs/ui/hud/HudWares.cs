using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The ware stocks of the town.
	/// </summary>
	public class HudWares : MonoBehaviour
	{
	}
}
