/*
 * Sets an NPC logo from the profile's faction string. Both shields are hidden first. The faction
 * then picks the portrait sprite, and for the regional, wessex and harald factions the profile's
 * shield sprite is set as well. Seasonal factions show only their portrait.
 */
using drataVio.core;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
	public class NpcLogo : MonoBehaviour {

		private const string REGIONAL_FACTION = "regional";
		private const string WESSEX_FACTION = "wessex";
		private const string HARALD_FACTION = "harald";
		private const string HALLOWEEN_FACTION = "scarecrow";
		private const string CHRISTMAS_FACTION = "frosty";
		private const string EASTER_FACTION = "bunny";


		#region inspector fields

		public Image regionShield;
		public Image haraldShield;

		public Image targetImage;

		public Sprite npcImage;
		public Sprite haraldImage;
		public Sprite halloweenImage;
		public Sprite xmasImage;
		public Sprite easterImage;

		#endregion


		#region public API

		public void SetData(INpcProfile profile) {
			this.regionShield.SetActive(false);
			this.haraldShield.SetActive(false);
			switch (profile.faction) {
				case REGIONAL_FACTION:
				case WESSEX_FACTION:
					this.targetImage.sprite = this.npcImage;
					this.regionShield.sprite = profile.shieldSprite;
					this.regionShield.SetActive(true);
					break;
				case HARALD_FACTION:
					this.targetImage.sprite = this.haraldImage;
					this.regionShield.sprite = profile.shieldSprite;
					this.haraldShield.SetActive(true);
					break;
				case HALLOWEEN_FACTION:
					this.targetImage.sprite = this.halloweenImage;
					break;
				case CHRISTMAS_FACTION:
					this.targetImage.sprite = this.xmasImage;
					break;
				case EASTER_FACTION:
					this.targetImage.sprite = this.easterImage;
					break;
				default:
					// Matching is exact and case-sensitive; any faction string not listed above
					// throws, so a new faction needs its own case.
					throw new System.NotImplementedException("faction '" + profile.faction + "' doesn't exist");
			}
		}

		#endregion
	}
}
