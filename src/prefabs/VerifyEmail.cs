/*
 * A fullscreen window asking the user to verify their email, optionally changing it first. While
 * enabled it follows user changes, refilling the field; once verification is no longer needed it
 * opens NameOrLogin if the user has no name, or hides otherwise. Edits to the field switch the
 * button between resend and change-and-resend, checking the format locally and, for a new address,
 * whether it exists through CheckEmailExists. A resend sends the trimmed field value and confirms
 * with a dialog.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class VerifyEmail : FullscreenWindow
    {
        public InputField emailInput;
        public Button changeAndResendButton;
        public Text changeAndResendText;

        /// <summary>
        /// Holds the last email a CheckEmailExists result flagged as uniquePrefix; later emails
        /// starting with it enable the button without another check, and a failed check clears it.
        /// </summary>
        private String _uniquePrefix;


        private void OnEnable()
        {
            ChangeEventSource<User>.Changed += OnUserChanged;
        }

        private void OnDisable()
        {
            ChangeEventSource<User>.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            emailInput.text = Models.user.email;
            changeAndResendText.text = Models.i18n.Get("verify.email.resend");

            if (!Models.user.needsVerification)
            {
                if (String.IsNullOrEmpty(Models.user.name))
                {
                    Fullscreen.Show<NameOrLogin>();
                }
                else
                {
                    Hide();
                }
            }
        }

        public void OnEmailValueChanged()
        {
            var email = emailInput.text.Trim();

            // SAME
            if (Models.user.email == email)
            {
                changeAndResendButton.interactable = true;
                changeAndResendText.text = Models.i18n.Get("verify.email.resend");
                return;
            }

            // CHANGE
            changeAndResendText.text = Models.i18n.Get("verify.email.changeAndResend");
            if (!Utilities.IsValidEmail(email))
            {
                changeAndResendButton.interactable = false;
                return;
            }

            if (_uniquePrefix != null && email.StartsWith(_uniquePrefix))
            {
                changeAndResendButton.interactable = true;
                return;
            }

            // The result enables the button only when the email is not already taken.
            new CheckEmailExists(
                new ActionButton(changeAndResendButton),
                email
            ).Run(
                result =>
                {
                    _uniquePrefix = result.uniquePrefix ? email : null;
                    changeAndResendButton.interactable = !result.emailExists;
                },
                a => { _uniquePrefix = null; }
            );
        }

        public void OnResendClick()
        {
            // Clicks are ignored while the button is disabled, e.g. for an invalid or taken
            // address.
            if (!changeAndResendButton.interactable)
            {
                return;
            }

            Sound.BUTTON.Play();

            new ResendEmailVerification(
                new ActionButton(changeAndResendButton),
                emailInput.text.Trim()
            ).Run(a =>
            {
                Dialog.Ok(
                    Models.i18n.Get("verify.email.resended.title"),
                    Models.i18n.Get("verify.email.resended.message")
                );
            });
        }
    }
}
