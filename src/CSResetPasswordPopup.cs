/*
 * Password reset popup. It checks the email format locally, then asks Parse to send a reset email,
 * checking the task every frame in a coroutine while a waiting overlay is shown. Failure shows an
 * inline error. Success opens a confirmation popup whose callback closes this one.
 */
using UnityEngine;
using System.Collections;
using System.Threading.Tasks;
using Parse;

public class CSResetPasswordPopup : CSPopupBase {
	Transform mPanel;
	UIInput mEmailInput;
	UILabel mErrorLabel;

	void Awake() {
		mPanel = transform.Find("Panel");
		mEmailInput = mPanel.Find("EmailInput").GetComponent<UIInput>();
		mErrorLabel = mPanel.Find("ErrorLabel").GetComponent<UILabel>();
		mErrorLabel.gameObject.SetActive(false);
	}

	public override void Start ()
	{
		base.Start ();
	}

	public void ResetPasswordCallback() {
		string email = mEmailInput.value;

		// Invalid input never reaches Parse; it only shows the email error.
		if (!CSAccountUtil.ValidateEmail (email)) {
			ShowError (Localization.Get("AC_EmailInvalid"));
		} else {
			Debug.Log ("Resetting password for: " + email);
			StartCoroutine (HandleReset (email));
		}
	}

	private IEnumerator HandleReset(string email) {
		FindObjectOfType<CSGameStateController> ().ShowWaiting ("Looking Up Email...");

		Task task = ParseUser.RequestPasswordResetAsync (email);
		while (!task.IsCompleted) {
			yield return null;
		}

		FindObjectOfType<CSGameStateController> ().HideWaiting ();

		// A cancelled task is treated the same as a faulted one, and the popup stays open for
		// another try.
		if (task.IsFaulted || task.IsCanceled) {
			Debug.Log ("Reset failed.");
			ShowError (Localization.Get("AC_ResetPasswordError"));
		} else {
			Debug.Log ("Reset success.");
			// This popup stays alive until the user dismisses the confirmation, whose callback
			// then destroys it.
			FindObjectOfType<CSGameStateController>().ShowPopup("Success!", "Check your email at " + email + " to reset your password.", () => {
				Destroy (gameObject);
			});
		}
	}

	private void ShowError(string message) {
		mErrorLabel.gameObject.SetActive(true);
		mErrorLabel.text = message;
	}
}
