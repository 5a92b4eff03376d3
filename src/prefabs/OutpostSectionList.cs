/*
 * Outpost section that fetches transports from the server and shows a loading hint until the
 * reply. It then shows either a no-data hint for an empty list or the filled transport scroller.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;

namespace prefabs
{
	public class OutpostSectionList : AOutpostSection
	{
		public TransportScroller transportScroller;
		public GameObject loadingHint;
		public GameObject noDataHint;

		protected override void Refresh()
		{
			loadingHint.SetActive(true);
			transportScroller.SetActive(false);
			noDataHint.SetActive(false);
			new GetTransports().Run(result =>
			{
				loadingHint.SetActive(false);
				if (result.transports.Length == 0)
				{
					noDataHint.SetActive(true);
					return;
				}
				transportScroller.SetData(result.transports);
				transportScroller.SetActive(true);
			});
		}
	}
}
