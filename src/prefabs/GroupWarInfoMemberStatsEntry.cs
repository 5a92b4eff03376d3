/*
 * Fills one member row of a group-war statistics list from a stats record and opens that member's
 * profile when the row is clicked. Members with no points get the shadow overlay and an empty
 * score.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using drataVio.models.profiles;

namespace prefabs
{
    public class GroupWarInfoMemberStatsEntry : MonoBehaviour
    {
        public GameObject shadow;
        public Logo logo;
        public Text memberName;
        public Image rankIcon;
        public Text score;

        IUserProfile _profile;

        public void SetData(GetGroupWarInfo.GroupWarMemberStats stats)
        {
            // The profile is kept so OnClick can open it later.
            _profile = stats.profile;
            logo.SetData(stats.profile);
            memberName.text = stats.profile.name;
            rankIcon.sprite = Models.con.GetRankSprite(stats.profile.rank);

            // A positive score is shown with group separators (for example 12345 becomes "12,345"
            // under an English culture); zero or negative points show the shadow and leave the
            // score blank.
            if (stats.points > 0)
            {
                shadow.SetActive(false);
                score.text = stats.points.ToString("N0");
            }
            else
            {
                shadow.SetActive(true);
                score.text = "";
            }
        }

        public void OnClick()
        {
            Sound.WINDOW_OPEN.Play();
            UserHelpers.DisplayProfile(_profile);
        }
    }
}
