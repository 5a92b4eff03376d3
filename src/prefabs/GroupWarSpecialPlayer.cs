/*
 * Shows one highlighted player of a group war, with name, portrait, group logo, rank and a value,
 * and opens the player's profile on click. A value of zero hides the whole object.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.models.profiles;


namespace prefabs
{
    public class GroupWarSpecialPlayer : MonoBehaviour
    {
        public Text score;
        public Logo groupImage;
        public Logo playerImage;
        public Text playerName;
        public Image rankIcon;

        IUserProfile _profile;

        public void SetData(IUserProfile profile, int value)
        {
            // Returns before _profile is stored, so a hidden entry keeps whatever profile it had
            // before.
            if (value == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            _profile = profile;

            playerName.text = _profile.name;
            // Players of the user's own group are named in blue and all others in red, decided by
            // comparing group IDs.
            playerName.color = (_profile.group.groupID == Models.group.groupID) ? models.BraretiaColor.BLUE : models.BraretiaColor.RED;

            playerImage.SetData(_profile);
            groupImage.SetData(_profile.group, false);
            rankIcon.sprite = Models.con.GetRankSprite(_profile.rank);
            score.text = value.ToString("N0");

            // Activated last, after all fields are filled, so a previously hidden entry reappears
            // with current data.
            gameObject.SetActive(true);
        }

        public void OnClick()
        {
            scene.audio.Sound.WINDOW_OPEN.Play();

            UserHelpers.DisplayProfile(_profile);
        }
    }
}
