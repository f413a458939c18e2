/*
 * Registration popup that validates the username, password and email in a fixed order and shows a
 * localized message for the first failure. Valid input is sent to LoginController either as a new
 * account or as an upgrade of the current account, depending on isUpgrade. Success broadcasts
 * RequestChooseChild and closes the popup, while failure keeps it open with an error.
 */
using UnityEngine;
using System;

public class CSRegisterPopup : CSPopupBase {
	enum RegistrationError {
		NoError,
		InvalidUsername,
		InvalidPassword,
		InvalidUsernameMatchesPassword,
		InvalidEmail,
	}

	Transform mRegisterPanel;
	UIInput mUsernameInput;
	UIInput mPasswordInput;
	UIInput mEmailInput;
	UILabel mErrorLabel;

	Transform mLoginPanel;

	/// <summary>
	/// When true, the input upgrades the current account to a username account, and the nonce is
	/// not passed.
	/// </summary>
	public bool isUpgrade;

	void Awake() {
		mRegisterPanel = transform.Find("Panel");
		mUsernameInput = mRegisterPanel.Find("UsernameInput").GetComponent<UIInput>();
		mPasswordInput = mRegisterPanel.Find("PasswordInput").GetComponent<UIInput>();
		mEmailInput = mRegisterPanel.Find("EmailInput").GetComponent<UIInput>();
		mErrorLabel = mRegisterPanel.Find("ErrorLabel").GetComponent<UILabel>();
		mErrorLabel.gameObject.SetActive(false);
	}

	public override void Start ()
	{
		mUsernameInput.isSelected = true;
		base.Start ();
	}

	public void RegisterCallback() {
		string username = mUsernameInput.value;
		string password = mPasswordInput.value;
		string email = mEmailInput.value;
		// A new GUID is made on every tap, whichever branch runs.
		string nonce = Guid.NewGuid().ToString();

		RegistrationError registerError = ValidateInput (username, password, email);

		switch (registerError) {
		case RegistrationError.NoError:
			if (isUpgrade) {
				Debug.Log ("Upgrading as: " + username);
				LoginController.Instance.UpgradeToUsernameAccount(username, password, email, RegisterSuccess, RegisterFailure);

			} else {
				Debug.Log ("Registering in as: " + username);
				LoginController.Instance.RegisterUsernameAccount(username, password, email, nonce, RegisterSuccess, RegisterFailure);
			}

			break;
		case RegistrationError.InvalidUsername:
			ShowError (String.Format(Localization.Get("AC_UsernameInvalid"), CSAccountUtil.MinUsername, CSAccountUtil.MaxUsername));
			break;
		case RegistrationError.InvalidPassword:
			ShowError (String.Format(Localization.Get("AC_PasswordInvalid"), CSAccountUtil.MinPassword, CSAccountUtil.MaxPassword));
			break;
		case RegistrationError.InvalidUsernameMatchesPassword:
			ShowError (Localization.Get("AC_UsernamePasswordMatchError"));
			break;
		case RegistrationError.InvalidEmail:
			ShowError (Localization.Get("AC_EmailInvalid"));
			break;
		default:
			//never happens
			Debug.LogError (String.Format(Localization.Get("AC_UnknownRegistrationError"), registerError));
			break;
		}
	}

	/// <summary>
	/// The username-equals-password check is reached only after both values pass their own
	/// validators, and the email is checked last.
	/// </summary>
	private RegistrationError ValidateInput(string username, string password, string email) {
		if (!CSAccountUtil.ValidateUsername (username)) {
			return RegistrationError.InvalidUsername;
		}

		if (!CSAccountUtil.ValidatePassword (password)) {
			return RegistrationError.InvalidPassword;
		}

		if (username == password) {
			return RegistrationError.InvalidUsernameMatchesPassword;
		}

		if (!CSAccountUtil.ValidateEmail (email)) {
			return RegistrationError.InvalidEmail;
		}

		return RegistrationError.NoError;
	}

	private void RegisterSuccess() {
		mErrorLabel.gameObject.SetActive (false);
		Messenger.Broadcast ("RequestChooseChild");
		Destroy (gameObject);
	}

	/// <summary>
	/// Leaves the fields filled in so the user can correct them and try again.
	/// </summary>
	private void RegisterFailure() {
		ShowError (Localization.Get("AC_RegistrationFailed"));
	}

	private void ShowError(string message) {
		mErrorLabel.gameObject.SetActive(true);
		mErrorLabel.text = message;
	}

	/// <summary>
	/// Hands off to the login popup through a broadcast, then removes this one.
	/// </summary>
	public void GotoLoginCallback() {
		//replace register with login
		Messenger.Broadcast("RequestLogin");
		Destroy(gameObject);
	}
}
