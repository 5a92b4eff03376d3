/*
 * Outpost section showing the revenue, risk and speed ratings for a type as lit or dimmed icons,
 * the outpost's map image, and a localized hint that names the outpost in blue.
 */
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class OutpostSectionHint : AOutpostSection
	{
		public Image outpostImage;
		public Text hintText;
		public CanvasGroup[] revenueStats;
		public CanvasGroup[] riskStats;
		public CanvasGroup[] transportStats;

		private int _outpostId;

		protected override void Refresh()
		{
			_outpostId = Outpost.WARETYPE_TO_OUTPOST_ID[_type];
			var tradeWare = Models.con.tradeWares[_type];
			SetStat(revenueStats, tradeWare.revenue);
			SetStat(riskStats, tradeWare.risk);
			
			var nextOutpost = Models.con.outposts[_outpostId];
			SetStat(transportStats, nextOutpost.speed);
			outpostImage.sprite = scene.ResourceHolder.mapImagesNamed[_outpostId];
			// The "start" hint is used only when the outpost id is positive and below the user's
			// iteration; otherwise "required" is used.
			var hintType = _outpostId > 0 && Models.user.iteration > _outpostId ? "start" : "required";
			hintText.text = Models.i18n.Get("outpost.hint." + hintType, "state", nextOutpost.name.Color(models.VikColor.BLUE));
		}

		/// <summary>
		/// Lights the first value icons and dims the rest to 0.2 alpha; for example, value 2 on
		/// five icons gives 1, 1, 0.2, 0.2, 0.2.
		/// </summary>
		private static void SetStat(CanvasGroup[] stats, int value)
		{
			for (int i = 0, size = stats.Length; i < size; i++)
			{
				stats[i].alpha = i < value ? 1 : 0.2f;
			}
		}
	}
}
