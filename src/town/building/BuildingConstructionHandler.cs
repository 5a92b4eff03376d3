/*
 * Drives a building's construction-site visuals: the empty lot and area markers, one staged mesh
 * per slice of build progress, a looping effect while work runs, and an optional timed finishing
 * effect. A caller uses Refresh on each model change, Begin when a first build starts, Progress
 * with a 0–1 fraction on each tick, and Finish once the build completes.
 */
using drataVio.core;

using System;

using System.Collections;

using UnityEngine;

namespace town.building {
	public class BuildingConstructionHandler : MonoBehaviour {
		private const float FINISH_FX_DURATION = 6.0f;

		public GameObject stageZero;
		public Renderer[] area;
		public Renderer[] stages;
		public ParticleSystem fx;
		public ParticleSystem finish;

		/// <summary>
		/// `buildable` shows the lot and area markers. Without a pending build, every stage mesh
		/// and the effect are turned off; any leftover finish effect is always cleared.
		/// </summary>
		public void Refresh(bool buildable, bool hasNext) {
			stageZero.SetActive(buildable);
			Array.ForEach(area, e => e.SetActive(buildable));

			if (!hasNext) {
				Array.ForEach(stages, e => e.SetActive(false));
				fx.SetActive(false);
			} else if (!fx.gameObject.activeSelf) {
				fx.SetActive(true);
			}

			if (finish) {
				finish.SetActive(false);
			}
		}

		public void Begin() {
			stageZero.SetActive(false);
			stages[0].SetActive(true);

			if (!fx.gameObject.activeSelf) {
				fx.SetActive(true);
			}
		}

		public void Progress(double progress) {
			// A fraction of 1 or more returns early, so the last stage shown stays up until
			// Finish. Without stages, there would be nothing to divide.
			if (progress >= 1.0 || stages.Length == 0) {
				return;
			}

			// The 0–1 range is split evenly. With 3 stages each span is 0.333, so progress 0.5
			// floors to index 1 and only the middle stage stays active.
			float spanSize = 1.0f / stages.Length;
			int spanIndex = Mathf.FloorToInt((float)progress / spanSize);

			for (int i = 0; i < stages.Length; i++) {
				stages[i].SetActive(i == spanIndex);
			}
		}

		/// <summary>
		/// The finish coroutine runs only when a finish effect is assigned. It shows the effect for
		/// FINISH_FX_DURATION seconds and then hides it.
		/// </summary>
		public void Finish() {
			fx.SetActive(false);
			Array.ForEach(stages, e => e.SetActive(false));
			if (finish) {
				StartCoroutine(DoFinish());
			}
		}

		private IEnumerator DoFinish() {
			finish.SetActive(true);
			yield return new WaitForSeconds(FINISH_FX_DURATION);
			finish.SetActive(false);
		}
	}
}
