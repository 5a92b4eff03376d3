using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using UnityEngine;

namespace prefabs
{
    /// <summary>
    /// Shared helpers for showing other players.
    /// </summary>
    public static class UserHelpers
    {
        public static Sprite RankIcon(IUserProfile profile)
        {
            return Models.con.GetRankSprite(profile.rank);
        }

        /// <summary>
        /// Shows who the player is: name, rank and clan.
        /// </summary>
        public static void DisplayProfile(IUserProfile profile)
        {
            Dialog.Ok(profile.name, Models.i18n.Get("profile.user.text",
                "rank", profile.rank.ToString(),
                "group", profile.group != null ? profile.group.name : "-"));
        }

        /// <summary>
        /// Shows a player known only by id, once the server has sent the profile.
        /// </summary>
        public static void DisplayProfile(int userID)
        {
            new GetUserProfile(userID).Run(result => DisplayProfile(result.profile));
        }
    }
}
