using drataVio.core.actions;
using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// One transport of the list: its load, start and what became of it.
	/// </summary>
	public class TransportListEntry : InfiniteScroller<GetTransports.Entry>.Entry
	{
		public Text load;
		public Text state;

		public override void SetData(GetTransports.Entry data)
		{
			load.text = data.amount.ToString("N0") + " " + Models.i18n.Get("ware." + data.wareType);
			state.text = data.dtStart.ToLocalTime().ToString("g") + " " + Models.i18n.Get("transport.state." + data.state);
		}
	}
}
