using drataVio.models;

namespace prefabs
{
	/// <summary>
	/// The transport part of the outpost pages.
	/// </summary>
	public static class OutpostSectionTransport
	{
		/// <summary>
		/// Tells how much of a transport's load fitted into the store and that the rest stays on it.
		/// </summary>
		public static void ShowStorageFullMessage(int transferred, int load, string wareType)
		{
			Dialog.Ok(Models.i18n.Get("storageFull.title"), Models.i18n.Get("storageFull.partial",
				"num", transferred.ToString("N0"), "load", load.ToString("N0"), "resource", Models.i18n.Get("ware." + wareType)));
		}
	}
}
