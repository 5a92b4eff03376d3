using System.Collections.Generic;
using System.Linq;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;
using AvatarItem = drataVio.models.Constants.AvatarItem;

namespace prefabs.profile
{
    /// <summary>
    /// The avatar page: the worn items, a tile per item of the face's sex to try on, and saving
    /// what is tried on (unowned items are bought).
    /// </summary>
    public class AvatarPageController : FullscreenWindow
    {
        public AvatarImage previewImage;
        public AvatarChangeController avatarChange;
        public AvatarItemController itemPrefab;
        public Transform items;
        public Button saveButton;
        public Text price;

        private Dictionary<Slot, AvatarItem> _original;
        private Dictionary<Slot, AvatarItem> _selected;
        private readonly List<AvatarItemController> _tiles = new List<AvatarItemController>();

        private void OnEnable()
        {
            User.Changed += Init;
            Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.AvatarStep()).MaybeShowTutorial();
        }

        private void OnDisable()
        {
            User.Changed -= Init;
        }

        private void Init()
        {
            _original = ParseItems(Models.user.image);
            avatarChange.SetData(_original);
            ChangeAvatar(new Dictionary<Slot, AvatarItem>(_original));
        }

        /// <summary>
        /// The worn items with another face, as the face change saves them.
        /// </summary>
        public Dictionary<Slot, AvatarItem> GetOriginalItems(AvatarItem face)
        {
            return new Dictionary<Slot, AvatarItem>(_original) { [Slot.face] = face };
        }

        public void ChangeAvatar(Dictionary<Slot, AvatarItem> items)
        {
            _selected = items;
            Refresh();
        }

        /// <summary>
        /// Tries the item on; the worn item of an optional slot is taken off instead.
        /// </summary>
        public void SelectItem(AvatarItem item)
        {
            if (_selected.TryGetValue(item.slot, out var worn) && worn.Equals(item) && IsOptional(item.slot))
            {
                _selected.Remove(item.slot);
            }
            else
            {
                _selected[item.slot] = item;
            }
            Refresh();
        }

        public void OnSaveClick()
        {
            new SetAvatarItems(new ActionButton(saveButton), _selected).Run();
        }

        private void Refresh()
        {
            previewImage.SetData(_selected);
            var sex = _selected[Slot.face].sex;
            var offered = Models.con.avatarItems.Values
                .Where(v => v.sex == sex && v.slot != Slot.face && v.IsBuyableOrBought())
                .OrderBy(v => v.slot).ThenBy(v => v.slotID).ToArray();
            // The prefab is only a template.
            itemPrefab.gameObject.SetActive(false);
            while (_tiles.Count < offered.Length)
            {
                _tiles.Add(Instantiate(itemPrefab, items, false));
            }
            for (var i = 0; i < _tiles.Count; i++)
            {
                if (i >= offered.Length)
                {
                    _tiles[i].Hide();
                    continue;
                }
                // Named after its item (e.g. "female.helmet.1"), so each tile can be found.
                _tiles[i].name = offered[i].ToString();
                _tiles[i].Init(this, offered[i]);
                _tiles[i].Show(Models.user.avatarItems.ContainsKey(offered[i].id) || offered[i].price == 0,
                    _selected.TryGetValue(offered[i].slot, out var worn) && worn.Equals(offered[i]));
            }
            price.text = _selected.Values.Sum(v => v.GetUserPrice()).ToString("N0");
        }

        private static bool IsOptional(Slot slot)
        {
            return slot != Slot.body && slot != Slot.face && slot != Slot.dress;
        }

        /// <summary>
        /// The items of an avatar string (an id per slot, 0 for none; the frame is no item).
        /// </summary>
        private static Dictionary<Slot, AvatarItem> ParseItems(string image)
        {
            var ids = image.Split('.').Select(int.Parse).ToArray();
            var result = new Dictionary<Slot, AvatarItem>();
            for (var slot = Slot.body; slot < Slot.frame; slot++)
            {
                if (ids[(int) slot] > 0)
                {
                    result[slot] = Models.con.avatarItems[ids[(int) slot]];
                }
            }
            return result;
        }
    }
}
