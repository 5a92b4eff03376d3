/*
 * Shows the time left on an outpost's robbery, refreshed by a registered timer and hidden when the
 * sector is null or the timer finishes; Init may be called again for another sector.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.map {
    /// <summary>
    /// Counts down to the end of a robbery on an outpost; hidden while there is none.
    /// </summary>
    public class RobberyCountdown : MonoBehaviour {
        public Text countdown;
        private TimerController.Timer _timer;

        public void Init(Map.OutpostSector outpostSector) {
            // Deregisters the earlier timer first, so an old sector's countdown stops writing into
            // the text.
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            gameObject.SetActive(outpostSector != null);
            if (outpostSector == null)
                return;

            OnTick((outpostSector.dtEnd - App.ServerNow).TotalSeconds);
            // Ticks every second until dtEnd, then hides the countdown.
            _timer = TimerController.RegisterTimer(outpostSector.dtEnd, OnTick, 1, () => gameObject.SetActive(false));
        }

        private void OnTick(double remaining) {
            countdown.text = Utilities.FormatTime(remaining);
        }
    }
}
