/*
 * Edits the player's own group field by field. Tag, name, profile text and message of the day each
 * have an input and a submit button. Typing shows that button only when the trimmed text differs
 * from the model and meets the length bounds. Pressing Enter in a single-line field, or clicking
 * the button, sends a ModifyGroup action for just that field. The logo is saved separately through
 * saveButton, which Update enables while the editor's image differs from the model. Group.Changed
 * is subscribed only while the page is enabled.
 */
using System;
using DefaultNamespace;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace prefabs.group
{
    public class GroupEditPage : AFullscreenSubpage
    {
        public GroupEditForm editForm;
        public GroupLogoEditor logoEditor;
        public Button saveButton;
        public Button deleteButton;

        [SerializeField] private MyInputField tagInputField;
        [SerializeField] private MyInputField nameInputField;
        [SerializeField] private MyInputField profileInputField;
        [SerializeField] private MyInputField motdInputField;
        [SerializeField] private Button tagSubmitButton;
        [SerializeField] private Button nameSubmitButton;
        [SerializeField] private Button profileSubmitButton;
        [SerializeField] private Button motdSubmitButton;

        public GroupPageController parent;

        /// <summary>
        /// Listeners are added once in Awake rather than in OnEnable, so showing the page
        /// repeatedly does not stack duplicate handlers.
        /// </summary>
        private void Awake()
        {
            tagInputField.onEndEdit.AddListener(OnTagInputEnd);
            nameInputField.onEndEdit.AddListener(OnNameInputEnd);
            profileInputField.onEndEdit.AddListener(OnProfileInputEnd);
            motdInputField.onEndEdit.AddListener(OnMotdInputEnd);
            
            tagInputField.onValueChanged.AddListener(OnTagValueChanged);
            nameInputField.onValueChanged.AddListener(OnNameValueChanged);
            profileInputField.onValueChanged.AddListener(OnProfileValueChanged);
            motdInputField.onValueChanged.AddListener(OnMotdValueChanged);

            tagSubmitButton.onClick.AddListener(OnTagSubmit);
            nameSubmitButton.onClick.AddListener(OnNameSubmit);
            profileSubmitButton.onClick.AddListener(OnProfileSubmit);
            motdSubmitButton.onClick.AddListener(OnMotdSubmit);
        }

        private void OnEnable()
        {
            editForm.InitForMyGroup();
            logoEditor.InitForMyGroup();
            // The message of the day is not part of GroupEditForm, so it is copied from the model
            // here.
            motdInputField.text = Models.group.motd;
            
            Group.Changed += OnGroupChanged;
        }

        /// <summary>
        /// Unsubscribing on disable stops a hidden page from reacting to model changes.
        /// </summary>
        private void OnDisable()
        {
            Group.Changed -= OnGroupChanged;
            tagInputField.ResetValues();
            nameInputField.ResetValues();
            profileInputField.ResetValues();
            motdInputField.ResetValues();
        }

        public override string GetTitle()
        {
            return GroupHelpers.GroupText(Models.group);
        }

        /// <summary>
        /// After any model change, such as a successful submit, each submit button stays visible
        /// only while its trimmed field still differs from the new model value.
        /// </summary>
        private void OnGroupChanged()
        {
            tagSubmitButton.SetActive(tagInputField.text.Trim() != Models.group.tag);
            nameSubmitButton.SetActive(nameInputField.text.Trim() != Models.group.name);
            profileSubmitButton.SetActive(profileInputField.text.Trim() != Models.group.profileText);
            motdSubmitButton.SetActive(motdInputField.text.Trim() != Models.group.motd);
        }
        
        /// <summary>
        /// Only the logo is sent from here. Name and tag still pass through GetValues, so an
        /// out-of-bounds name or tag stops the logo save with an error dialog.
        /// </summary>
        public void OnSubmitClick()
        {
            scene.audio.Sound.BUTTON.Play();
            
            var values = editForm.GetValues();
            if (values == null)
            {
                return;
            }

            var image = logoEditor.GetCurrentImage();
            // Nothing is sent when the logo is unchanged, which matches the state Update gives
            // saveButton.
            if (image != Models.group.image)
            {
                new ModifyGroup(
                    new ActionButton(saveButton),
                    "image",
                    image
                ).Run();
            }
        }

        /// <summary>
        /// Polled every frame because the logo selectors notify only GroupLogoEditor, not this
        /// page.
        /// </summary>
        private void Update()
        {
            saveButton.interactable = logoEditor.GetCurrentImage() != Models.group.image;
        }
        
        private void OnTagValueChanged(string newValue)
        {
            OnValueChanged(newValue, tagSubmitButton, tagInputField, Models.group.tag, Group.MAX_TAG_LENGTH, Group.MIN_TAG_LENGTH);
        }
        
        private void OnNameValueChanged(string newValue)
        {
            OnValueChanged(newValue, nameSubmitButton, nameInputField, Models.group.name, Group.MAX_NAME_LENGTH, Group.MIN_NAME_LENGTH);
        }
        
        private void OnProfileValueChanged(string newValue)
        {
            OnValueChanged(newValue, profileSubmitButton, profileInputField, Models.group.profileText, Group.MAX_PROFILE_LENGTH);
        }

        private void OnMotdValueChanged(string newValue)
        {
            OnValueChanged(newValue, motdSubmitButton, motdInputField, Models.group.motd, Group.MAX_MOTD_LENGTH);
        }

        /// <summary>
        /// Length is counted in text elements, so a character built from several UTF-16 units
        /// counts once. For example, with maxLength 4, typing "abcde" gives 5 elements and the
        /// field is cut to "abcd". The button check then compares the possibly cut text against the
        /// model.
        /// </summary>
        private void OnValueChanged(string newValue, Button button, InputField inputField, string prevValue, int maxLength, int minLength = 0)
        {
            var lengthInTextElements = new System.Globalization.StringInfo(newValue).LengthInTextElements;
            if (lengthInTextElements > maxLength)
            {
                inputField.text = newValue.Substring(0, maxLength);
            }

            // The min check uses the untrimmed length; profile and motd pass minLength 0, so for
            // them this branch is never taken.
            if (lengthInTextElements < minLength)
            {
                button.SetActive(false);
                return;
            }
            button.SetActive(inputField.text.Trim() != prevValue);
        }

        /// <summary>
        /// The end-edit argument is ignored; the value is read again through the getter passed to
        /// OnInputEnd.
        /// </summary>
        private void OnTagInputEnd(string a)
        {
            OnInputEnd("tag", Models.group.tag, editForm.GetTagInput, tagInputField);
        }
        
        private void OnNameInputEnd(string a)
        {
            OnInputEnd("name", Models.group.name, editForm.GetNameInput, nameInputField);
        }
        
        private void OnProfileInputEnd(string a)
        {
            OnInputEnd("profileText", Models.group.profileText, editForm.GetProfileTextInput, profileInputField);
        }
        
        private void OnMotdInputEnd(string a)
        {
            OnInputEnd("motd", Models.group.motd, () => motdInputField.text.Trim(), motdInputField);
        }

        /// <summary>
        /// onEndEdit also fires when focus is simply lost, so the steps below submit only when the
        /// edit ended with Enter. Escape restores the model value and drops focus.
        /// </summary>
        private void OnInputEnd(string inputType, string prevValue, Func<string> sanitizedValueGetter,
            MyInputField inputField)
        {
            if (inputField.wasCanceled)
            {
                inputField.text = prevValue;
                inputField.OnDeselect(null);
                return;
            }

            // Multi-line fields never submit on end of edit; they rely on their submit button.
            if (inputField.multiLine)
            {
                return;
            }
            
            // Input.inputString holds the characters typed this frame, so it is empty when the
            // edit ended by clicking elsewhere.
            if (string.IsNullOrEmpty(UnityEngine.Input.inputString))
            {
                return;
            }

            if (!UnityEngine.Input.inputString.EndsWith("\n") && !UnityEngine.Input.inputString.EndsWith("\r"))
            {
                return;
            }

            OnSubmit(inputType, prevValue, sanitizedValueGetter, inputField);
        }

        private void OnTagSubmit()
        {
            OnSubmit("tag", Models.group.tag, editForm.GetTagInput, tagInputField);
        }
        
        private void OnNameSubmit()
        {
            OnSubmit("name", Models.group.name, editForm.GetNameInput, nameInputField);
        }
        
        private void OnProfileSubmit()
        {
            OnSubmit("profileText", Models.group.profileText, editForm.GetProfileTextInput, profileInputField);
        }
        
        private void OnMotdSubmit()
        {
            OnSubmit("motd", Models.group.motd, () => motdInputField.text.Trim(), motdInputField);
        }

        /// <summary>
        /// The getter yields the sanitized value, or null after showing an error. Null or an
        /// unchanged value sends nothing. prevValue is the model value captured when the handler
        /// ran.
        /// </summary>
        private void OnSubmit(string inputType, string prevValue, Func<string> sanitizedValueGetter, MyInputField inputField)
        {
            var input = sanitizedValueGetter();
            if (input == null || input == prevValue)
            {
                return;
            }

            new ModifyGroup(
                new ActionButton(),
                inputType,
                input
            ).Run(_ =>
            {
                // The trimmed value that was sent is written back into the field before its values
                // are reset.
                inputField.text = input;
                inputField.ResetValues();
            });
        }
        
        /// <summary>
        /// Deletion runs only after the yes/no dialog is confirmed, and a successful delete closes
        /// the whole parent fullscreen rather than just this subpage.
        /// </summary>
        public void OnDeleteGroupClick()
        {
            scene.audio.Sound.BUTTON.Play();

            Dialog.YesNo(Models.i18n.Get("group.delete.title"), Models.i18n.Get("group.delete.text"), () =>
            {
                new DeleteGroup(
                    new ActionButton(deleteButton)
                ).Run(result =>
                {
                    Fullscreen.Hide(parent);
                });
            });
        }
    }
}
