/*
 * Base for a building's resource pickup sign. Awake reads the building's resource name from config
 * by GameObject name and places a copy of the explosion effect at the sign, so `sign` must already
 * be assigned by then. Subclasses call Adjust to tint the sign by storage fullness.
 */
using UnityEngine;

namespace town.building {
	public abstract class AResourceSignHandler : MonoBehaviour {
		public bool Clickable { get; protected set; }

		public ParticleSystem resourceExplosion;
		[HideInInspector] public Animator sign;
		[HideInInspector] public MeshRenderer signRenderer;

		protected string _resource;
		protected ParticleSystem _resourceExplosion;

		private void Awake() {
			_resource = drataVio.models.Models.con.buildings[name].resource;

			_resourceExplosion = Instantiate(resourceExplosion, transform);
			_resourceExplosion.transform.position = sign.transform.position;
			_resourceExplosion.transform.rotation = Quaternion.identity;
		}

		/// <summary>
		/// At or above the cap, material slot 1 turns red and the animator stops. For example,
		/// amount 50 with max 50 gives red and no animation, while 49 gives black and animating.
		/// </summary>
		protected void Adjust(int resourceAmount, int resourceMax) {
			bool isMax = resourceAmount >= resourceMax;
			signRenderer.materials[1].color = isMax ? models.VikColor.RED : models.VikColor.TRUE_BLACK;
			sign.enabled = !isMax;
		}
	}
}
