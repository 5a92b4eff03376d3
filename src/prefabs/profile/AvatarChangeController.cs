/*
 * Lets the user step through the selectable faces of both sexes, preview each one, and save the
 * chosen face. SetData splits the items currently worn into a set for the active face's sex and a
 * matching set of counterparts for the other sex. Previewing or saving combines the chosen face
 * with the set for its sex. The face list is built in Awake, and SetData builds it itself if Awake
 * has not run yet.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.models.types;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using AvatarItem = drataVio.models.Constants.AvatarItem;

namespace prefabs.profile
{
    public class AvatarChangeController : MonoBehaviour
    {
        public AvatarPageController controller;
        public Button saveButton;

        private AvatarItem[] _allAvatars;
        private int _currentIndex;

        private Dictionary<Slot, AvatarItem> _maleItems;
        private Dictionary<Slot, AvatarItem> _femaleItems;

        private void Awake()
        {
            // Ordered by sex first and then slotID, so stepping forward walks through all faces of
            // one sex before reaching the other.
            _allAvatars = Models.con.avatarItems.Values
                .Where(v => v.slot == Slot.face && v.price != -1) // "FREE" items cannot be set by user
                .OrderBy(v => v.sex)
                .ThenBy(v => v.slotID)
                .ToArray();
        }

        public void SetData(Dictionary<Slot, AvatarItem> actives)
        {
            var activeAvatar = actives[Slot.face];

            if (_allAvatars == null)
            {
                // SetData can be called before Unity has run Awake on this object, so the face
                // list is built on demand here.
                Awake();
            }

            // FindIndex returns -1 when the active face is not in the list; the next click then
            // moves to index 0, and the previous click wraps to the last face.
            _currentIndex = System.Array.FindIndex(_allAvatars, v => v.id == activeAvatar.id);

            // The current non-face items, which belong to the active face's sex.
            var wornItems = actives.Where(e => e.Value.slot != Slot.face)
                .ToDictionary(e => e.Key, e => e.Value);

            var oppositeItems = new Dictionary<Slot, AvatarItem>();

            foreach (var item in wornItems.Values)
            {
                // Each worn item is mapped to an item of the other sex in the same slot; a slot
                // with no counterpart is left out of the opposite set.
                var candidate = findAnyCandidate(item);

                if (candidate != null)
                {
                    oppositeItems.Add(candidate.slot, candidate);
                }
            }

            if (activeAvatar.sex == drataVio.models.types.AvatarItem.Sex.male)
            {
                _maleItems = wornItems;
                _femaleItems = oppositeItems;
            }
            else
            {
                _femaleItems = wornItems;
                _maleItems = oppositeItems;
            }
        }

        /// <summary>
        /// Returns the other-sex item in the same slot that is buyable or bought, preferring one
        /// with the same slotID; otherwise it returns the first match found while enumerating the
        /// dictionary, or null if there is none.
        /// </summary>
        private AvatarItem findAnyCandidate(AvatarItem item)
        {
            AvatarItem firstCandidate = null;

            foreach (var con in Models.con.avatarItems.Values)
            {
                if (con.sex != item.sex && con.slot == item.slot && con.IsBuyableOrBought())
                {
                    if (con.slotID == item.slotID)
                    {
                        return con;
                    }

                    if (firstCandidate == null)
                    {
                        firstCandidate = con;
                    }
                }
            }

            return firstCandidate;
        }

        public void OnPreviousAvatarClick()
        {
            Sound.BUTTON.Play();

            _currentIndex -= 1;

            // Both navigation buttons wrap around, so stepping back from the first face lands on
            // the last one and stepping forward from the last face lands on the first.
            if (_currentIndex < 0)
            {
                _currentIndex = _allAvatars.Length - 1;
            }

            UpdateAvatarPreview();
        }

        public void OnNextAvatarClick()
        {
            Sound.BUTTON.Play();

            _currentIndex += 1;

            if (_currentIndex >= _allAvatars.Length)
            {
                _currentIndex = 0;
            }

            UpdateAvatarPreview();
        }

        private void UpdateAvatarPreview()
        {
            var newAvatar = _allAvatars[_currentIndex];
            // Copies the stored set so that adding the face does not change it; Add does not
            // collide because the stored sets never contain a face slot.
            var newItems = new Dictionary<Slot, AvatarItem>(newAvatar.sex == drataVio.models.types.AvatarItem.Sex.male ? _maleItems : _femaleItems);

            newItems.Add(Slot.face, newAvatar);

            controller.previewImage.SetData(newItems);
        }

        public void OnAvatarChangeClick()
        {
            Sound.BUTTON.Play();

            var newAvatar = _allAvatars[_currentIndex];

            // The items that are saved come from controller.GetOriginalItems, while the preview
            // shown after success is rebuilt from the sex-specific set plus the new face.
            new SetAvatarItems(new ActionButton(saveButton), controller.GetOriginalItems(newAvatar)).Run(a =>
            {
                if (Models.user.hasGroup)
                {
                    // When the user is in a group, the user's own member entry takes over the
                    // updated image.
                    Models.group.members[Models.user.userID].image = Models.user.image;
                }

                var displayItems = new Dictionary<Slot, AvatarItem>(newAvatar.sex == drataVio.models.types.AvatarItem.Sex.male ? _maleItems : _femaleItems);
                displayItems.Add(Slot.face, newAvatar);

                controller.ChangeAvatar(displayItems);
            });
        }
    }
}
