using drataVio.core;

namespace prefabs.settings
{
	/// <summary>
	/// The volume of the sound effects, 0..10 (full by default), kept in the DataStore.
	/// </summary>
	public class SoundSetting
	{
		public static int GetVolume()
		{
			return DataStore.GetInt("settings.soundVolume", 10);
		}

		public static void SetVolume(int volume)
		{
			DataStore.SetInt("settings.soundVolume", volume);
		}
	}
}
