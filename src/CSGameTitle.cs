/*
 * Runs the title screen: it loads the HD or SD splash texture, plays the intro sound once per
 * launch, and moves to the main menu when a child profile is set. ParsePlayFlow picks a path based
 * on login state and connectivity: register a device account, fetch user data and then child
 * profiles, or fall back to child profiles stored locally in PlayerPrefs. The online paths show
 * the shared waiting popup, and each ends by hiding it once. They finish either with the last used
 * child selected or with a request to choose a child.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Parse;
using UnityEngine;

public class CSGameTitle : MonoBehaviour
{
  /// <summary>
  /// Static, so the intro plays once per process even when the title scene reloads.
  /// </summary>
  static bool IntroPlayed = false;
  
  public AudioClip IntroClip;
  public GameObject PlayButton;
  
  private CSGameStateController mGameStateController;
  void Awake()
  {
    mGameStateController = FindObjectOfType<CSGameStateController>();
  }

	void Start()
	{
    Transform background = transform.Find("Background");
    UITexture texture = background.GetComponent<UITexture>();
    string textureName = "Textures/TheFoosSplashScreen_" + (ResolutionSwitchController.isHD ? "HD" : "SD");
		Texture backgroundTex = Resources.Load(textureName) as Texture;
    texture.mainTexture = backgroundTex;
    
		PlayIntroSound();

	  // Setting a child profile anywhere calls AdvanceToMainMenu while this title object is
	  // listening.
	  Messenger.AddListener(CSAccountUtil.SetChildProfileEvent, AdvanceToMainMenu);

	  // Resets the main menu so it opens on its first tab.
	  FSMainMenu.LastTabOpened = 0;
	}

  void PlayIntroSound()
  {
    if (!IntroPlayed)
    {
      GetComponent<AudioSource>().PlayOneShot(IntroClip);
      IntroPlayed = true;
    }
  }
  
  void AdvanceToMainMenu()
  {
    mGameStateController.LoadMainMenu();
  }

  public void OpenLoginPopup()
  {
    Messenger.Broadcast("RequestLogin");
  }
  
  public void OpenRegisterPopup()
  {
    Messenger.Broadcast("RequestRegister");
  }

  void OfflineNewGuestFlow()
  {
    LoginController.Instance.RegisterDeviceAccount();
    // Local profiles are loaded only if their PlayerPrefs key exists; the chooser is requested
    // either way.
    if (PlayerPrefs.HasKey(CSInventoryManagerController.childProfileKey)) // if there are existing local child profiles
    {
      LoginController.GetChildProfilesFromPlayerPrefs();
    }
    Messenger.Broadcast("RequestChooseChild");
  }
  
  void OfflineChildProfileFlow()
  {
    LoginController.GetChildProfilesFromPlayerPrefs();
    Messenger.Broadcast("RequestChooseChild");
  }

  void ParsePlayFlow()
  {
    // With no current user, a device account is created when online, or the offline guest flow is
    // used.
    if (CSParseUser.CurrentUser == null)
    {
      if (CSGameStateController.isOnline)
      {
        mGameStateController.ShowWaiting("Creating device account...");
        LoginController.Instance.RegisterDeviceAccount(RegisterSuccess, RegisterFailure);
      }
      else
      {
        OfflineNewGuestFlow();
      }
    }
    else
    {
      // If the user is already logged in and the service is available, fetch child profiles.
      if (CSGameStateController.isOnline)
      {
        mGameStateController.ShowWaiting("Getting child profiles...");
        // On success a child-profile fetch follows the user data. On failure the cached
        // subscription data is used and the child fetch still runs.
        LoginController.Instance.FetchFullUserData(OnGetUserDataSuccess, OnGetUserDataError);
      }
      else
      {
        OfflineChildProfileFlow();
      }
    }
  }

  void OnGetUserDataSuccess()
  {
    LoginController.Instance.FetchChildProfiles(OnGetChildProfilesSuccess, OnGetChildProfilesError);
  }
  
  void OnGetChildProfilesSuccess()
  {
    // Selects the child used last time if the service still lists it; otherwise the chooser is
    // shown.
    IEnumerator<ChildProfile> childProfiles = LoginController.GetChildProfiles().GetEnumerator();
    while (childProfiles.MoveNext())
    {
      ChildProfile childProfile = childProfiles.Current;
      if (LoginController.LastChildId == childProfile.ObjectId)
      {
        LoginController.SetChildProfile(childProfile);
        // HideWaiting is called on both exits to match the ShowWaiting in ParsePlayFlow.
        mGameStateController.HideWaiting();
        return;
      }
    }
    mGameStateController.HideWaiting();
    Messenger.Broadcast("RequestChooseChild");
  }
  
  void OnGetUserDataError()
  {
    // Use the most recent user data we've gotten from the service
    CSParseUser user = CSParseUser.CurrentUser;
    
    // Subscription data is cached per user id under this key. The stored JSON is deserialized and
    // attached to the current user.
    string key = PlayerPrefsStatics.SUBSCRIPTION_DATA + user.uid;
    string value = PlayerPrefs.GetString(key);
    SubscriptionData subscriptionData = JsonConvert.DeserializeObject<SubscriptionData>(value);
    user.subscriptionData = subscriptionData;
    
    LoginController.Instance.FetchChildProfiles(OnGetChildProfilesSuccess, OnGetChildProfilesError);
  }
  
  void OnGetChildProfilesError()
  {
    mGameStateController.HideWaiting();
    OfflineChildProfileFlow();
  }
  
	public void PlayButtonCallback()
	{
    PlayButton.SetActive(false);
    mGameStateController.LoadLevelSelection();
	}

  void RegisterSuccess()
  {
    mGameStateController.HideWaiting();
    // Profiles stored locally are sent to the service in the background, while the chooser request
    // goes out right away.
    List<ChildProfile> localChildProfiles = LoginController.GetChildProfilesFromPlayerPrefs();
    if (CSGameStateController.isOnline && localChildProfiles.Count > 0)
    {
      StartCoroutine(SaveLocalChildProfilesToServer(localChildProfiles));
    }
    Messenger.Broadcast("RequestChooseChild");
  }

  /// <summary>
  /// Checks the task once per frame instead of blocking the main thread. A cancel or fault is only
  /// logged.
  /// </summary>
  IEnumerator SaveLocalChildProfilesToServer(List<ChildProfile> localChildProfiles)
  {
    Task parseTask = ChildProfile.SaveAllAsync<ChildProfile>(localChildProfiles);
    while (!parseTask.IsCompleted)
    {
      yield return null;
    }

    if (parseTask.IsCanceled || parseTask.IsFaulted)
    {
      Debug.Log("saving child profiles error.");
      yield break;
    }

    Debug.Log("success: saved child objects from player prefs to parse.");
  }

  void RegisterFailure()
  {
    // Falls back to the offline guest flow, which calls RegisterDeviceAccount again without
    // callbacks.
    mGameStateController.HideWaiting();
    OfflineNewGuestFlow();
    Debug.Log("register failure");
  }
}
