using System;
using drataVio.core;

namespace drataVio.models.types
{
	/// <summary>
	/// An on/off setting of the device, kept in the DataStore; on until turned off.
	/// </summary>
	public sealed class Settings
	{
		public static readonly Settings SOUND = new Settings("settings.sound");
		public static readonly Settings AMBIENCE = new Settings("settings.ambience");
		public static readonly Settings MUSIC = new Settings("settings.music");
		public static readonly Settings BUILDING_LEVEL = new Settings("settings.buildingLevel");

		private readonly string _key;

		/// <summary>
		/// Raised with the new value when it is set.
		/// </summary>
		public event Action<bool> Changed;

		private Settings(string key)
		{
			_key = key;
		}

		public bool IsEnabled()
		{
			return DataStore.GetInt(_key, 1) == 1;
		}

		public void SetEnabled(bool enabled)
		{
			DataStore.SetInt(_key, enabled ? 1 : 0);
			Changed?.Invoke(enabled);
		}
	}
}
