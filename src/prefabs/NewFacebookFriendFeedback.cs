/*
 * Introduces a Facebook friend who is new in the game. The logo shows their game profile, and the
 * Facebook image is requested by portal user ID at 200 by 200. The text pairs the Facebook first
 * and last name in blue with the in-game name in green, then the feedback sound plays.
 */
using drataVio;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.profiles;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using models;

namespace prefabs
{
    public sealed class NewFacebookFriendFeedback : AbstractFeedback<NewFacebookFriendEvent>
    {
        public Image friendFbImage;
        public Text friendText;
        public Logo friendLogo;

        public override AbstractFeedback InitFromEvent(NewFacebookFriendEvent e)
        {
            Init(e);
            return this;
        }

        private void Init(NewFacebookFriendEvent e)
        {
            friendLogo.SetData(e.profile, true);
            FacebookHelper.LoadProfileImage(e.portalUserID, friendFbImage, new Vector2Int(200, 200));
            friendText.text = Models.i18n.Get("feedback.newFacebookFriend.text", "facebookName", (e.firstName + " " + e.lastName).Color(VikColor.BLUE), "ingameName", e.profile.name.Color(VikColor.GREEN));
            Sound.FEEDBACK.Play();
        }
    }
}
