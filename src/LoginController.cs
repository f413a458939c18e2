/*
 * Persistent singleton that drives account flows against Parse. It listens for Messenger request
 * events and opens the matching login, register, reset-password, choose-child or create-child
 * popup under the UI Root object. It also runs coroutines that sign up, log in, upgrade a device
 * account to a username account, fetch role and subscription data, and fetch child profiles. Child
 * profiles are cached in a static dictionary keyed by slot, filled either from a Parse query or
 * from JSON stored in PlayerPrefs. Each coroutine polls its Task once per frame and reports the
 * outcome only through the success or failure callback it was given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;
using Parse;

public class LoginController : MonoBehaviour {

	/// <summary>
	/// Popup prefabs that the Start* handlers instantiate as children of the UI Root object.
	/// </summary>
	public GameObject LoginPrefab;
	public GameObject RegisterPrefab;
	public GameObject ResetPasswordPrefab;
	public GameObject ChooseChildPrefab;
	public GameObject CreateChildPrefab;

	/// <summary>
	/// Messenger event names; Start registers one handler per name, and only RequestCreateChild
	/// carries an argument (the slot).
	/// </summary>
	public const string RequestLogin = "RequestLogin";
	public const string RequestRegister = "RequestRegister";
	public const string RequestUpgrade = "RequestUpgrade";	
	public const string RequestResetPassword = "RequestResetPassword";
	public const string RequestChooseChild = "RequestChooseChild";
	public const string RequestCreateChild = "RequestCreateChild";

	/// <summary>
	/// Caps how many child profiles the Parse query returns; slot numbers passed to the slot
	/// methods are not checked against it.
	/// </summary>
	public const int NUM_CHILDREN = 3;

	/// <summary>
	/// PlayerPrefs key under which LastChildId stores the ObjectId of the most recently selected
	/// profile.
	/// </summary>
	private const string LastChildIdKey = "last_logged_in_child_id";

	private enum LoginState
	{
		Login,
		Register,
		ForgotPassword,
		ChooseChild,
		CreateChild
	}

	/// <summary>
	/// Set by the first instance to run Awake; any later copy destroys itself before it can replace
	/// it.
	/// </summary>
	private static LoginController instance = null;
	public static LoginController Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Static, so the cache outlives scenes and is reachable from the static methods; each slot
	/// holds at most one profile and a later write to the same slot replaces the earlier one.
	/// </summary>
	private static Dictionary<int, ChildProfile> mChildProfiles = new Dictionary<int, ChildProfile>();

	/// <summary>
	/// Looked up by name on every access, so a UI Root in a newly loaded scene is found; null if no
	/// active object has that name.
	/// </summary>
	private GameObject uiRoot
	{
		get
		{
			return GameObject.Find("UI Root");
		}
	}

	void Awake()
	{
		Debug.Log("LoginController Awake");
		// A second LoginController, for example from reloading a scene that contains one, destroys
		// its own GameObject at once so that only the first keeps listening.
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		Messenger.AddListener(RequestLogin, StartLogin);
		Messenger.AddListener(RequestRegister, StartRegister);
		Messenger.AddListener(RequestUpgrade, StartUpgrade);
		Messenger.AddListener(RequestResetPassword, StartResetPassword);
		Messenger.AddListener(RequestChooseChild, StartChooseChild);
		Messenger.AddListener<int>(RequestCreateChild, StartCreateChild);

		Messenger.MarkAsPermanent(RequestLogin);
		Messenger.MarkAsPermanent(RequestRegister);
		Messenger.MarkAsPermanent(RequestUpgrade);
		Messenger.MarkAsPermanent(RequestResetPassword);
		Messenger.MarkAsPermanent(RequestChooseChild);
		Messenger.MarkAsPermanent(RequestCreateChild);
	}

	/// <summary>
	/// Replaces the whole cache. With duplicate slots the error is logged and the last profile
	/// wins: two profiles in slot 1 leave one entry, the second.
	/// </summary>
	public static void SetChildProfiles(IEnumerable<ChildProfile> profiles)
	{
		mChildProfiles.Clear();

		foreach(ChildProfile profile in profiles)
		{
			if(mChildProfiles.ContainsKey(profile.slot))
			{
				Debug.LogError("Duplicate profile in slot: " + profile.slot);
			}

			mChildProfiles[profile.slot] = profile;
		}
	}

	/// <summary>
	/// Dictionary.Values is a live view, so later changes to the cache show through this result.
	/// </summary>
	public static IEnumerable<ChildProfile> GetChildProfiles()
	{
		return mChildProfiles.Values;
	}

	/// <summary>
	/// Returns null for an empty slot instead of throwing.
	/// </summary>
	public static ChildProfile GetProfileInSlot(int slot)
	{
		ChildProfile profile = null;
		mChildProfiles.TryGetValue(slot, out profile);
		return profile;
	}

	/// <summary>
	/// Records the id in PlayerPrefs first, then sets CurrentChild before the inventory model is
	/// loaded and synced, and finally clears the last loaded mission.
	/// </summary>
	public static void SetChildProfile(ChildProfile profile)
	{
		LastChildId = profile.ObjectId;
		
		ChildProfile.CurrentChild = profile;
		CSFacade.inventoryManagerController.LoadInventoryModel();
		CSFacade.inventoryManagerController.Sync();

		CSMissionController.lastLoadedMission = CSMissionId.None;
	}

	/// <summary>
	/// The slot must hold a profile, since the dictionary indexer throws KeyNotFoundException
	/// otherwise; the delete is not awaited and the entry leaves the cache whatever the server
	/// result.
	/// </summary>
	public static void DeleteProfileInSlot(int slot)
	{
		ChildProfile profile = mChildProfiles[slot];
		profile.DeleteAsync();

		mChildProfiles.Remove(slot);
	}

	/// <summary>
	/// Overwrites an occupied slot after logging an error.
	/// </summary>
	public static void AddProfileInSlot(int slot, ChildProfile profile)
	{
		if(mChildProfiles.ContainsKey(slot))
		{
			Debug.LogError("Already has ChildProfile in slot: " + slot);
		}

		mChildProfiles[slot] = profile;
	}	

	/// <summary>
	/// Empty string when no child has been selected on this device.
	/// </summary>
	public static string LastChildId
	{
		get
		{
			return PlayerPrefs.GetString(LastChildIdKey, string.Empty);			
		}
		set
		{
			PlayerPrefs.SetString(LastChildIdKey, value);
		}
	}

	/// <summary>
	/// Removes the same six listeners that Start adds.
	/// </summary>
	void OnDestroy()
	{
		Messenger.RemoveListener(RequestLogin, StartLogin);
		Messenger.RemoveListener(RequestRegister, StartRegister);
		Messenger.RemoveListener(RequestUpgrade, StartUpgrade);
		Messenger.RemoveListener(RequestResetPassword, StartResetPassword);
		Messenger.RemoveListener(RequestChooseChild, StartChooseChild);
		Messenger.RemoveListener<int>(RequestCreateChild, StartCreateChild);
	}

	/// <summary>
	/// The Parse logout runs only when a user is logged in. The stored username and password keys
	/// are deleted, while LastChildId and the stored GUID are kept.
	/// </summary>
	public static void Logout()
	{
		mChildProfiles.Clear();

		if(CSParseUser.CurrentUser != null)
		{
			ParseUser.LogOut();
		}
		
		PlayerPrefs.DeleteKey(PlayerPrefsStatics.PARSE_USERNAME);
		PlayerPrefs.DeleteKey(PlayerPrefsStatics.PARSE_PASSWORD);
	}

	/// <summary>
	/// Rebuilds the cache from JSON cached in PlayerPrefs. It keeps only entries whose
	/// parentObjectId equals the current user's uid, or the "uid" PlayerPrefs string when no user
	/// is logged in. For example, three cached entries with two matching give a list of two, which
	/// also replaces the static cache.
	/// </summary>
	public static List<ChildProfile> GetChildProfilesFromPlayerPrefs()
	{
		List<ChildProfile> profileList = new List<ChildProfile>();
		var profileString = PlayerPrefs.GetString(CSInventoryManagerController.childProfileKey);
		Debug.Log(profileString);
		// GetString yields an empty string for a missing key, so nothing is deserialized and the
		// cache is cleared to empty.
		if(profileString != string.Empty)
		{
			List<ChildProfilePlayerPrefsVO> profiles = JsonConvert.DeserializeObject<List<ChildProfilePlayerPrefsVO>>(profileString);
			foreach(ChildProfilePlayerPrefsVO child in profiles)
			{
				bool shouldAdd = false;
				if(CSParseUser.CurrentUser != null)
				{
					shouldAdd = child.parentObjectId == CSParseUser.CurrentUser.uid;
				}
				else
				{
					shouldAdd = child.parentObjectId == PlayerPrefs.GetString("uid");
				}

				if(shouldAdd)
				{
					ChildProfile profile = child.ToChildProfile();
					profileList.Add(profile);
				}
			}
		}
		SetChildProfiles(profileList);
		FindObjectOfType<CSGameStateController>().HideWaiting();
		return profileList;
	}

	/*
	 * Gets the parent CSParseUser's ChildProfiles that exist on Parse.
	 */
	public void FetchChildProfiles(Callback successCallback, Callback failureCallback)
	{
		StartCoroutine(HandleFetchChildProfiles(successCallback, failureCallback));
	}

	/// <summary>
	/// Shows the waiting indicator, queries this parent's children, then fills the cache before
	/// hiding the indicator and calling back.
	/// </summary>
	private static IEnumerator HandleFetchChildProfiles(Callback successCallback, Callback failureCallback)
	{
        FindObjectOfType<CSGameStateController>().ShowWaiting("Loading Profiles...");

		// Matches the parent pointer against the current user and returns at most NUM_CHILDREN
		// rows.
		var childQuery = new ParseQuery<ChildProfile>()
			.WhereEqualTo("parent", CSParseUser.CurrentUser)
			.Limit(NUM_CHILDREN);

		var childTask = childQuery.FindAsync();
		// Yielding each frame keeps the work on Unity's main thread, where the callbacks and Unity
		// calls that follow must run.
		while(!childTask.IsCompleted)
		{
			yield return null;
		}

		if(childTask.IsCanceled)
		{
			Debug.Log("task cancelled");
			failureCallback();
		}
		else if(childTask.IsFaulted)
		{
			Debug.Log("task faulted");

			// Only the first inner exception is logged, and the cast assumes it is a
			// ParseException.
			foreach (var e in childTask.Exception.InnerExceptions) 
			{
				ParseException error = (ParseException)e;
				Debug.Log(error.Message);
				Debug.Log(error.Code);
				break;
			}
			failureCallback();
		}
		else 
		{
			SetChildProfiles(childTask.Result);

            FindObjectOfType<CSGameStateController>().HideWaiting();

			successCallback();
		}
	}

	// Login Handling

	public void StartLogin()
	{
		NGUITools.AddChild(uiRoot, LoginPrefab);
	}

	// registration

	public void StartRegister()
	{
		NGUITools.AddChild(uiRoot, RegisterPrefab);
	}

	public void StartUpgrade()
	{
		// Reuses the register popup and flags it as an upgrade right after it is instantiated.
		GameObject registerPopup = NGUITools.AddChild(uiRoot, RegisterPrefab);
		CSRegisterPopup popup = registerPopup.GetComponent<CSRegisterPopup>();
		popup.isUpgrade = true;
	}

	public void StartResetPassword()
	{
		NGUITools.AddChild(uiRoot, ResetPasswordPrefab);
	}

	public void StartChooseChild()
	{
		NGUITools.AddChild(uiRoot, ChooseChildPrefab);
	}

	public void StartCreateChild(int slot)
	{
		GameObject createChildGo = NGUITools.AddChild(uiRoot, CreateChildPrefab);
		CSCreateChildPopup popup = createChildGo.GetComponent<CSCreateChildPopup>();
		// Hands the slot carried by the RequestCreateChild event to the popup.
		popup.Slot = slot;
	}

	/*
	 * Registration.
	 */
	public void RegisterUsernameAccount(string username, string password, string email, string uniqueId, Callback successCallback, Callback failureCallback)
	{
		// Username-account path: isDevice is false and the email is stored.
		StartCoroutine(HandleRegister(false, username, password, email, uniqueId, successCallback, failureCallback));
	}

	/// <summary>
	/// Generates username, password and GUID together only when no username is stored, so later
	/// calls reuse the same device credentials; after Logout deletes the username, all three are
	/// regenerated.
	/// </summary>
	private void SetParseUserPlayerPrefs()
	{
		if(!PlayerPrefs.HasKey(PlayerPrefsStatics.PARSE_USERNAME))
		{
			PlayerPrefs.SetString(PlayerPrefsStatics.PARSE_USERNAME, System.Guid.NewGuid().ToString());
			PlayerPrefs.SetString(PlayerPrefsStatics.PARSE_PASSWORD, System.Guid.NewGuid().ToString());
			PlayerPrefs.SetString(PlayerPrefsStatics.PARSE_GUID, System.Guid.NewGuid().ToString());
		}
	}

	/// <summary>
	/// Ensures device credentials exist without any network call.
	/// </summary>
	public void RegisterDeviceAccount()
	{
		Debug.Log("RegisterDeviceAccount()");

		SetParseUserPlayerPrefs();
	}

	public void RegisterDeviceAccount(Callback successCallback, Callback failureCallback)
	{
		Debug.Log("RegisterDeviceAccount()");

		SetParseUserPlayerPrefs();
		string username = PlayerPrefs.GetString(PlayerPrefsStatics.PARSE_USERNAME);
		string password = PlayerPrefs.GetString(PlayerPrefsStatics.PARSE_PASSWORD);
		string guid = PlayerPrefs.GetString(PlayerPrefsStatics.PARSE_GUID);
		string email = null;

		StartCoroutine(HandleRegister(true, username, password, email, guid, successCallback, failureCallback));
	}

	/// <summary>
	/// Signs up, then logs in separately with the same credentials; failure at either step calls
	/// failureCallback. The two user branches differ only in whether Email is set.
	/// </summary>
	private IEnumerator HandleRegister(bool isDevice, string username, string password, string email, string uniqueId, 
		Callback successCallback, Callback failureCallback)
	{
		Debug.Log("HandleRegister()");
		Debug.Log("username: " + username);
		Debug.Log("email: " + email);
		Debug.Log("uniqueId: " + uniqueId);

		FindObjectOfType<CSGameStateController>().ShowWaiting("Registering...");

		CSParseUser user;
		if(isDevice)
		{
			user = new CSParseUser()
			{
				Username = username,
				Password = password,
				isDevice = true,
				uid = uniqueId
			};
		}
		else
		{	
			user = new CSParseUser() 
			{
				Username = username,
				Password = password,
				Email = email,
				isDevice = false,
				uid = uniqueId
			};
		}
		
		var task = user.SignUpAsync();
		while(!task.IsCompleted)
		{
			yield return null;
		}

		FindObjectOfType<CSGameStateController>().HideWaiting();
		if(task.IsFaulted || task.IsCanceled)
		{
			Debug.Log("Register failed.");
			// Only ParseException is expected here; any other exception type throws on the cast. A
			// cancelled task has no exception.
			if(task.IsFaulted)
				foreach (var e in task.Exception.InnerExceptions) {
					ParseException error = (ParseException)e;
					Debug.Log("Error message " + error.Message);
					Debug.Log("Error code: " + error.Code);
				}

			failureCallback();
		}
		else
		{
			Debug.Log("Register successful.");

			Debug.Log("Logging in...");
			FindObjectOfType<CSGameStateController>().ShowWaiting("Logging In...");
			// Runs only after a successful sign-up; only the log-in outcome decides which callback
			// is called.
			var loginTask = ParseUser.LogInAsync(username, password);
			while(!loginTask.IsCompleted)
			{
				yield return null;
			}

			FindObjectOfType<CSGameStateController>().HideWaiting();
			if(loginTask.IsFaulted || loginTask.IsCanceled)
			{
				Debug.Log("Login failed.");
				failureCallback();
			}
			else
			{
				Debug.Log("Log in success.");
				Debug.Log("ParseUser currentUser? " + ParseUser.CurrentUser);
				successCallback();
			}
		}
	}

	public void FetchFullUserData(Callback successCallback, Callback failureCallback)
	{
		StartCoroutine(HandleFetchFullUserData(successCallback, failureCallback));
		
	}

	/// <summary>
	/// Needs a logged-in user, because CurrentUser.ObjectId is read before the query. Including
	/// role and subscriptionData returns those pointers populated, and they are copied onto the
	/// current user object.
	/// </summary>
	public static IEnumerator HandleFetchFullUserData(Callback successCallback, Callback failureCallback)
	{
		var query = new ParseQuery<CSParseUser>()
			.Include("role")
			.Include("subscriptionData");

		var queryResult = query.GetAsync(CSParseUser.CurrentUser.ObjectId);
		while(!queryResult.IsCompleted)
		{
			yield return null;
		}

		if(queryResult.IsCanceled || queryResult.IsFaulted)
		{
			Debug.Log("error fetching user data.");
			failureCallback();
		}
		else
		{
			var resultObj = queryResult.Result;
			Debug.Log("sub data: " + resultObj.subscriptionData);
			var thisUser = CSParseUser.CurrentUser;
			thisUser.subscriptionData = resultObj.subscriptionData;
			thisUser.role = resultObj.role;

			string serializedSubscriptionData = JsonConvert.SerializeObject(thisUser.subscriptionData);
			// One key per uid, so different accounts on the same device keep separate subscription
			// entries.
			string keyStr = PlayerPrefsStatics.SUBSCRIPTION_DATA + thisUser.uid;
			PlayerPrefs.SetString(keyStr, serializedSubscriptionData);

			successCallback();
		}
	}

	public void UpgradeToUsernameAccount(string username, string password, string email,
		Callback successCallback, Callback failureCallback)
	{
		StartCoroutine(HandleUpgrade(username, password, email, successCallback, failureCallback));
	}

	/// <summary>
	/// Changes the current user's fields in place, sets isDevice to false and saves the user.
	/// </summary>
	private IEnumerator HandleUpgrade(string username, string password, string email,
		Callback successCallback, Callback failureCallback)
	{
		FindObjectOfType<CSGameStateController>().ShowWaiting("Upgrading...");

		CSParseUser.CurrentUser.Username = username;
		CSParseUser.CurrentUser.Password = password;
		CSParseUser.CurrentUser.Email = email;
		CSParseUser.CurrentUser.isDevice = false;

		var task = CSParseUser.CurrentUser.SaveAsync();
		while(!task.IsCompleted)
		{
			yield return null;
		}

		FindObjectOfType<CSGameStateController>().HideWaiting();
		if(task.IsFaulted || task.IsCanceled)
		{
			Debug.Log("Upgrade failed.");
			if(task.IsFaulted)
				foreach (var e in task.Exception.InnerExceptions) {
					ParseException error = (ParseException)e;
					Debug.Log("Error message " + error.Message);
					Debug.Log("Error code: " + error.Code);
				}

			failureCallback();
		}
		else
		{
			Debug.Log("Upgrade successful.");
			successCallback();
		}
	}
}
