/*
 * Shows the icon and level for one unit type. A locked unit gets the red icon set and
 * half-transparent level text. Clicking an unlocked unit plays the button sound and opens its
 * battle guide chapter, while clicks on a locked unit are ignored.
 */
using drataVio.models;
using prefabs;
using prefabs.battleGuide;
using scene.audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace scene
{
	public class BuildingUpgradeUnit : MonoBehaviour, IPointerClickHandler
	{
		public string type;
		public Image  icon;
		public Text   level;

		private Constants.Unit _con;

		private void Awake()
		{
			// type is read only here, so it must be set before Awake, and later changes to type
			// leave _con pointing at the old unit.
			_con = Models.con.units[type];
		}

		private void OnEnable()
		{
			// Appearance is rebuilt on every enable, so a unit unlocked while hidden shows
			// correctly once it is shown again.
			ResourceHolder.Bundle<string, Sprite> bundle = _con.IsUnlocked() ? ResourceHolder.unitIconsNamed : ResourceHolder.unitIconsRedNamed;
			icon.sprite = bundle[type];

			Color levelColour = level.color;
			levelColour.a = _con.IsUnlocked() ? 1 : 0.5f;
			level.color   = levelColour;
			level.text    = Models.i18n.Get("levelShort") + " " + _con.mainLevel;
		}

		public void OnPointerClick(PointerEventData e)
		{
			if (!_con.IsUnlocked())
			{
				return;
			}
			Sound.BUTTON.Play();

			Fullscreen.Show<BattleGuide>(page => { page.ShowUnitChapter(type); });
		}
	}
}
