/*
 * Shows the pending happening's localized warmup text and a countdown to its dtEnd. The timer
 * registered on enable drives OnTick and ends with Close.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The solo happening before it starts: what it is and the time until it starts.
	/// </summary>
	public class HappeningWarmupPage : Page
	{
		public Text text;
		public Text countdown;

		private TimerController.Timer _timer;

		/// <summary>
		/// This is virtual so a subclass can show another happening; both the title and the texts
		/// read it.
		/// </summary>
		protected virtual All.Happening GetHappening()
		{
			return Models.all.happening;
		}

		public override string GetTitle()
		{
			return Models.i18n.Get("happening." + GetHappening().type + ".title");
		}

		private void OnEnable()
		{
			var happening = GetHappening();
			text.text = Models.i18n.Get("happening." + happening.type + ".warmup");
			// Fills the countdown at once, before the timer's first tick.
			OnTick((happening.dtEnd - App.ServerNow).TotalSeconds);
			_timer = TimerController.RegisterTimer(happening.dtEnd, OnTick, 1, Close);
		}

		private void OnDisable()
		{
			// Each enable registers a new timer, so each disable drops it.
			TimerController.DeregisterTimer(_timer);
		}

		private void OnTick(double remaining)
		{
			countdown.text = Utilities.FormatTime(remaining);
		}
	}
}
