using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The outposts of the four wares: an assigned outpost shows its buildings, one not yet
	/// assigned the hint how to get it; the list tab shows the transports.
	/// </summary>
	public class OutpostsPageController : FullscreenWindow
	{
		public Text title;
		public OutpostSectionBuildings buildings;
		public OutpostSectionHint hint;
		public OutpostSectionList list;
		public OutpostSectionTransport transport;

		private string _type;

		/// <summary>
		/// Shown without a ware, the page keeps the last one, else the first assigned outpost's.
		/// </summary>
		private void OnEnable()
		{
			if (_type == null)
				SetType(Models.map.GetFirstAssignedOutpostType() ?? "amber");
			Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.OutpostStep()).MaybeShowTutorial();
			Models.AddListener(Models.Types.town, OnTownChanged);
		}

		private void OnDisable()
		{
			Models.RemoveListener(OnTownChanged);
		}

		/// <summary>
		/// The buildings shown follow the town while the page is open (an upgrade started or done).
		/// </summary>
		private void OnTownChanged()
		{
			if (buildings.gameObject.activeSelf)
				buildings.Prepare(_type);
		}

		public void SetType(string wareType)
		{
			_type = wareType;
			title.text = Models.i18n.Get("outpost.title." + wareType);
			list.Disable();
			if (Models.map.IsOutpostAssigned(wareType))
			{
				hint.Disable();
				buildings.Prepare(wareType);
				transport.Prepare(wareType);
			}
			else
			{
				buildings.Disable();
				transport.Disable();
				hint.Prepare(wareType);
			}
		}

		public void OnListClick()
		{
			buildings.Disable();
			hint.Disable();
			transport.Disable();
			list.Prepare(_type);
		}
	}
}
