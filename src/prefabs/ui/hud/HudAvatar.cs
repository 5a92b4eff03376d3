/*
 * Redraws the HUD avatar and its rank progress ring from Models.user on every User change event,
 * and opens the player's profile page when clicked.
 */
using drataVio.models;
using prefabs.profile;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	public class HudAvatar : CircleAvatar
	{
		public Image progress;

		private void Awake()
		{
			// Subscribed for the object's whole lifetime and removed in OnDestroy, so the static
			// event holds no destroyed avatar.
			ChangeEventSource<User>.Changed += OnUserChanged;
		}

		private void OnDestroy()
		{
			ChangeEventSource<User>.Changed -= OnUserChanged;
		}
		
		public override void OnClick()
		{
			Sound.BUTTON.Play();
			Fullscreen.Show<MyProfilePageController>();
		}

		private void OnUserChanged()
		{
			SetData(Models.user);
			// rankProgress is read as a percentage, so 75 gives a fillAmount of 0.75.
			progress.fillAmount = Models.user.rankProgress / 100f;
		}
	}
}
