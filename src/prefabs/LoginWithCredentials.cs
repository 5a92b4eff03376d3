/*
 * Full-screen login for an existing account, by username or email followed by a device PIN, or by
 * Facebook. Input shorter than MIN_LENGTH is tinted and cannot request a PIN. The overlay covers
 * the window while a Facebook login is pending and is removed on every outcome.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class LoginWithCredentials : FullscreenWindow
    {
        /// <summary>
        /// Compared with the raw, untrimmed input length in both the tint check and the PIN
        /// request.
        /// </summary>
        private const int MIN_LENGTH = 5;
        public InputField usernameOrEmailInput;

        public GameObject orContainer;
        public GameObject socialLogin;

        public GameObject overlay;
        public Button sendDevicePinButton;

        private void Awake()
        {
            // The social login section and its "or" divider stay hidden for this window.
            orContainer.SetActive(false);
            socialLogin.SetActive(false);
        }

        private void OnEnable()
        {
            // Clears any overlay left from an earlier Facebook attempt each time the window is
            // shown.
            overlay.SetActive(false);
        }

        public void OnUsernameOrEmailValueChanged()
        {
            if (usernameOrEmailInput.text.Length < MIN_LENGTH)
            {
                // Too short is tinted red, and the tint is taken back once the input is long enough.
                usernameOrEmailInput.GetComponent<Image>().color = Color.red;
            }
            else
            {
                usernameOrEmailInput.GetComponent<Image>().color = Color.white;
            }
        }

        public void OnSendDevicePinClick()
        {
            Sound.BUTTON.Play();

            // For example, "abcd" (4 characters) sends nothing, while "abcde" sends the PIN
            // request and opens EnterPin once the action completes.
            if (usernameOrEmailInput.text.Length >= MIN_LENGTH)
            {
                new SendDevicePin(new ActionButton(sendDevicePinButton), usernameOrEmailInput.text).Run(a => Fullscreen.Show<EnterPin>());
            }
        }

        public void OnEnterPinClick()
        {
            Sound.BUTTON.Play();
            // Opens the PIN entry directly, for a player who already has a PIN.
            Fullscreen.Show<EnterPin>();
        }

        public void OnFacebookLoginClick()
        {
            Sound.BUTTON.Play();
            overlay.SetActive(true);

            // If getting the token fails, the overlay is removed; otherwise AddCredentialsFacebook
            // takes over.
            FacebookHelper.GetAccessToken().Then(AddCredentialsFacebook, exception => overlay.SetActive(false)).Done();
        }

        private void AddCredentialsFacebook(string accessToken)
        {
            new AddCredentialsFacebook(accessToken).Run(
                result =>
                {
                    // The overlay is removed on every result before the status is read.
                    overlay.SetActive(false);

                    if (result.accountStatus == "otherAccount")
                    {
                        Dialog.Ok(Models.i18n.Get("facebookOtherAccountTitle"), Models.i18n.Get("facebookOtherAccountText"));
                    }
                    else if (result.accountStatus == "migration")
                    {
                        Dialog.YesNo(Models.i18n.Get("facebookMigrationTitle"), Models.i18n.Get("facebookMigrationText"),
                            () => new AddDeviceWithFacebook(accessToken).Run(a => Hide())
                        );
                    }
                    else if (result.accountStatus == "connected")
                    {
                        // A status of connected closes the window; any other status leaves it
                        // open.
                        Hide();
                    }
                },
                a => overlay.SetActive(false)
            );
        }
    }
}
