/*
 * Full-screen step where a player enters an email to either log in or register. As the email is
 * typed, the server is asked whether it exists, which switches the button between login and
 * register and may enable a shortcut that skips further checks. The start button then sends a
 * device PIN for a known email or adds the email to the account for a new one. While enabled, the
 * window listens for User changes and moves on to verification, naming or closing once an email or
 * Facebook login is attached. A Facebook button offers the same attachment through an access
 * token.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class LoginOrRegister : FullscreenWindow
    {
        public InputField emailInput;
        public Button loginOrRegisterButton;
        public Text loginOrRegisterText;
        public GameObject alreadyRegisteredHint;
        public GameObject facebookPopupHint;

        /// <summary>
        /// Stores an email the server marked as a unique prefix; longer input starting with it is
        /// accepted without a new server check.
        /// </summary>
        private string _uniquePrefix;
        /// <summary>
        /// Result of the last server check; it decides whether the start button sends a PIN or
        /// registers.
        /// </summary>
        private bool _emailExists;

        private void Awake()
        {
            loginOrRegisterText.text = Models.i18n.Get("registerOrLogin");
            // The button starts disabled and is enabled only once the email check has run.
            loginOrRegisterButton.interactable = false;
        }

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

            // Acts only after the user has an email or Facebook login; verification comes first,
            // then a missing name, and only a fully set-up user closes the window.
            if (Models.user.hasEmail || Models.user.hasFacebook)
            {
                if (Models.user.needsVerification)
                {
                    Fullscreen.Show<VerifyEmail>();
                }
                else if (string.IsNullOrEmpty(Models.user.name))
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
            alreadyRegisteredHint.SetActive(false);

            var email = emailInput.text.Trim();

            // An invalid email disables the button and skips the server check.
            if (!email.IsValidEmail())
            {
                loginOrRegisterButton.interactable = false;
                return;
            }

            if (_uniquePrefix != null && email.StartsWith(_uniquePrefix))
            {
                loginOrRegisterButton.interactable = true;
                return;
            }

            new CheckEmailExists(new ActionButton(loginOrRegisterButton), email).Run(result =>
                {
                    if (result.emailExists) alreadyRegisteredHint.SetActive(true);
                    loginOrRegisterText.text = result.emailExists ? Models.i18n.Get("login") : Models.i18n.Get("register");
                    // A failed check clears the prefix, so the next edit asks the server again.
                    _uniquePrefix = result.uniquePrefix ? email : null;
                    _emailExists = result.emailExists;
                },
                a => _uniquePrefix = null);
        }

        public void OnStartGameClick()
        {
            // Returns without doing anything unless the button has been enabled.
            if (!loginOrRegisterButton.interactable) return;
            Sound.BUTTON.Play();

            var email = emailInput.text.Trim();

            if (_emailExists)
            {
                new SendDevicePin(new ActionButton(loginOrRegisterButton), email).Run(a => Fullscreen.Show<EnterPin>());
            }
            else
            {
                new drataVio.core.actions.AddCredentials(new ActionButton(loginOrRegisterButton), email).Run();
            }
        }

        public void OnFacebookLoginClick()
        {
            Sound.BUTTON.Play();

            // This hint is shown while the Facebook prompt is open, and hidden once it has
            // answered, whatever the answer.
            facebookPopupHint.SetActive(true);

            FacebookHelper.GetAccessToken().Then(accessToken => new AddCredentialsFacebook(accessToken).Run(result =>
            {
                // Both status strings are compared exactly; any other status shows no dialog here.
                if (result.accountStatus == "otherAccount")
                {
                    Dialog.Ok(Models.i18n.Get("facebookOtherAccountTitle"), Models.i18n.Get("facebookOtherAccountText"));
                }
                else if (result.accountStatus == "migration")
                {
                    Dialog.YesNo(Models.i18n.Get("facebookMigrationTitle"), Models.i18n.Get("facebookMigrationText"),
                        () => new AddDeviceWithFacebook(accessToken).Run()
                    );
                }
            })).Finally(() => facebookPopupHint.SetActive(false)).Done();
        }
    }
}
