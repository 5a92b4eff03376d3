/*
 * Builds a random filler fighter. Generate picks the viking or saxon part set, and for each
 * body-part array activates one random piece and reparents it under this object. It also turns on
 * one weapon and one shield where the arrays are not empty, then merges the meshes, optionally
 * faces a target spot, and activates itself. The animation callback interfaces all have empty
 * bodies.
 */
using battle.visualization;
using drataVio.animations;
using System;
using UnityEngine;

namespace scene {
	public class FillFighterGenerator : MonoBehaviour, IAnimatedUnit, IAnimationExitListener, IAnimationUpdateListener, animationExtensions.IAnimationEffectsPlayer, animationExtensions.IAnimationSoundPlayer {
		public Animator animator;

		public Character viking;
		public Character saxon;

		public SkinnedMeshCombiner combiner;

		public enum CharacterType {
			Random = 0,
			Viking,
			Saxon
		}

		[Serializable]
		public class Character {
			public GameObject[] heads;
			public GameObject[] torsos;
			public GameObject[] legs;
			public GameObject[] shoes;
			public GameObject[] varItems;
			public GameObject[] weapons;
			public GameObject[] shields;

			public void Prepare(Transform parent) {
				Prepare(heads,   parent);
				Prepare(torsos,  parent);
				Prepare(legs,    parent);
				Prepare(shoes,   parent);
				Prepare(varItems, parent);

				PrepareWeaponsOrShields(weapons);
				PrepareWeaponsOrShields(shields);
			}

			/// <summary>
			/// Random.Range(0, 0) returns 0, so an empty body-part array throws
			/// IndexOutOfRangeException. Only weapons and shields check for empty arrays.
			/// </summary>
			private void Prepare(GameObject[] source, Transform parent) {
				GameObject item = source[UnityEngine.Random.Range(0, source.Length)];
				// Setting parent this way keeps the item's world position.
				item.transform.parent = parent;
				item.SetActive(true);
			}

			/// <summary>
			/// An empty array activates nothing. Otherwise one random element is turned on, and it
			/// is not reparented.
			/// </summary>
			private void PrepareWeaponsOrShields(GameObject[] source) {
				if (source.Length == 0) {
					return;
				}

				// turn on 0 or 1 weapons
				source[UnityEngine.Random.Range(0, source.Length)].SetActive(true);
			}
		}

		public FillFighterGenerator.CharacterType Type { get; private set; }

		public void Generate(CharacterType characterType, FillFighterSpot targetSpot = null) {
			Character character;

			switch (characterType) {
				case CharacterType.Viking:
					character = viking;
					break;
				case CharacterType.Saxon:
					character = saxon;
					break;
				default:
					// Range(0, 10) yields 0 to 9, so the values 0 to 3 pick the viking set, a 40%
					// chance.
					character = UnityEngine.Random.Range(0, 10) < 4 ? viking : saxon;
					break;
			}

			// Type stores the requested value, so it stays Random even though a concrete set was
			// used.
			Type = characterType;
			character.Prepare(transform);
			// This runs after every chosen part is active and parented under this transform.
			combiner.CombineMeshes();

			// UnityEngine.Object converts to false for both null and destroyed spots, so those
			// skip the LookAt.
			if (targetSpot) {
				transform.LookAt(targetSpot.transform);
			}

			gameObject.SetActive(true);
		}

		public void HitTarget() {
		}

		public void HitTargetWithDamage() {
		}

		public void EndShootAnimation() {
		}

		public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}

		public void OnAnimationUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}

        public void PlayEffect(string name) {}

        public void StopEffect(string name) {}

        public void PlaySfxSound(AnimationEvent e) {}

        public void PlayVocalSound(AnimationEvent e) {}
    }
}
