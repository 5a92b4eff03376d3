using drataVio.core;

namespace prefabs.settings
{
	/// <summary>
	/// The volume of the background noises, 0..10 (full by default), kept in the DataStore.
	/// </summary>
	public class AmbienceSetting
	{
		public static int GetVolume()
		{
			return DataStore.GetInt("settings.ambienceVolume", 10);
		}

		public static void SetVolume(int volume)
		{
			DataStore.SetInt("settings.ambienceVolume", volume);
		}
	}
}
