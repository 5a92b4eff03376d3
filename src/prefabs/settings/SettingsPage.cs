/*
 * Shows the stored device settings and writes each change back. OnEnable loads the stored flags
 * and volumes into the controls. Each toggle handler plays a click and stores its flag. Each
 * volume handler stores the slider value and then applies the stored volume to the matching sound
 * channel. The account buttons hide the window before opening a full-screen page, while support
 * opens inside the window.
 */
using drataVio.models;
using drataVio.models.types;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.settings
{
	/// <summary>
	/// The device's settings: sound, ambience, music and building levels on or off, the three
	/// volumes, and the way to the account and support pages.
	/// </summary>
	public class SettingsPage : Page
	{
		public Toggle soundToggle;
		public Toggle ambienceToggle;
		public Toggle musicToggle;
		public Toggle buildingLevelToggle;
		public Slider soundVolume;
		public Slider ambienceVolume;
		public Slider musicVolume;

		public override string GetTitle()
		{
			return Models.i18n.Get("settings.page.title");
		}

		/// <summary>
		/// Shows the stored values without raising the change handlers.
		/// </summary>
		private void OnEnable()
		{
			soundToggle.SetIsOnWithoutNotify(Settings.SOUND.IsEnabled());
			ambienceToggle.SetIsOnWithoutNotify(Settings.AMBIENCE.IsEnabled());
			musicToggle.SetIsOnWithoutNotify(Settings.MUSIC.IsEnabled());
			buildingLevelToggle.SetIsOnWithoutNotify(Settings.BUILDING_LEVEL.IsEnabled());
			soundVolume.SetValueWithoutNotify(SoundSetting.GetVolume());
			ambienceVolume.SetValueWithoutNotify(AmbienceSetting.GetVolume());
			musicVolume.SetValueWithoutNotify(MusicSetting.GetVolume());
		}

		public void OnSoundChanged(bool isOn)
		{
			Sound.BUTTON.Play();
			Settings.SOUND.SetEnabled(isOn);
		}

		public void OnAmbienceChanged(bool isOn)
		{
			Sound.BUTTON.Play();
			Settings.AMBIENCE.SetEnabled(isOn);
		}

		public void OnMusicChanged(bool isOn)
		{
			Sound.BUTTON.Play();
			Settings.MUSIC.SetEnabled(isOn);
		}

		public void OnBuildingLevelChanged(bool isOn)
		{
			Sound.BUTTON.Play();
			Settings.BUILDING_LEVEL.SetEnabled(isOn);
		}

		public void OnSoundVolumeChanged(float volume)
		{
			Sound.BUTTON.Play();
			// The cast truncates the slider's float, so a value of 7.6 is stored as 7.
			SoundSetting.SetVolume((int)volume);
			// Reading the volume back from the DataStore keeps the channel equal to what was
			// stored, not to the raw slider value.
			SoundController.SetChannelVolume(SoundChannel.SFX, SoundSetting.GetVolume());
		}

		public void OnAmbienceVolumeChanged(float volume)
		{
			Sound.BUTTON.Play();
			AmbienceSetting.SetVolume((int)volume);
			SoundController.SetChannelVolume(SoundChannel.AMBIENCE, AmbienceSetting.GetVolume());
		}

		public void OnMusicVolumeChanged(float volume)
		{
			Sound.BUTTON.Play();
			MusicSetting.SetVolume((int)volume);
			SoundController.SetChannelVolume(SoundChannel.MUSIC, MusicSetting.GetVolume());
		}

		public void OnLoginOrRegisterClick()
		{
			Sound.BUTTON.Play();
			// The account pages come over the town, not over this page's window.
			Window.Hide();
			Fullscreen.Show<LoginOrRegister>();
		}

		public void OnAddCredentialsClick()
		{
			Sound.BUTTON.Play();
			Window.Hide();
			// The window is hidden first, as for login or register.
			Fullscreen.Show<AddCredentials>();
		}

		public void OnSupportClick()
		{
			Sound.BUTTON.Play();
			// Unlike the account pages, support is shown without hiding the window first.
			Window.Show<SupportPage>();
		}
	}
}
