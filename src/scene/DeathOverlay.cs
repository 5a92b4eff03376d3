/*
 * Shows a screen overlay whose intensity follows fadeOutCurve: it starts at 1.6, peaks near 1.93
 * at time 0.15, and falls to 0 by 1.17, after which the component disables itself. Run cancels any
 * fade still pending before starting a new one, so repeated calls restart the curve instead of
 * stacking timers.
 */
using static drataVio.App;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace scene {
	public class DeathOverlay : ScreenOverlay {
		public Texture2D _defaultDeathTexture;

		private static readonly AnimationCurve fadeOutCurve = new AnimationCurve(new Keyframe(0f, 1.6f, 0, 0), new Keyframe(0.15f, 1.93f, -5.24f, -5.24f), new Keyframe(1.17f, 0f, 0, 0));

		private RSG.IPromise _pendingPromise;

		public void SetAlternativeTexture(Texture2D alternativeTexture) {
			texture = alternativeTexture;
		}

		public void ResetTexture() {
			texture = _defaultDeathTexture;
		}

		public void Run() {
			if (_pendingPromise != null) {
				promiseTimer.Cancel(_pendingPromise);
				_pendingPromise = null;
			}

			enabled   = true;
			intensity = fadeOutCurve.Evaluate(0);
			_pendingPromise =
				promiseTimer.WaitUntil(timeData => {
									   intensity = fadeOutCurve.Evaluate(timeData.elapsedTime);
									   // The wait ends once intensity reaches 0 or below, that is,
									   // once elapsed time passes the curve's last key.
									   return intensity <= 0;
								   })
							.Then(() => enabled = false);
		}
	}
}
