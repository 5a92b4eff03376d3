/*
 * Holds the name, tag and profile text inputs of a group. It fills them from the current group
 * model and hands back trimmed values, checking name and tag against the Group length bounds.
 * GetValues checks all fields at once for whole-form submits, while the single-field getters serve
 * per-field submits. A null return always means the value was rejected and a localized error
 * dialog was already shown, so callers only need to stop. Profile text gets no length check here.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace prefabs.group
{
    public class GroupEditForm : MonoBehaviour
    {
        public InputField nameInput;
        public InputField tagInput;
        public InputField profileTextInput;

        public void InitForMyGroup()
        {
            nameInput.text = Models.group.name;
            tagInput.text = Models.group.tag;
            profileTextInput.text = Models.group.profileText;
        }

        public InputValues GetValues()
        {
            var result = new InputValues
            {
                name = nameInput.text.Trim(),
                tag = tagInput.text.Trim(),
                profileText = profileTextInput.text.Trim()
            };

            // Name is checked before tag, so when both are out of bounds only the name error
            // appears.
            if (!result.name.CheckLength(Group.MIN_NAME_LENGTH, Group.MAX_NAME_LENGTH))
            {
                Dialog.Error(Models.i18n.Get("group.create.nameLengthError"));
                return null;
            }

            if (!result.tag.CheckLength(Group.MIN_TAG_LENGTH, Group.MAX_TAG_LENGTH))
            {
                Dialog.Error(Models.i18n.Get("group.create.tagLengthError"));
                return null;
            }

            return result;
        }
        
        /// <summary>
        /// Returns the trimmed name, or null after showing the name error dialog;
        /// GroupEditPage.OnSubmit treats null as "send nothing".
        /// </summary>
        public string GetNameInput()
        {
            var name = nameInput.text.Trim();
            if (name.CheckLength(Group.MIN_NAME_LENGTH, Group.MAX_NAME_LENGTH))
            {
                return name;
            }

            Dialog.Error(Models.i18n.Get("group.create.nameLengthError"));
            return null;
        }
        public string GetTagInput()
        {
            var tag = tagInput.text.Trim();
            if (tag.CheckLength(Group.MIN_TAG_LENGTH, Group.MAX_TAG_LENGTH))
            {
                return tag;
            }

            Dialog.Error(Models.i18n.Get("group.create.tagLengthError"));
            return null;
        }
        /// <summary>
        /// Never returns null and never shows a dialog; the length of the profile text is limited
        /// only by the truncation in GroupEditPage.OnValueChanged.
        /// </summary>
        public string GetProfileTextInput()
        {
            return profileTextInput.text.Trim();
        }

        /// <summary>
        /// Plain holder for the three trimmed values returned by GetValues.
        /// </summary>
        public class InputValues
        {
            public string name;
            public string tag;
            public string profileText;
        }
    }
}
