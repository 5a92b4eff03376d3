/*
 * Chooses which of a building's one or two meshes is visible for its level. The second mesh
 * appears from a threshold level that depends on the building's configured maximum level. It
 * remembers the current mesh index for camera lookups.
 */
using drataVio.core;

using prefabs.ui;

using System;

using System.Collections.Generic;

using UnityEngine;

namespace town.building {
	public class BuildingStageHandler : MonoBehaviour {
		/// <summary>
		/// Maps the configured max level to the first level that shows the second mesh, so max 30
		/// switches at level 6. Two-mesh buildings need their max level as a key here.
		/// </summary>
		private static readonly Dictionary<int, int> LEVEL2_BY_MAX_LEVEL = new Dictionary<int, int>() {
			{ 20, 5 },
			{ 30, 6 },
			{ 40, 8 },
			{ 50, 10 },
			{ 80, 20 },
			{ 25, 10 },
			{ 17, 10 }
		};

		public Renderer[] stages;

		private int _stage;

		////

		public void Refresh(int level) {
			AdjustStage(level, drataVio.models.Models.con.buildings[name].maxLevel);
		}

		private void AdjustStage(int level, int maxLevel) {
			// Unbuilt buildings hide all meshes and record -1, which makes
			// GetCurrentRenderCamDefinition return null.
			if (level <= 0) {
				_stage = -1;
				Array.ForEach(stages, e => e.SetActive(false));

				return;
			}

			// With max level 40, level 8 shows the second mesh and level 7 the first. Single-mesh
			// buildings never consult the table.
			if (stages.Length == 2 && level >= LEVEL2_BY_MAX_LEVEL[maxLevel]) {
				_stage = 1;
				stages[0].SetActive(false);
				stages[1].SetActive(true);
			} else {
				_stage = 0;
				stages[0].SetActive(true);

				if (stages.Length == 2) {
					stages[1].SetActive(false);
				}
			}
		}

		public RenderCamDefinition GetCurrentRenderCamDefinition() {
			return (_stage != -1) ? stages[_stage].GetComponent<RenderCamDefinition>() : null;
		}

		public GameObject GetStage(int level, int maxLevel) {
			// Single-mesh buildings return their mesh regardless of level, including level 0.
			if (stages.Length == 1) {
				return stages[0].gameObject;
			} else {
				if (level >= LEVEL2_BY_MAX_LEVEL[maxLevel]) {
					return stages[1].gameObject;
				} else {
					return stages[0].gameObject;
				}
			}
		}
	}
}
