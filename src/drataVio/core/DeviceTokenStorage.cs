namespace drataVio.core
{
	/// <summary>
	/// Keeps the session token on the device (DataStore) with the id of the device it was given to;
	/// a token kept for another device counts as none.
	/// </summary>
	public sealed class DeviceTokenStorage : DeviceIdentifierStorageInterface
	{
		private const string TOKEN = "token";
		private const string TOKEN_DEVICE = "tokenDevice";

		/// <summary>
		/// Stores newToken for the device; false when it is empty or already stored.
		/// </summary>
		public bool MaybeUpdate(DeviceIdentifier deviceIdentifier, string newToken)
		{
			if (string.IsNullOrEmpty(newToken) || (newToken == GetToken() && IsSameDevice()))
				return false;

			DataStore.SetString(TOKEN, newToken);
			DataStore.SetString(TOKEN_DEVICE, deviceIdentifier.id);
			return true;
		}

		public bool IsSameDevice()
		{
			return DataStore.GetString(TOKEN_DEVICE) == DeviceIdentifier.Get().id;
		}

		/// <summary>
		/// The stored token, "" when there is none for this device.
		/// </summary>
		public string GetToken()
		{
			return IsSameDevice() ? DataStore.GetString(TOKEN, "") : "";
		}

		public void Delete()
		{
			DataStore.DeleteKey(TOKEN);
			DataStore.DeleteKey(TOKEN_DEVICE);
		}
	}
}
