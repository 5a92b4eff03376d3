// Host program (Unity's part): what the account pages' prefabs hold beyond their fields: which method
// each button and input calls, the buttons no field names, and their fixed labels.
using System.Linq;
using prefabs;
using prefabs.settings;
using UnityEngine;
using UnityEngine.UI;
using static player.SceneWiring;

namespace player
{
    public static class AccountScene
    {
        public static void Wire()
        {
            var fullscreen = Program.Find("Fullscreen").GetComponent<Fullscreen>();
            var window = Program.Find("Window").GetComponent<Window>();
            var name = Page<NameOrLogin>(fullscreen.pages);
            On(name, "_input", "OnUsernameValueChanged");
            On(name, "_usernameSubmit", "OnSubmitUsernameClick");
            On(name, "_rerollUsername", "OnRerollUsernameClicked");
            On(name, "loginButton", "OnLoginWithAccountClick");
            On(name, "_acceptTerms/acceptButton", "OnAcceptTermsClick");
            On(name, "_acceptTerms/termsButton", "OnViewTermsClick");
            On(name, "_acceptTerms/privacyButton", "OnViewPrivacyClick");
            Label(name, "_usernameTakenError", "This name is taken.");
            Label(name, "_hintContainer/hint", "Try another one or roll a new name.");
            Label(name, "_acceptTerms/text", "Please accept the terms of use and the privacy policy.");
            foreach (var hidden in new[] { "_usernameTakenError", "_hintContainer", "_acceptTerms" })
                Child(name.transform, hidden).SetActive(false);

            var register = Page<LoginOrRegister>(fullscreen.pages);
            On(register, "emailInput", "OnEmailValueChanged");
            On(register, "loginOrRegisterButton", "OnStartGameClick");
            On(register, "facebookButton", "OnFacebookLoginClick");
            On(register, "closeButton", "OnCloseClick");
            Label(register, "alreadyRegisteredHint/hint", "This e-mail is registered: log in with it.");
            register.alreadyRegisteredHint.SetActive(false);
            register.facebookPopupHint.SetActive(false);

            var credentials = Page<LoginWithCredentials>(fullscreen.pages);
            credentials.usernameOrEmailInput.gameObject.AddComponent<Image>();
            On(credentials, "usernameOrEmailInput", "OnUsernameOrEmailValueChanged");
            On(credentials, "sendDevicePinButton", "OnSendDevicePinClick");
            On(credentials, "enterPinButton", "OnEnterPinClick");
            On(credentials, "socialLogin/facebookButton", "OnFacebookLoginClick");

            // The name page's Facebook button runs the Facebook login whose button LoginWithCredentials hides.
            Child(name.transform, "_loginWithFacebookButton").GetComponent<Button>().onClick.AddPersistentListener(credentials, "OnFacebookLoginClick");

            var pin = Page<EnterPin>(fullscreen.pages);
            On(pin, "submitButton", "OnSubmitPinClick");
            // The pages that move the device to another player keep popups back until it has moved.
            name.tag = credentials.tag = pin.tag = "noFeedback";

            var add = Page<AddCredentials>(fullscreen.pages);
            On(add, "emailInput", "OnEmailInputChanged");
            On(add, "sendButton", "OnAddCredentialsClick");

            var verify = Page<VerifyEmail>(fullscreen.pages);
            On(verify, "emailInput", "OnEmailValueChanged");
            On(verify, "changeAndResendButton", "OnResendClick");
            On(verify, "closeButton", "OnCloseClick");

            Label(Page<AccountDeleted>(fullscreen.pages), "text", "This account has been deleted.");

            var support = Page<SupportPage>(window.pages);
            On(support, "inputMail", "OnEmailInputChanged");
            On(support, "btnSend", "OnSubmitTicketClick");

            var dialog = drataVio.App.instance.acceptTermsDialog;
            On(dialog, "acceptButton", "OnAcceptTermsClick");
            On(dialog, "termsButton", "OnViewTermsClick");
            Label(dialog, "text", "Please accept our terms of use.");
        }

        /// <summary>The settings page and its button on the HUD's side bar, once the HUD is there.</summary>
        public static void Settings()
        {
            var sidebar = scene.ui.UiController.headUpDisplay.main.sidebar;
            On(sidebar, "settingsButton", "OnSettingsClick");
            Label(sidebar, "settingsButton/label", "Settings");
            var settings = Page<SettingsPage>(Program.Find("Window").GetComponent<Window>().pages);
            foreach (var (field, label) in new[] { ("sound", "Sound"), ("ambience", "Ambience"), ("music", "Music"), ("buildingLevel", "Building levels") })
            {
                On(settings, field + "Toggle", "On" + char.ToUpper(field[0]) + field.Substring(1) + "Changed");
                Label(settings, field + "Toggle/label", label);
            }
            foreach (var slider in new[] { settings.soundVolume, settings.ambienceVolume, settings.musicVolume })
            {
                slider.maxValue = 10;
                On(settings, slider.name, "On" + char.ToUpper(slider.name[0]) + slider.name.Substring(1) + "Changed");
                Label(settings, slider.name + "/label", "Volume");
            }
            foreach (var (button, method, label) in new[] { ("accountButton", "OnLoginOrRegisterClick", "Log in or register"),
                ("emailButton", "OnAddCredentialsClick", "Login e-mail"), ("supportButton", "OnSupportClick", "Support") })
            {
                On(settings, button, method);
                Label(settings, button + "/label", label);
            }
        }

        private static T Page<T>(Component[] pages) where T : Component => pages.OfType<T>().First();
    }
}
