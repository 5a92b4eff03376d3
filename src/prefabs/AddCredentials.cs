/*
 * Lets the user add or change an email credential. Each edit of the email field revalidates it,
 * which toggles an error frame and the send button. Sending runs the AddCredentials action, shows
 * a success dialog and hides the window. While the window is enabled it listens to User.Changed,
 * so user updates switch the button label between create and edit and prefill the stored email.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class AddCredentials : FullscreenWindow
    {
        public InputField emailInput;
        public Image emailErrorFrame;
        public Button sendButton;
        public Text buttonText;

        /// <summary>
        /// Set before the request and cleared in both callbacks. OnEmailInputChanged reads it to
        /// keep sendButton disabled while a request runs.
        /// </summary>
        private bool _requestRunning;

        private void Awake()
        {
            // Sets the initial error frame and button state before any input is typed.
            OnEmailInputChanged();
        }

        private void OnEnable()
        {
            User.Changed += OnUserChanged;
        }

        private void OnDisable()
        {
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            // No stored email means a new credential, so the label says create and the input keeps
            // what was typed.
            if (string.IsNullOrEmpty(Models.user.email))
            {
                buttonText.text = Models.i18n.Get("create");
            }
            else
            {
                emailInput.text = Models.user.email;
                buttonText.text = Models.i18n.Get("edit");
            }
        }

        public void OnEmailInputChanged()
        {
            var shouldValidateEmail = Utilities.ShouldValidateEmail(emailInput.text);
            // IsValidEmail runs only when ShouldValidateEmail allows it. Otherwise the error frame
            // stays hidden and the button stays disabled.
            var isValidEmail = shouldValidateEmail && Utilities.IsValidEmail(emailInput.text);
            emailErrorFrame.SetActive(shouldValidateEmail && !isValidEmail);
            sendButton.interactable = isValidEmail && !_requestRunning;
        }

        public void OnAddCredentialsClick()
        {
            Sound.BUTTON.Play();

            // Guards the request against an invalid address whatever state the button is in.
            if (!Utilities.IsValidEmail(emailInput.text)) return;

            _requestRunning = true;
            new drataVio.core.actions.AddCredentials(new ActionButton(sendButton), emailInput.text).Run((a) =>
                {
                    Dialog.Ok(Models.i18n.Get("addCredentialsSuccessfulTitle"), Models.i18n.Get("addCredentialsSuccessfulText"));
                    Hide();
                    _requestRunning = false;
                }, 
                (a) =>
                {
                    // On failure only the flag resets, and the window stays open for another try.
                    _requestRunning = false;
                });
        }
    }
}
