using System;

namespace drataVio.core
{
	/// <summary>
	/// The device's id: made once and kept on the device, so it stays the same between starts.
	/// </summary>
	public sealed class DeviceIdentifier
	{
		private const string KEY = "deviceID";

		public readonly string id;

		private DeviceIdentifier(string id)
		{
			this.id = id;
		}

		public static DeviceIdentifier Get()
		{
			string id = DataStore.GetString(KEY);
			if (string.IsNullOrEmpty(id))
			{
				id = Guid.NewGuid().ToString("N");
				DataStore.SetString(KEY, id);
			}
			return new DeviceIdentifier(id);
		}

		public override string ToString()
		{
			return id;
		}
	}
}
