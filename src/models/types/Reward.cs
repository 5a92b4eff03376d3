using drataVio.models;
using scene;
using UnityEngine;

namespace models.types
{
	/// <summary>
	/// Something given to the player, e.g. clazz "resource", type "money", amount 50.
	/// </summary>
	public sealed class Reward
	{
		public string clazz;
		public string type;
		public int amount;

		/// <summary>
		/// The amount and the reward's name, e.g. "50 Money".
		/// </summary>
		public string GetCaption()
		{
			return amount.ToString("N0") + " " + Models.i18n.Get("reward_" + clazz + "_" + type);
		}

		/// <summary>
		/// The icon of the reward's kind; an unknown kind throws.
		/// </summary>
		public Sprite GetSprite()
		{
			switch (clazz)
			{
				case "resource": return ResourceHolder.resourcesNamed[type];
				case "booster": return ResourceHolder.boosterIconsNamed[type];
				case "premium": return ResourceHolder.premiumIconsNamed[type];
				case "duration": return ResourceHolder.durationIconsNamed[type];
				case "skin": return ResourceHolder.skinIconsNamed[type];
				case "avatarItem": return ResourceHolder.avatarIconsNamed[int.Parse(type)];
				case "units": return ResourceHolder.unitIconsNamed[type];
				case "decoration": return ResourceHolder.townDecorationsNamed[int.Parse(type)];
				default: throw new System.ArgumentException("reward clazz = " + clazz);
			}
		}
	}
}
