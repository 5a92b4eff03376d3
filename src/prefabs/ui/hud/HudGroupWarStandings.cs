using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The standings of the running clan war.
	/// </summary>
	public class HudGroupWarStandings : MonoBehaviour
	{
	}
}
