/*
 * Full-screen first-run screen where a player without a name either accepts or edits a generated
 * username, or switches to credential login. On enable it subscribes to user changes and hides the
 * social-login row if the account already has it. It then requests a random name, or closes
 * straight away if the user already has one. Each edit runs a local length check, then asks the
 * server whether the name exists, unless the text matches the last generated name or a prefix the
 * server confirmed as unique. Submitting can show the terms panel first; the name is then saved,
 * the intro starts and the window hides.
 */
using System;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using AvatarItem = drataVio.models.types.AvatarItem;

namespace prefabs
{
	public class NameOrLogin : FullscreenWindow
	{
		[SerializeField] private InputField _input;
		[SerializeField] private Text _usernameTakenError;
		[SerializeField] private GameObject _hintContainer;
		[SerializeField] private Button _usernameSubmit;
		[SerializeField] private Button _rerollUsername;
		[SerializeField] private GameObject _orContainer;
		[SerializeField] private Button _loginWithFacebookButton;
		[SerializeField] private GameObject _acceptTerms;
		[SerializeField] private ScaleBySelectButton _maleButton;
		[SerializeField] private ScaleBySelectButton _femaleButton;

		/// <summary>
		/// Holds a name the server reported as a unique prefix; later input that starts with it
		/// enables submit without another server check. It is cleared when a check or a submit
		/// fails.
		/// </summary>
		private string _uniquePrefix;
		/// <summary>
		/// Holds the last server-generated name; typing it back in enables submit without an
		/// existence check.
		/// </summary>
		private string _lastGenerated;
		private AvatarItem.Sex _sex;

		private void Awake()
		{
			// The sex buttons are wired only if some avatar item is female; otherwise both buttons
			// are hidden.
			var hasFemaleAvi = Models.con.avatarItems.Values.Any(v => v.sex == AvatarItem.Sex.female);
			if (hasFemaleAvi)
			{
				_maleButton.SetOnClickListener(() => GenerateName(AvatarItem.Sex.male));
				_femaleButton.SetOnClickListener(() => GenerateName(AvatarItem.Sex.female));
			}
			else
			{
				_maleButton.SetActive(false);
				_femaleButton.SetActive(false);
			}
		}

		private void OnEnable()
		{
			// Subscribed only while enabled, so a name set elsewhere closes this screen; OnDisable
			// removes the handler again.
			User.Changed += OnUserChanged;
			var me = Models.user;
			if (me.hasFacebook)
			{
				HideFacebookAndOrContainer();
			}
			if (string.IsNullOrEmpty(me.name))
			{
				GenerateName(AvatarItem.Sex.male);
			}
			else
			{
				Hide();
			}
		}

		private void OnDisable()
		{
			User.Changed -= OnUserChanged;
		}

		/// <summary>
		/// The device may move to a named account meanwhile (Facebook migration); this screen then
		/// closes as well.
		/// </summary>
		private void OnUserChanged()
		{
			if (isActiveAndEnabled && !string.IsNullOrEmpty(Models.user.name))
			{
				Hide();
			}
		}

		private void GenerateName(AvatarItem.Sex sex)
		{
			_sex = sex;
			_maleButton.RefreshStatus(sex == AvatarItem.Sex.male);
			_femaleButton.RefreshStatus(sex == AvatarItem.Sex.female);
			// The field text at request time: the generated name replaces it only if the field
			// still holds that text, so a late reply does not overwrite an edit made in the
			// meantime.
			var lastName = _input.text;
			new GetRandomName(new ActionButton(new[] { _rerollUsername }), _sex).Run(result =>
			{
				_lastGenerated = result.name;
				if (_input.text == lastName)
				{
					_input.text = result.name;
				}
			});
		}

		private void HideFacebookAndOrContainer()
		{
			_orContainer.SetActive(false);
			_loginWithFacebookButton.SetActive(false);
		}

		public void OnRerollUsernameClicked()
		{
			Sound.BUTTON.Play();
			GenerateName(_sex);
		}
		
		public void OnUsernameValueChanged()
		{
			_usernameTakenError.SetActive(false);
			_hintContainer.SetActive(false);
			// Checks run in this order: trimmed length via CheckLength(3, 31), then the cached
			// unique prefix, then the last generated name, and only after that the server. For
			// example, with "Bob" confirmed as a prefix, "Bob12" enables submit at once.
			var username = _input.text.Trim();
			if (!username.CheckLength(3, 31))
			{
				_usernameSubmit.interactable = false;
				return;
			}
			if (_uniquePrefix != null && username.StartsWith(_uniquePrefix))
			{
				_usernameSubmit.interactable = true;
				return;
			}
			if (username == _lastGenerated)
			{
				_usernameSubmit.interactable = true;
				return;
			}
			var checkButtons = new ActionButton(new Button[] { _usernameSubmit, _maleButton, _femaleButton });
			new CheckNameExists(checkButtons, username).Run(result =>
			{
				if (result.nameExists)
				{
					_usernameTakenError.SetActive(true);
					_hintContainer.SetActive(true);
				}
				// Submit is enabled only for a free name; if the server marks the name as a unique
				// prefix, it is cached so that extensions of it skip the check.
				_uniquePrefix = result.uniquePrefix ? username : null;
				_usernameSubmit.interactable = !result.nameExists;
			}, a => { _uniquePrefix = null; });
		}

		public void OnSubmitUsernameClick()
		{
			// Ignores clicks while validation keeps submit disabled.
			if (!_usernameSubmit.interactable)
			{
				return;
			}
			Sound.BUTTON.Play();
			// Accounts that must accept terms see the terms panel first; its accept button calls
			// SubmitUsername directly, which bypasses this guard.
			if (Models.user.mustAcceptTerms)
			{
				_acceptTerms.SetActive(true);
				return;
			}
			SubmitUsername();
		}

		public void OnAcceptTermsClick()
		{
			Sound.BUTTON.Play();
			SubmitUsername();
		}

		public void OnViewTermsClick()
		{
			Sound.BUTTON.Play();
			App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "terms_de" : "terms_en");
		}

		public void OnViewPrivacyClick()
		{
			Sound.BUTTON.Play();
			App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "privacy_de" : "privacy_en");
		}

		private void SubmitUsername()
		{
			var username = _input.text.Trim();
			// The length is checked again because the terms path arrives here without the
			// interactable guard.
			if (!username.CheckLength(3, 31))
			{
				return;
			}
			// On success, tutorial-begin events fire and the intro starts. The completion events,
			// feedback and tutorial report run only in the intro's callback, while the window
			// hides right away. On failure the cached prefix is dropped.
			new ModifyUser(new ActionButton(new[] { _usernameSubmit }), "name", username).Run(result =>
			{
				FirebaseHelper.FireTutorialBegin();
				FacebookHelper.FireTutorialBegin();
				scene.Controllers.intro.Run(() =>
				{
					FirebaseHelper.FireTutorialComplete();
					FacebookHelper.FireTutorialComplete();
					Feedback.Show();
					new ReportTutorialFinished().Run();
				});
				Hide();
			}, a => { _uniquePrefix = null; });
		}

		public void OnLoginWithAccountClick()
		{
			Sound.BUTTON.Play();
			Fullscreen.Show<LoginWithCredentials>();
		}
	}
}
