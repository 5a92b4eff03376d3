/*
 * One tile in the avatar item grid. Init binds the item and its icon, Show and Hide set
 * visibility, the bought border and the active marker, and a click passes the item to the page
 * controller's SelectItem. Init must run before OnClick, because the click forwards the stored
 * controller and item.
 */
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    public class AvatarItemController : MonoBehaviour
    {
        public Image icon;
        public Image border;
        public Image activeIcon;

        private AvatarPageController _pageController;

        private AvatarItem _item;
        private bool _bought;
        private bool _active;

        public void Init(AvatarPageController pageController, AvatarItem item)
        {
            _pageController = pageController;
            _item = item;

            icon.sprite = scene.ResourceHolder.avatarIconsNamed[item.id];
        }

        public void Hide()
        {
            // SetActive is called only when the state actually changes, here and in Show.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        public void Show(bool bought, bool active)
        {
            if (bought != _bought)
            {
                _bought = bought;
            }

            // The border is recoloured on every Show, even when the bought state did not change.
            border.color = _bought ? VikColor.BLUE_A64 : VikColor.HIDDEN;

            // update active icon and active status
            if (active != _active)
            {
                _active = active;
                activeIcon.SetActive(_active);
            }

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        public AvatarItem item
        {
            get { return _item; }
        }

        public void OnClick()
        {
            Sound.BUTTON.Play();
            _pageController.SelectItem(_item);
        }
    }
}
