using drataVio.models;

namespace drataVio.models.profiles
{
    /// <summary>
    /// Shared helpers for showing clans.
    /// </summary>
    public static class GroupHelpers
    {
        /// <summary>
        /// The clan's name with its tag, e.g. "Iron Wolves [IW]".
        /// </summary>
        public static string GroupText(IGroupProfile profile)
        {
            return profile.name + " [" + profile.tag + "]";
        }

        /// <summary>
        /// Shows the clan: name and tag, leader and members.
        /// </summary>
        public static void DisplayProfile(this IGroupProfile profile)
        {
            Dialog.Ok(profile.name + " [" + profile.tag + "]", Models.i18n.Get("profile.group.text",
                "boss", profile.bossName,
                "members", profile.numMembers.ToString()));
        }
    }
}
