using drataVio.scene.ui;
using UnityEngine;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The "+amount" that flies from where wares were collected to the HUD.
	/// </summary>
	public class HudTransferWaresAni : AResourceAnimator
	{
		private static HudTransferWaresAni _instance;

		public ResourceFlyer flyer;

		void Awake()
		{
			_instance = this;
		}

		/// <summary>
		/// Starts the flyer of the resource's amount at the screen position.
		/// </summary>
		public static void Animate(string resource, int amount, Vector2 position)
		{
			_instance.flyer.transform.position = position;
			_instance.flyer.name = resource;
			_instance.AnimateResourceFlyer(_instance.flyer, amount);
		}
	}
}
