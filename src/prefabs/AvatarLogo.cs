/*
 * Avatar logo that decodes an avatar value string into per-slot item ids. It lays out the parts
 * for a male or female face, sets their images and the frame sprite, and shifts the avatar image
 * horizontally by sex.
 */
using drataVio.models;
using drataVio.models.types;
using drataVio.models.types.AvatarItem;
using prefabs.profile;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class AvatarLogo : AbstractAvatarImage
    {
        [SerializeField] private Image frame;
        [SerializeField] private Transform avatarImagePosition;
        /// <summary>
        /// Local x offsets of the avatar image for male and female faces, applied at the end of
        /// SetData.
        /// </summary>
        private static readonly float MALE_X = -135f;
        private static readonly float FEMALE_X = -125f;

        public Image Frame
        {
            get { return frame; }
        }

        public void SetData(string valueString)
        {
            int[] avatar = parseAvatarString(valueString);
            // The face slot's item decides the sex, which drives both the position table and the x
            // offset below.
            Constants.AvatarItem faceItem = Models.con.avatarItems[avatar[(int)Slot.face]];
            SetAllPositions(faceItem.sex == Sex.male ? AvatarItemPositions.logoMale : AvatarItemPositions.logoFemale);
            SetAllImages(avatar);
            frame.sprite = ResourceHolder.avatarFrameNamed[avatar[(int)Slot.frame]];

            // localPosition returns a Vector3 struct copy, so it is edited and then assigned back.
            var pos = avatarImagePosition.localPosition;
            pos.x = faceItem.sex == Sex.male ? MALE_X : FEMALE_X;
            avatarImagePosition.localPosition = pos;
        }
    }
}
