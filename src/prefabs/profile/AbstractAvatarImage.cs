/*
 * Draws a layered avatar from a set of UI Image layers, one per item slot plus background layers
 * for cape and hair. Subclasses turn a dot-separated avatar string into per-slot item ids with
 * parseAvatarString, then pass layer offsets to SetAllPositions and the ids to SetAllImages. Both
 * setters remember what they last applied, so a repeated call only changes layers whose data
 * differs. Sprites are looked up in scene.ResourceHolder.avatarItemsNamed by item id, and
 * background layers use the id plus 1000.
 */
using System;
using System.Linq;
using drataVio.core;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    public abstract class AbstractAvatarImage : MonoBehaviour
    {
        [SerializeField]
        private Image hairBG;
        [SerializeField]
        private Image capeBG;
        [SerializeField]
        private Image body;
        [SerializeField]
        private Image face;
        [SerializeField]
        private Image dress;
        [SerializeField]
        private Image eyepatch;
        [SerializeField]
        private Image cape;
        [SerializeField]
        private Image beard;
        [SerializeField]
        private Image hair;
        [SerializeField]
        private Image helmet;
        [SerializeField]
        private Image bracer;

        private AvatarItemPositions _prevPositions = AvatarItemPositions.empty;
        /// <summary>
        /// Each entry starts at -1, meaning nothing shown yet, so the first SetAllImages call
        /// applies every slot whose id is not -1; the array is indexed by casting a Slot to int.
        /// </summary>
        private int[] _prevValues = {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1};

        private void OnEnable()
        {
            // set position resetter
            // prevents Unity positioning buggs when Enabling GameObject the first time in nested hierarchy
            transform.localPosition += Vector3.one;
            transform.localPosition -= Vector3.one;
        }

        /// <summary>
        /// Splits on '.' and parses each part, so "3.12.0" becomes {3, 12, 0}; any part that is not
        /// an integer is rethrown as an ArgumentException that carries the original string and
        /// parse message.
        /// </summary>
        protected int[] parseAvatarString(string avatarString)
        {
            int[] avatarData;
            try
            {
                avatarData = avatarString.Split('.').Select(v => int.Parse(v)).ToArray();
            }
            catch (Exception e)
            {
                throw new ArgumentException("avatarString = " + avatarString + " cannot be parsed - " + e.Message);
            }

            // Only a lower bound is checked: a string with more parts than Slot has values passes,
            // and SetAllImages never reads the extra entries.
            if (avatarData.Length < Enum.GetValues(typeof(Slot)).Length)
            {
                throw new ArgumentException("avatarString = " + avatarString + " doesn't have " + Enum.GetValues(typeof(Slot)).Length + " components");
            }

            return avatarData;
        }

        protected void SetAllPositions(AvatarItemPositions positions)
        {
            // Starts out compared against AvatarItemPositions.empty, and when the positions equal
            // the last applied ones no anchor is touched.
            if (positions == _prevPositions)
            {
                return;
            }

            hairBG.rectTransform.anchoredPosition = positions.hairBG;
            capeBG.rectTransform.anchoredPosition = positions.capeBG;
            body.rectTransform.anchoredPosition = positions.body;
            face.rectTransform.anchoredPosition = positions.face;
            dress.rectTransform.anchoredPosition = positions.dress;
            eyepatch.rectTransform.anchoredPosition = positions.eyepatch;
            cape.rectTransform.anchoredPosition = positions.cape;
            beard.rectTransform.anchoredPosition = positions.beard;
            hair.rectTransform.anchoredPosition = positions.hair;
            helmet.rectTransform.anchoredPosition = positions.helmet;
            bracer.rectTransform.anchoredPosition = positions.bracer;

            _prevPositions = positions;
        }

        /// <summary>
        /// Expects at least one entry per Slot value, as parseAvatarString guarantees, and keeps a
        /// reference to the passed array as the baseline for the next call rather than a copy.
        /// </summary>
        protected void SetAllImages(int[] values)
        {
            // Body, face and dress are required layers: SetImage throws if one of these ids
            // changes to zero or less.
            SetImage(body, values[(int) Slot.body], _prevValues[(int) Slot.body]);
            SetImage(face, values[(int) Slot.face], _prevValues[(int) Slot.face]);
            SetImage(dress, values[(int) Slot.dress], _prevValues[(int) Slot.dress]);

            // These layers may be empty: an id of zero or less hides the layer instead of failing.
            SetImageOptional(eyepatch, values[(int) Slot.eyepatch], _prevValues[(int) Slot.eyepatch]);
            SetImageOptional(beard, values[(int) Slot.beard], _prevValues[(int) Slot.beard]);
            SetImageOptional(bracer, values[(int) Slot.bracer], _prevValues[(int) Slot.bracer]);
            SetImageOptional(helmet, values[(int) Slot.helmet], _prevValues[(int) Slot.helmet]);

            SetCapeImages(values[(int) Slot.cape], _prevValues[(int) Slot.cape]);
            // Hair is hidden whenever the helmet id is positive, so the helmet value decides hair
            // visibility.
            SetHairImages(values[(int) Slot.hair], values[(int) Slot.helmet] > 0);

            _prevValues = values;
        }

        private void SetCapeImages(int id, int prevId)
        {
            SetImageOptional(cape, id, prevId);

            // capeBG
            if (id > 0)
            {
                // there is a bug inside SetImageOptional: if a cape is used and that new cape gets activated by OnEnable()
                // the image is not changed, dont know why (same with eyepatch)
                // thats why we use the workaround Sprite assignment here again
                capeBG.sprite = scene.ResourceHolder.avatarItemsNamed[1000 + id];
                // Unlike the cape layer itself, the background sprite is assigned on every call
                // even when the cape id is unchanged, so a cape id of 5 always shows sprite 1005
                // here.
                capeBG.SetActive(true);
            }
            else
            {
                capeBG.SetActive(false);
            }
        }

        /// <summary>
        /// Passes -1 as the previous id so the hair sprite is reapplied even when the id matches
        /// the last call, which is needed after a helmet had hidden the hair layer.
        /// </summary>
        private void SetHairImages(int id, bool hasHelmet)
        {
            if (hasHelmet)
            {
                hair.SetActive(false);
                hairBG.SetActive(false);
            }
            else
            {
                SetImageOptional(hair, id, -1);
                // Only these four hair ids get a background layer, loaded from 1000 + id, so hair
                // 67 uses sprite 1067; every other hair id hides the background.
                if (id == 67 || id == 68 || id == 125 || id == 126)
                {
                    // there is a bug inside SetImageOptional: if a cape is used and that new cape gets activated by OnEnable()
                    // the image is not changed, dont know why (same with eyepatch)
                    // thats why we use the workaround Sprite assignment here again
                    hairBG.sprite = scene.ResourceHolder.avatarItemsNamed[1000 + id];
                    hairBG.SetActive(true);
                }
                else
                {
                    hairBG.SetActive(false);
                }
            }
        }

        /// <summary>
        /// An unchanged id returns before any validation, so only a changed id of zero or less
        /// throws; SetNativeSize resizes the layer to the new sprite's own size.
        /// </summary>
        private void SetImage(Image image, int id, int prevId)
        {
            if (id == prevId)
            {
                return;
            }

            if (id <= 0)
            {
                throw new ArgumentException("id = " + id + " must be set for image = " + image.name);
            }

            image.sprite = scene.ResourceHolder.avatarItemsNamed[id];
            image.SetNativeSize();
        }

        /// <summary>
        /// Same change check as SetImage, but an id of zero or less hides the layer and a positive
        /// id shows it again before assigning the sprite.
        /// </summary>
        private void SetImageOptional(Image image, int id, int prevId)
        {
            if (id == prevId)
            {
                return;
            }

            if (id <= 0)
            {
                image.SetActive(false);
            }
            else
            {
                image.SetActive(true);
                image.sprite = scene.ResourceHolder.avatarItemsNamed[id];
                image.SetNativeSize();
            }
        }
    }
}
