/*
 * Shows the user's avatar, name, rank and unread achievement count, refreshed on every
 * User.Changed while enabled. It also opens the achievements, avatar and ranking pages.
 */
using drataVio.models;
using prefabs.rankings;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.profile
{
    /// <summary>
    /// The player's own profile: avatar, name, rank and unread achievements, and the way to the
    /// achievements, the avatar and the rankings.
    /// </summary>
    public class MyProfilePageController : FullscreenWindow
    {
        public Logo logo;
        public Text userName;
        public Text rank;
        public Text unreadAchievements;

        private void OnEnable()
        {
            User.Changed += Refresh;
            // Each enable adds the profile tutorial step and asks Feedback to maybe show it.
            Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.ProfileStep()).MaybeShowTutorial();
        }

        private void OnDisable()
        {
            User.Changed -= Refresh;
        }

        private void Refresh()
        {
            var user = Models.user;
            logo.SetData(user, false);
            userName.text = user.name;
            // Rank points use the N0 format, so 12345 shows with group separators, such as 12,345
            // in an English culture.
            rank.text = Models.i18n.Get("profile.rank", "rank", user.rank.ToString(), "points", user.rankPoints.ToString("N0"));
            // A count of zero leaves the badge empty instead of showing 0.
            unreadAchievements.text = user.numUnreadAchievements > 0 ? user.numUnreadAchievements.ToString() : "";
        }

        public void OnAchievementsClick()
        {
            Sound.BUTTON.Play();
            Fullscreen.Show<AchievementsPageController>();
        }

        public void OnAvatarClick()
        {
            Sound.BUTTON.Play();
            Fullscreen.Show<AvatarPageController>();
        }

        public void OnRankingsClick()
        {
            Sound.BUTTON.Play();
            // The ranking page opens on the Hof ranking.
            Fullscreen.Show<RankingPageController>(p => p.Show(Ranking.Hof));
        }
    }
}
