/*
 * Login popup that checks the username and password locally, then signs in through Parse either
 * with those credentials or with Facebook tokens. Each Parse task runs inside a coroutine that
 * checks it every frame while a waiting overlay is shown. A credential login then fetches the full
 * user data and the child profiles. It selects the last-used child or broadcasts
 * RequestChooseChild, and on fetch errors it falls back to data saved in PlayerPrefs. The popup
 * destroys itself whenever it hands off to another popup through a broadcast.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Threading.Tasks;
using Parse;

public class CSLoginPopup : CSPopupBase {
	enum LoginError {
		NoError,
		InvalidUsername,
		InvalidPassword,
	}

	UIInput mUsernameInput;
	UIInput mPasswordInput;
	UILabel mLoginErrorLabel;

	Transform mPanel;

	void Awake() {
		mPanel = transform.Find("Panel");
		mUsernameInput = mPanel.Find("UsernameInput").GetComponent<UIInput>();
		mPasswordInput = mPanel.Find("PasswordInput").GetComponent<UIInput>();
		mLoginErrorLabel = mPanel.Find("ErrorLabel").GetComponent<UILabel>();
		mLoginErrorLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Focuses the username field before the base popup starts.
	/// </summary>
	public override void Start ()
	{
		mUsernameInput.isSelected = true;
		base.Start ();
	}

	public void ForgotPasswordCallback() {
		//replace login popup with reset password popup
		Messenger.Broadcast("RequestResetPassword");
		Destroy(gameObject);
	}

	public void CreateAccountCallback() {
		//replace login popup with register popup
		Messenger.Broadcast("RequestRegister");
		Destroy(gameObject);
	}

	public void FacebookCallback() {
		// The Facebook SDK calls FBInitComplete once it is ready, so nothing after the tap runs
		// synchronously.
		FB.Init(FBInitComplete);
	}

	private void FBInitComplete() {
		Debug.Log ("FB init complete");
		if (FB.IsLoggedIn) {
			HandleFBLogin (null);
		} else {
			// Asks for these permissions only when no Facebook session exists yet; both paths end
			// in HandleFBLogin.
			FB.Login("email,publish_actions", HandleFBLogin);
		}
	}

	/// <summary>
	/// The result argument is ignored and only FB.IsLoggedIn decides, which is why a null can be
	/// passed when already logged in.
	/// </summary>
	private void HandleFBLogin(FBResult result) {
		Debug.Log ("HandleFBLogin");
		if (FB.IsLoggedIn) {
			StartCoroutine (HandleParseFBLogin (FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt));
		}
	}

	private IEnumerator HandleParseFBLogin(string userId, string accessToken, DateTime tokenExpiration) {
		Debug.Log ("HandleParseFBLogin");
		FindObjectOfType<CSGameStateController> ().ShowWaiting ("Logging In...");

		Task task = ParseFacebookUtils.LogInAsync (userId, accessToken, tokenExpiration);
		// Yields one frame at a time until the Parse task ends, so the UI keeps running while the
		// overlay is up.
		while (!task.IsCompleted) {
			yield return null;
		}

		FindObjectOfType<CSGameStateController> ().HideWaiting ();

		// A cancelled task counts as a failure the same way a faulted one does, and the popup
		// stays open showing the error.
		if (task.IsFaulted || task.IsCanceled) {
			Debug.Log ("FB Login failed.");
			ShowError (Localization.Get("AC_LoginFailed"));
		} else {
			Debug.Log ("FB Login successful.");
			// Unity defers Destroy until the frame ends, so the broadcast on the next line still
			// runs from this object.
			Destroy (this.gameObject);
			Messenger.Broadcast("RequestChooseChild");
		}
	}

	public void LoginCallback() {
		string username = mUsernameInput.value;
		string password = mPasswordInput.value;

		LoginError loginError = ValidateInput (username, password);

		// Only the first failing check is reported, because ValidateInput returns at the first
		// error.
		switch (loginError) {
		case LoginError.NoError:
			Debug.Log ("Logging in as: " + username);
			StartCoroutine (HandleLogin (username, password));
			break;
		case LoginError.InvalidUsername:
			// The localized text gets the minimum and maximum lengths as format arguments {0} and
			// {1}.
			ShowError (String.Format(Localization.Get("AC_UsernameInvalid"), CSAccountUtil.MinUsername, CSAccountUtil.MaxUsername));
			break;
		case LoginError.InvalidPassword:
			ShowError (String.Format(Localization.Get("AC_PasswordInvalid"), CSAccountUtil.MinPassword, CSAccountUtil.MaxPassword));
			break;
		default:
			//never happens
			Debug.LogError ("Unknown login error: " + loginError);
			break;
		}
	}

	/// <summary>
	/// Checks the username before the password, so a bad username hides any problem with the
	/// password.
	/// </summary>
	private LoginError ValidateInput(string username, string password) {
		if (!CSAccountUtil.ValidateUsername (username)) {
			return LoginError.InvalidUsername;
		}

		if (!CSAccountUtil.ValidatePassword (password)) {
			return LoginError.InvalidPassword;
		}

		return LoginError.NoError;
	}

	private IEnumerator HandleLogin(string username, string password) {
		FindObjectOfType<CSGameStateController> ().ShowWaiting ("Logging In...");

		Task task = ParseUser.LogInAsync(username, password);
		while (!task.IsCompleted) {
			yield return null;
		}

		FindObjectOfType<CSGameStateController> ().HideWaiting ();

		if (task.IsFaulted || task.IsCanceled) {
			Debug.Log ("Login failed.");
			ShowError (Localization.Get("AC_LoginFailed"));
		} else {
			// Login alone does not close the popup; it closes only after the user data and child
			// profile fetches each end in success or error.
			LoginController.Instance.FetchFullUserData(OnGetUserDataSuccess, OnGetUserDataError);
		}
	}

	private void OnGetUserDataSuccess() {
		// Clears any error left over from an earlier failed attempt.
		mLoginErrorLabel.gameObject.SetActive (false);

		LoginController.Instance.FetchChildProfiles (OnGetChildProfilesSuccess, OnGetChildProfilesError);
	}

	private void OnGetChildProfilesSuccess () {
		// When the last used child is found it is selected, and the choose child request below
		// is skipped.
		foreach (var childProfile in LoginController.GetChildProfiles()) {
			if (LoginController.LastChildId == childProfile.ObjectId) {
				Debug.Log ("Found last logged in child: " + childProfile.ObjectId);
				LoginController.SetChildProfile (childProfile);
				Destroy (gameObject);
				return;
			}
		}

		Messenger.Broadcast ("RequestChooseChild");
		Destroy (gameObject);
	}

	private void OnGetChildProfilesError () {
		// Loads profiles cached in PlayerPrefs instead, so the user can still choose a child
		// without the server.
		LoginController.GetChildProfilesFromPlayerPrefs ();
		Messenger.Broadcast ("RequestChooseChild");
		Destroy (gameObject);
	}

	private void OnGetUserDataError () {
		//when offline, fall back to the subscription data saved in PlayerPrefs at the last login

		CSParseUser parseUser = CSParseUser.CurrentUser;
		// The key is per user, formed by appending the user's uid to the shared prefix.
		string subscriptionString = PlayerPrefsStatics.SUBSCRIPTION_DATA + parseUser.uid;
		string subscriptionJSON = PlayerPrefs.GetString(subscriptionString);
		SubscriptionData subscriptionData = Newtonsoft.Json.JsonConvert.DeserializeObject<SubscriptionData>(subscriptionJSON);
		parseUser.subscriptionData = subscriptionData;

		// Continues the same chain as the success path, so a failed user fetch never stops the
		// profile step.
		LoginController.Instance.FetchChildProfiles (OnGetChildProfilesSuccess, OnGetChildProfilesError);
	}

	private void ShowError(string message) {
		mLoginErrorLabel.gameObject.SetActive(true);
		mLoginErrorLabel.text = message;
	}
}
