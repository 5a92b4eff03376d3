/*
 * Builds a random viking on Awake by activating one random part from each of heads, torsos, legs,
 * shoes and varItems and parenting it under this object. It then merges the chosen parts with the
 * mesh combiner.
 */
using System;

using UnityEngine;

namespace town.citizens {
	public class VikingGenerator : MonoBehaviour {
		[Serializable]
		public class Character {
			public GameObject[] heads;

			public GameObject[] torsos;

			public GameObject[] legs;

			public GameObject[] shoes;

			public GameObject[] varItems;

			public void Prepare(Transform parent) {
				Prepare(heads, parent);
				Prepare(torsos, parent);
				Prepare(legs, parent);
				Prepare(shoes, parent);
				// varItems also contributes exactly one pick, so it cannot be empty.
				Prepare(varItems, parent);
			}

			private void Prepare(GameObject[] source, Transform parent) {
				// The integer Random.Range excludes its upper bound, so the index runs 0 to
				// Length-1.
				GameObject g = source[UnityEngine.Random.Range(0, source.Length)];
				g.SetActive(true);
				g.transform.parent = parent;
			}
		}

		public Character viking;

		public SkinnedMeshCombiner combiner;

		private void Awake() {
			viking.Prepare(transform);
			// Combining must follow Prepare so the chosen parts are already children.
			combiner.CombineMeshes();
		}
	}
}
