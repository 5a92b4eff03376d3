/*
 * Feeds the build menu scroller from the town model whenever a Town change event fires while the
 * scroller is enabled. It lists buildings in the fixed SORT order, dropping those at max level and
 * outpost shops whose ware has no assigned outpost. It also shows a bubble counting the buildings
 * that have a next-level entry.
 */
using System;
using System.Linq;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	public class HudBuildMenuScroller : InfiniteScroller<Town.Building>
	{
		/// <summary>
		/// Sets both which buildings can appear and the order they appear in.
		/// </summary>
		private static readonly string[] SORT = {
			"main", "barracks", "defense", "hideout", "moneyDepot", "energy", "clanTent", "trainingGrounds", "wall",
			"farmer", "baker", "blacksmith", "fisherman", "pigFarmer", "butcher", "shipbuilder", "carpenter", "amber",
			"iron", "cloth", "silver"
		};

		public GameObject bubble;
		public Text bubbleCount;

		protected override void OnEnable()
		{
			ChangeEventSource<Town>.Changed += Refresh;
		}

		protected override void OnDisable()
		{
			ChangeEventSource<Town>.Changed -= Refresh;
		}
		
		private void Refresh()
		{
			// filter and sort buildings
			Town.Building[] buildings = SORT
				.Select(t => Models.town.buildings[t])
				.Where(b => b.level < b.GetCon().maxLevel)
				.Where(b => Constants.Outpost.SHOP_TO_WARETYPE[b.type] == null || Models.map.IsOutpostAssigned(Constants.Outpost.SHOP_TO_WARETYPE[b.type]))
				.ToArray();

			SetData(buildings);

			// The count covers every building in the town, not only the listed ones; the bubble is
			// hidden at zero.
			int count = Models.town.buildings.Values.Count(e => e.GetNext() != null);
			bubble.gameObject.SetActive(count > 0);
			bubbleCount.text = count.ToString("N0");
		}
	}
}
