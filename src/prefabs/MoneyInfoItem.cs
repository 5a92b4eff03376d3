using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// One money-producing building on the MoneyPage: its production at the town's energy level and
	/// the wares it holds.
	/// </summary>
	public class MoneyInfoItem : MonoBehaviour
	{
		public Text buildingName;
		public Text production;
		public Text wares;

		public void Init(Town.Building building, float energyLevel)
		{
			buildingName.text = building.GetName();
			production.text = Models.i18n.Get("outpost.resourceData.text", "prod", (building.primaryEffect * energyLevel).ToString("N0"));
			wares.text = building.wares.ToString("N0") + " / " + building.maxWares.ToString("N0");
		}
	}
}
