using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// Marks a HUD child that stays hidden while the intro runs.
	/// </summary>
	public class DisableDuringIntro : MonoBehaviour
	{
	}
}
