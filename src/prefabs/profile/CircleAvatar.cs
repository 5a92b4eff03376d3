using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    /// <summary>
    /// A user's avatar in a circle with the rank icon; a click shows who the user is.
    /// </summary>
    public class CircleAvatar : MonoBehaviour
    {
        public Logo logo;
        public Image rankIcon;

        private User _user;

        public void SetData(User user)
        {
            _user = user;
            logo.SetData(user, false);
            rankIcon.sprite = Models.con.GetRankSprite(user.rank);
        }

        public virtual void OnClick()
        {
            Sound.WINDOW_OPEN.Play();
            UserHelpers.DisplayProfile(_user);
        }
    }
}
