/*
 * Group logo that shows a group's emblem. When profileLink is true, it acts as a button that plays
 * a window sound and opens that group's profile. Awake requires a button, scales the logo to its
 * parent and applies the default colors. SetData replaces any earlier click handler, so a reused
 * logo only links to the latest profile.
 */
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class GroupLogo : MonoBehaviour
    {
        public SimpleLogo simpleLogo;
        public Button button;

        private void Awake()
        {
            if (!button)
            {
                // Includes the object's path so that a logo missing its button can be located when
                // it awakes.
                throw new System.InvalidOperationException("no button for GroupLogo = " + gameObject.GetPath());
            }
            Logo.ScaleToParent(transform, simpleLogo.transform);
            button.colors = UiController.DEFAULT_COLORS;
        }

        public void SetData(IGroupProfile profile, bool profileLink = true)
        {
            button.onClick.RemoveAllListeners();
            _profileLink = profileLink;

            simpleLogo.SetData(profile);

            button.onClick.RemoveAllListeners();
            if (_profileLink)
            {
				button.onClick.AddListener(
					() =>
					{
						Sound.WINDOW_OPEN.Play();
						profile.DisplayProfile();
					}
				);

                button.interactable = true;
                button.transition = Selectable.Transition.ColorTint;
                // Tint changes are drawn on the shield graphic of the simple logo.
                button.targetGraphic = simpleLogo.shield;
                return;
            }
            // Without a profile link, the button is disabled and shows no transition.
            button.interactable = false;
            button.transition = Selectable.Transition.None;
        }

        /// <summary>
        /// Holds the profileLink from the last SetData call, and is true before any call.
        /// </summary>
        private bool _profileLink = true;
    }
}
