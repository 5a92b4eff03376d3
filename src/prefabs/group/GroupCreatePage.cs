/*
 * Lets the player create a new group. Each time the page is enabled, the logo editor is seeded
 * with a random image string. On submit, the validated form values and the editor's current image
 * go to a CreateGroup action, and on success the parent controller switches to the player's own
 * group.
 */
using System;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace prefabs.group
{
    public class GroupCreatePage : AFullscreenSubpage
    {
        public GroupEditForm editForm;
        public GroupLogoEditor logoEditor;
        public Button createButton;
        
        public GroupPageController parent;
        
        private void OnEnable()
        {
            InitRandomLogo();
        }
        
        public override string GetTitle()
        {
            return Models.i18n.Get("groupCreate");
        }

        public void OnRandomLogoClick()
        {
            scene.audio.Sound.BUTTON.Play();
            InitRandomLogo();
        }

        public void OnSubmitClick()
        {
            scene.audio.Sound.BUTTON.Play();

            var values = editForm.GetValues();
            // A null result means the name or tag failed the length check, and GetValues has
            // already shown the error dialog.
            if (values == null)
            {
                return;
            }

            new CreateGroup(
                new ActionButton(createButton),
                values.name,
                values.tag,
                values.profileText,
                logoEditor.GetCurrentImage()
            )
            .Run(a =>
            {
                parent.ShowMyGroup();
            });
        }

        private void InitRandomLogo()
        {
            // UnityEngine.Random.Range with int arguments excludes its maximum, so the sign index
            // falls in 1..Count and each colour index falls in 0..Length-1. The parts follow the
            // editor's sign.signColor.shieldColor order, for example "4.2.7".
            var randomImageString =
                UnityEngine.Random.Range(1, scene.ResourceHolder.logoGroupSignsNamed.Count + 1)
                + "."
                + UnityEngine.Random.Range(0, Group.LOGO_COLOR.Length)
                + "."
                + UnityEngine.Random.Range(0, Group.LOGO_COLOR.Length);
            logoEditor.SetImage(randomImageString);
        }
    }
}
