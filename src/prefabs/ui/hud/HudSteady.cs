using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The HUD's steady buttons. The map toggle button shows where it leads; a window opening puts
	/// back the image of the last target set.
	/// </summary>
	public class HudSteady : MonoBehaviour
	{
		public Image toggleMapButton;
		public Sprite mapSprite;
		public Sprite townSprite;

		private ToggleMapButtonTarget _target;

		public void SetToggleMapButtonImage(ToggleMapButtonTarget target)
		{
			_target = target;
			toggleMapButton.sprite = target == ToggleMapButtonTarget.MAP ? mapSprite : townSprite;
		}

		public void SetOldSprite()
		{
			SetToggleMapButtonImage(_target);
		}
	}
}
