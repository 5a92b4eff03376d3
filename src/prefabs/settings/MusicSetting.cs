using drataVio.core;

namespace prefabs.settings
{
	/// <summary>
	/// The volume of the music, 0..10 (full by default), kept in the DataStore.
	/// </summary>
	public class MusicSetting
	{
		public static int GetVolume()
		{
			return DataStore.GetInt("settings.musicVolume", 10);
		}

		public static void SetVolume(int volume)
		{
			DataStore.SetInt("settings.musicVolume", volume);
		}
	}
}
