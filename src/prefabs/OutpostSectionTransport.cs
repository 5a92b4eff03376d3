using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The transport part of the outpost pages: the assigned outpost's ware and load, and the button
	/// that sends the transport off while none is under way or waiting in town.
	/// </summary>
	public class OutpostSectionTransport : AOutpostSection
	{
		public Text ware;
		public Text load;
		public Button startButton;

		protected override void Refresh()
		{
			var transport = Models.map.transports[_type];
			ware.text = Models.i18n.Get("ware." + _type);
			load.text = Models.con.outposts[transport.outpostID].load.ToString("N0") + " " + Models.i18n.Get("ware." + _type);
			startButton.interactable = transport.amount == 0 && !transport.IsMoving();
		}

		public void OnStartClick()
		{
			new StartTransport(new ActionButton(startButton), _type).Run(_ => Refresh());
		}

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
