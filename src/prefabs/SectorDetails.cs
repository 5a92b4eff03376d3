using System.Linq;
using drataVio.models;
using models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The panel beside the current region's sectors: the region's name and the loot for
	/// liberating it.
	/// </summary>
	public class SectorDetails : MonoBehaviour
	{
		public Text title;
		public Text loot;

		public void SetRegion(int regionID, Reward[] reward)
		{
			title.text = Models.map.GetRegionName(regionID);
			loot.text = string.Join(", ", reward.Select(r => r.amount + " " + Models.i18n.Get("ware." + r.type)));
		}
	}
}
