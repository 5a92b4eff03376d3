/*
 * Maps a special event reward's class and type string to an icon and a localized description. The
 * public methods wrap private switches in try/catch. Any exception, such as an unparsable type, a
 * failed resource lookup or an unsupported class, is logged and replaced by an empty sprite or an
 * empty string instead of propagating.
 */
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using SpecialEventReward = drataVio.models.types.SpecialEventReward;
using models;
using UnityEngine;

namespace prefabs
{
    public static class RewardFeedbackHelper
    {
        /// <summary>
        /// Returns ResourceHolder.emptySprite when the lookup throws, so a failed lookup still
        /// yields a sprite to assign.
        /// </summary>
        public static Sprite GetSprite(SpecialEventReward.Clazz clazz, string type)
        {
            try
            {
                return DoGetSprite(clazz, type);
            }
            catch (System.Exception e)
            {
                Debug.LogError("GetSprite(" + clazz + ", " + type + ") failed (" + e.Message + ")");
                return scene.ResourceHolder.emptySprite;
            }
        }

        /// <summary>
        /// eventType prefixes every text key, so one helper serves several events. For coins, the
        /// key is eventType followed by ".reward.coins".
        /// </summary>
        public static string GetText(string eventType, SpecialEventReward.Clazz clazz, string type, int num)
        {
            try
            {
                return DoGetText(eventType, clazz, type, num);
            }
            catch (System.Exception e)
            {
                Debug.LogError("GetText(" + eventType + ", " + clazz + ", " + type + ", " + num + ") failed (" + e.Message + ")");
                return string.Empty;
            }
        }

        private static Sprite DoGetSprite(SpecialEventReward.Clazz clazz, string type)
        {
            switch (clazz)
            {
                case SpecialEventReward.Clazz.avatar:
                    // Avatar and decoration types are numeric IDs parsed from the string. A
                    // non-numeric type makes int.Parse throw, and the caller falls back.
                    return scene.ResourceHolder.avatarIconsNamed[int.Parse(type)];
                case SpecialEventReward.Clazz.booster:
                    return scene.ResourceHolder.boosterIconsNamed[type];
                case SpecialEventReward.Clazz.coins:
                    // Coins ignore type and use the shared coin icon.
                    return scene.ResourceHolder.resourcesNamed["coin"];
                case SpecialEventReward.Clazz.decoration:
                    return scene.ResourceHolder.townDecorationsNamed[int.Parse(type)];
                case SpecialEventReward.Clazz.duration:
                    return scene.ResourceHolder.durationIconsNamed[type];
                default:
                    // Reached for any class without a case here. GetSprite catches the exception
                    // and returns the empty sprite.
                    throw new System.ArgumentException("clazz = " + clazz + " not supported");
            }
        }

        private static string DoGetText(string eventType, SpecialEventReward.Clazz clazz, string type, int num)
        {
            switch (clazz)
            {
                case SpecialEventReward.Clazz.avatar:
                    // Avatar text uses the item's name from the constants plus a smaller italic
                    // hint; num is not used.
                    return Models.i18n.Get(eventType + ".reward.avatar", "name", Models.con.avatarItems[int.Parse(type)].name.Color(VikColor.BLUE), "hint", Models.i18n.Get(eventType + ".reward.avatar.hint").Size(24).Italic());
                case SpecialEventReward.Clazz.booster:
                    // Only the booster and coins texts show num, formatted with group separators.
                    return Models.i18n.Get(eventType + ".reward.booster", "name", Models.i18n.Get("booster_" + type + "_title").Color(VikColor.BLUE), "num", num.ToString("N0"));
                case SpecialEventReward.Clazz.coins:
                    return Models.i18n.Get(eventType + ".reward.coins", "num", num.ToString("N0"));
                case SpecialEventReward.Clazz.decoration:
                    // The decoration text depends on neither type nor num; its details and hint
                    // keys depend only on eventType.
                    return Models.i18n.Get(eventType + ".reward.decoration", "reward", Models.i18n.Get(eventType + ".reward.decoration.details").Color(VikColor.BLUE), "hint", Models.i18n.Get(eventType + ".reward.decoration.hint").Size(28).Color(VikColor.GOLD));
                case SpecialEventReward.Clazz.duration:
                    // Duration names come from a shop key with the type appended.
                    return Models.i18n.Get(eventType + ".reward.duration", "name", Models.i18n.Get("shop_items_duration_title_" + type).Color(VikColor.BLUE));
                default:
                    throw new System.ArgumentException("clazz = " + clazz + " not supported");
            }
        }
    }
}
