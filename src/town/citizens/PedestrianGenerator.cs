/*
 * Builds a random pedestrian on Awake. It picks a fat or skinny part set, then activates one
 * random part from each of hair, heads, torsos and legs and parents it under this object. It then
 * merges the result with the mesh combiner.
 */
using System;


using UnityEngine;

namespace town.citizens {
	public class PedestrianGenerator : MonoBehaviour {
		[Serializable]
		public class Character {
			public GameObject[] hair;

			public GameObject[] heads;

			public GameObject[] torsos;

			public GameObject[] legs;

			public void Prepare(Transform parent) {
				Prepare(hair, parent);
				Prepare(heads, parent);
				Prepare(torsos, parent);
				Prepare(legs, parent);
			}

			private void Prepare(GameObject[] source, Transform parent) {
				// The integer Random.Range excludes its upper bound, so the index runs 0 to
				// Length-1. Each array needs at least one element.
				GameObject g = source[UnityEngine.Random.Range(0, source.Length)];
				g.SetActive(true);
				g.transform.parent = parent;
			}
		}

		public Character fat;

		public Character skinny;

		public SkinnedMeshCombiner combiner;

		/// <summary>
		/// Draws 0–9, and values below 4 pick fat, a 40 percent chance.
		/// </summary>
		private void Awake() {
			(UnityEngine.Random.Range(0, 10) < 4 ? fat : skinny).Prepare(transform);
			// Runs after the parts are parented, so the combiner sees the chosen set.
			combiner.CombineMeshes();
		}
	}
}
