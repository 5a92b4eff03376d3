using prefabs.group;
using prefabs.settings;
using scene.audio;
using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The side bar of the HUD with its menu buttons.
	/// </summary>
	public class HudSidebar : MonoBehaviour
	{
		/// <summary>
		/// The clan button opens the clan screen.
		/// </summary>
		public void OnGroupClick()
		{
			Sound.BUTTON.Play();
			Fullscreen.Show<GroupPageController>();
		}

		/// <summary>
		/// The settings button opens the settings page.
		/// </summary>
		public void OnSettingsClick()
		{
			Sound.BUTTON.Play();
			Window.Show<SettingsPage>();
		}
	}
}
