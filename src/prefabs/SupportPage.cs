/*
 * Support-ticket form page. Awake builds a fixed table of category and subcategory ID pairs and
 * fills the dropdown with their labels in the same order, so the dropdown index picks a table
 * entry. While enabled, it fills in user ID, name and stored email on each User.Changed. Email
 * edits toggle the error frame and the send button. Submit checks email, message and category,
 * then runs RequestSupport and resets the form once the confirmation dialog is closed.
 */
using System;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.models.profiles;
using drataVio.models.types;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {

public class SupportPage : Page {
	
	public Text textUsername;
	
	public Text textUserID;
	
	public InputField inputMail;
	
	public Image mailErrorFrame;
	
	public InputField inputMessage;
	
	public Dropdown categories;
	
	public Button btnSend;

	/// <summary>
	/// Set just before RequestSupport runs and cleared in its callback. OnEmailInputChanged reads
	/// it so that typing during a request cannot re-enable the send button.
	/// </summary>
	private bool _requestRunning;
	
	private Category[] _categories;
	

	public override string GetTitle() {
		return Models.i18n.Get("support.page.title");
	}
	
	
	void Awake() {
		// Index 0 is the placeholder with IDs -1, which OnSubmitTicketClick rejects. Upper-case
		// labels head each group, and their ID pair, such as (49, 9), recurs on the group's last
		// indented entry, so picking either sends the same IDs.
		_categories = new [] {
			new Category(-1, -1, Models.i18n.Get("pleaseChoose")),
			new Category(49, 9 , Models.i18n.Get("49").ToUpper()),
			new Category(49, 10, "  " + Models.i18n.Get("10")),
			new Category(49, 11, "  " + Models.i18n.Get("11")),
			new Category(49, 12, "  " + Models.i18n.Get("12")),
			new Category(49, 13, "  " + Models.i18n.Get("13")),
			new Category(49, 9 , "  " + Models.i18n.Get("9")),
			new Category(50, 9 , Models.i18n.Get("50").ToUpper()),
			new Category(50, 14, "  " + Models.i18n.Get("14")),
			new Category(50, 15, "  " + Models.i18n.Get("15")),
			new Category(50, 16, "  " + Models.i18n.Get("16")),
			new Category(50, 18, "  " + Models.i18n.Get("18")),
			new Category(50, 9 , "  " + Models.i18n.Get("9")),
			new Category(52, 52, Models.i18n.Get("52").ToUpper()),
			new Category(52, 51, "  " + Models.i18n.Get("51")),
			new Category(52, 53, "  " + Models.i18n.Get("53")),
			new Category(52, 54, "  " + Models.i18n.Get("54")),
			new Category(52, 52, "  " + Models.i18n.Get("52"))
		};
		
		// Options are created in array order, which lets categories.value index _categories
		// directly.
		categories.options = _categories.Select(v => new Dropdown.OptionData(v.text)).ToList();
	}
	
	void OnEnable() {
		User.Changed += OnUserChanged;
	}

	void OnDisable() {
		User.Changed -= OnUserChanged;
	}
	
	void OnUserChanged() {
		textUserID.text = Models.user.userID.ToString();
		textUsername.text = Models.user.name;
		
		// A null stored email leaves whatever is already in the field.
		if (Models.user.email != null) {
			inputMail.text = Models.user.email;
		}
	}
	
	public void OnEmailInputChanged() {
		var shouldValidate = Utilities.ShouldValidateEmail(inputMail.text);
		// isValid is only true when validation applies. If ShouldValidateEmail is false, no error
		// frame shows, yet the send button stays disabled.
		var isValid = shouldValidate && Utilities.IsValidEmail(inputMail.text);
		
		mailErrorFrame.SetActive(shouldValidate && !isValid);
		btnSend.interactable = (isValid && !_requestRunning);
	}
	
	public void OnSubmitTicketClick() {
		if (!Utilities.IsValidEmail(inputMail.text)) {
			Dialog.Error(Models.i18n.Get("support.missingMail"));
			return;
		}

		if (inputMessage.text.Length == 0) {
			Dialog.Error(Models.i18n.Get("support.enterMessage"));
			return;
		}

		// Value 0 is the "please choose" placeholder entry.
		if (categories.value == 0) {
			Dialog.Error(Models.i18n.Get("support.chooseSubject"));
			return;
		}
		
		var cat = _categories[categories.value];
		
		_requestRunning = true;
		new RequestSupport(
			new ActionButton(btnSend),
			inputMail.text,
			cat.catID,
			cat.subID,
			inputMessage.text
		).Run(result => {
			// The message and category are cleared only when the dialog's button is pressed, not
			// when the request finishes.
			Dialog.Show(Models.i18n.Get("support.page.ticket.title"), Models.i18n.Get("support.page.ticket.sent"), Models.i18n.Get("ok"), () => {
				inputMessage.text = string.Empty;
				categories.value = 0;
			});
			
			// Cleared as soon as the dialog is shown, before the user closes it.
			_requestRunning = false;
		});
	}

	
	
	/// <summary>
	/// One dropdown entry: the two IDs sent with the ticket and the label shown to the user.
	/// </summary>
	private struct Category {
		
		public readonly int catID;
		
		public readonly int subID;
		
		public readonly string text;

		public Category(int catID, int subID, string text) {
			this.catID = catID;
			this.subID = subID;
			this.text = text;
		}
		
	}
	
}

}
