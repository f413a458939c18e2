/*
 * Handles scene changes, the waiting popup, a simple FPS average and session events for the app,
 * and offers chapter unlock, unlock-all and reset actions. Every scene change goes through
 * LoadLevel, which fades out, waits briefly and then opens the loading scene with the real target
 * stored in LevelLoader.NextLevelName. Mission loads can first pass through the comic scene, which
 * gets the mission and texture name through static fields. Static flags stop the one-time startup
 * work from repeating when Start runs again, and they carry the first-session tutorial skip.
 * Pausing and quitting save the inventory and report analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSGameStateController : MonoBehaviour
{
  /// <summary>
  /// Links each chapter's opening mission to the comic texture shown before it. LoadMission loads
  /// missions that are not in this map directly.
  /// </summary>
  private static Dictionary<CSMissionId, string> MissionComics = new Dictionary<CSMissionId, string>
  {
    { CSMissionId.Tutorial_1_1, "Level_1_Cartoon_Cutscene" },
    { CSMissionId.Chapter_2_1, "Level_2_Cartoon_Cutscene" },
    { CSMissionId.Chapter_3_1, "Level_3_Cartoon_Cutscene" },
    { CSMissionId.Chapter_4_0, "Level_4_Cartoon_Cutscene" },
    { CSMissionId.Chapter_5_1, "Level_5_Cartoon_Cutscene" }
  };
  
	/// <summary>
	/// Scene names passed to LoadLevel and then to the loading scene, or checked with
	/// CanStreamedLevelBeLoaded. They must match the scene names in the build.
	/// </summary>
	public static string GameTitle = "GameTitle";
	public static string LevelMainStreet = "MainStreet";
  public static string LevelConstructionZone = "ConstructionSite";
  public static string LevelNinjaCastle = "NinjaCastle";
  public static string LevelCentralPark = "CentralPark";
  public static string LevelSelection = "LevelSelection";
  public static string Comic = "Comic";
	public static string GenderAgeMenu = "GenderAgeMenu";
	public static string UnlockMenu = "UnlockMenu";
	public static string LoadingScene = "Loading";
	public static string MainMenu = "MainMenu";
	public static string StudioMenu = "StudioMenu";
	public static string FSPlatformer = "Platformer";
	public const string AppVersion = CSAnalytics.BUNDLE_VERSION;
	
  public GameObject WaitingPrefab;
  public GameObject PopupPrefab;
  
  /// <summary>
  /// Looked up on every access, so a CSLevelFade must be on the same GameObject for LoadLevel to
  /// work.
  /// </summary>
  public CSLevelFade levelFade { get { return gameObject.GetComponent<CSLevelFade>(); } }
  
	/// <summary>
	/// Static, so they keep their values when scenes reload. FirstTimeRun guards the
	/// once-per-launch setup and the resume event. ShouldSkipLevelSelection sends a first-session
	/// player straight into the tutorial one time.
	/// </summary>
	private static bool FirstTimeRun = true;
  private static bool ShouldSkipLevelSelection = false;
	void Start()
	{
    // Frame-rate setup, app-open and install reporting, and tween setup run only on the first
    // Start in the process.
    if (FirstTimeRun)
    {
	    Application.targetFrameRate = 60;
      CSAnalytics.AppOpen();
      CSFacebookUtil.RegisterInstall();
      FirstTimeRun = false;
      
      // Only the first session of an install changes the first level-selection request into the
      // tutorial (see LoadLevelSelection).
      if (CSAnalytics.SessionNumber == 1)
      {
        ShouldSkipLevelSelection = true;
      }
      
      DG.Tweening.DOTween.Init(false, true, DG.Tweening.LogBehaviour.Default);
    }
    
    // Every Start resets the FPS window, so GetFPS averages over the current scene only.
    ResetFPSCounter();
    CSAnalytics.LogScreen(Application.loadedLevelName);
	}
  
  private float mLevelStartTime;
  private int mFrameCount;
  
  /// <summary>
  /// Counts ShowWaiting calls that are still open. The popup is removed only after the matching
  /// HideWaiting calls bring this count to zero or below.
  /// </summary>
  private int mWaitingRefCount = 0;
  private GameObject mWaitingPopup;

  public static bool isOnline
  {
    get
    {
      // Online means the reachability verifier has confirmed a working connection. Any other
      // status, or having no verifier, counts as offline.
      if (InternetReachabilityVerifier.Instance != null)
      {
        return InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified;
      }
      // If there's no IRV instance, don't allow online actions
      return false;
    }
  }

  public void ShowWaiting(string message)
  {
    mWaitingRefCount++;
    // Only the first of several overlapping callers creates the popup, so later messages do not
    // change its label. Example: ShowWaiting("A") then ShowWaiting("B") shows A with a count of 2.
    // One HideWaiting leaves it up, and the second removes it.
    if (mWaitingPopup == null)
    {
      GameObject uiRoot = GameObject.Find("UI Root");
      mWaitingPopup = NGUITools.AddChild(uiRoot, WaitingPrefab);
      CSWaitingPopup panel = mWaitingPopup.GetComponent<CSWaitingPopup>();
      panel.SetLabel(message);
    }
  }

  public void HideWaiting()
  {
    mWaitingRefCount--;
    // The popup is also removed when extra HideWaiting calls have pushed the count below zero.
    if (mWaitingRefCount <= 0)
    {
      if (mWaitingPopup != null)
      {
        GameObject.Destroy(mWaitingPopup);
        mWaitingPopup = null;
      }
    }
  }

  public void ShowPopup(string title, string description, Callback confirmCallback = null)
  {
    // Each call adds a new popup under the UI root, with no check for duplicates. The optional
    // callback runs when the popup is accepted.
    GameObject uiRoot = GameObject.Find("UI Root");
    GameObject popup = NGUITools.AddChild(uiRoot, PopupPrefab);
    CSGenericPopup panel = popup.GetComponent<CSGenericPopup>();
    panel.Setup(title, description, confirmCallback);
  }

  /// <summary>
  /// Fades out, waits 0.2 seconds so the fade can be seen, then loads the loading scene and passes
  /// it the target scene name through LevelLoader.NextLevelName.
  /// </summary>
  IEnumerator LoadLevel(string levelName)
  {
    levelFade.enabled = true;
    levelFade.fadeOut();
    
    yield return new WaitForSeconds(0.2f);
    
    LevelLoader.NextLevelName = levelName;
    Application.LoadLevel(LoadingScene);
  }
  
  void OnApplicationQuit()
  {
    // The inventory is saved before the quit event is reported.
    CSFacade.inventoryController.SaveInventoryModel();
    CSAnalytics.AppClose();
  }
  
  void OnApplicationPause(bool paused)
  {
    if (paused)
    {
      // Going into the background saves the inventory before the pause event is sent.
      CSFacade.inventoryController.SaveInventoryModel();
      CSAnalytics.AppPause();
    }
    else if (!FirstTimeRun)
    {
      // Resume is not reported while FirstTimeRun is still true, that is, before the first Start
      // has run.
      CSAnalytics.AppResume();
    }
  }

  void ResetFPSCounter()
  {
    mLevelStartTime = Time.time;
    mFrameCount = 0;
  }

  public int GetFPS()
  {
    float secondsElapsed = Time.time - mLevelStartTime;
    // Average frames per second since the last ResetFPSCounter. Example: 300 frames over 5.0
    // seconds gives 60. Returns 0 when no time has passed, so it never divides by zero.
    return secondsElapsed <= 0 ? 0 : Mathf.RoundToInt(mFrameCount / secondsElapsed);
  }
	
	void Update()
	{
	  // Counted once per frame for GetFPS.
	  mFrameCount++;
    
	  // On Android the back button shows up as Escape and quits the app from any scene that has
	  // this controller.
	  if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
    {
      Application.Quit();
    }
  }
  
  public void LoadUnlockMenu()
  {
    StartCoroutine(LoadLevel(UnlockMenu));
  }
	
	public void LoadMainMenu()
	{
    // Goes to the title scene, not the MainMenu scene name.
    LoadTitle();
	}
	
  public void LoadStudioMenu()
  {
    StartCoroutine(LoadLevel(StudioMenu));
  }
  
  public void LoadFSPlatformer()
  {
    StartCoroutine(LoadLevel(FSPlatformer));
  }
	
  public void LoadTitle()
  {
    StartCoroutine(LoadLevel(GameTitle));
  }
  
	public void LoadSandboxLevel(string levelName)
	{
    // Sandbox play runs with no mission assigned.
    CSFacade.inventoryController.AssignMission(CSMissionId.None);
    StartCoroutine(LoadLevel(levelName));
    
    CSAnalytics.SandboxStarted(levelName);
	}
  
  public void LoadMission(CSMissionId missionId, bool showComic = true)
  {
    string levelName;
    // None reloads the current scene and leaves the assigned mission unchanged.
    if (missionId == CSMissionId.None)
    {
      levelName = Application.loadedLevelName;
    }
    else
    {
      CSMissionController.lastLoadedMission = missionId;
      CSFacade.inventoryController.AssignMission(missionId);
      levelName = CSMissionController.GetSceneName(missionId);
    }
    
    string comicName;
    // Only the missions in MissionComics go through the comic scene first, and MissionStarted is
    // not sent on that branch.
    if (showComic && MissionComics.TryGetValue(missionId, out comicName))
    {
      MissionOpeningComic.NextMissionId = missionId;
      MissionOpeningComic.ComicTextureName = comicName;
      StartCoroutine(LoadLevel(Comic));
    }
    else
    {
      StartCoroutine(LoadLevel(levelName));
      CSAnalytics.MissionStarted(levelName);
    }
  }
  
  public void LoadGenderAgeMenu()
  {
    StartCoroutine(LoadLevel(GenderAgeMenu));
  }
  
  public void LoadLevelSelection()
  {
    // Picks the level-selection atlas variants before the next scene loads.
    ResolutionSwitchController.SetAtlas("LevelSelectionAtlas", "LevelSelectionAtlasHD", "LevelSelectionAtlasSD");
    
    if(ChildProfile.CurrentChild != null)
    {
      ChildProfile child = ChildProfile.CurrentChild;
      // A profile with a known age (not -1) and a non-empty gender is passed to the gender/age
      // panel before ShouldShowPanel is checked.
      if(child.age != -1 && child.gender != string.Empty)
      {
        CSGenderAgePanel.SetAgeAndGender(child.age, child.gender);
      }
    }

    // Order of choice: first the gender/age menu, then the one-time tutorial skip, then the
    // level-selection scene.
    if (CSGenderAgePanel.ShouldShowPanel())
    {
      LoadGenderAgeMenu();
    }
    else if (ShouldSkipLevelSelection && 
                Application.CanStreamedLevelBeLoaded(CSMissionController.GetSceneName(CSMissionId.Tutorial_1_1)))

    {
      // The flag is cleared first so the skip happens once. The skip only happens if the tutorial
      // scene can already be streamed; if not, the flag stays set for a later call.
      ShouldSkipLevelSelection = false;
      LoadMission(CSMissionId.Tutorial_1_1);
    }
    else 
    {
      StartCoroutine(LoadLevel(LevelSelection));
    }
  }
  
  /// <summary>
  /// Marks every mission in Chapters[0] through Chapters[chapter-1] as completed with a value of 3
  /// and gives out its rewards. Example: UnlockChapter(2) covers Chapters[0] and Chapters[1].
  /// </summary>
  private void UnlockChapter(int chapter)
  {
    for (int i = 0; i < chapter; i++)
    {
      foreach (CSMissionId missionId in CSMissionController.Chapters[i])
      {
        CSFacade.inventoryController.SetMissionCompleted(missionId, 3);
        CSFacade.inventoryController.GiveRewards(missionId);
      }
    }
  }

  public void UnlockChapterAndSync(int chapter)
  {
    // Chapters starts at zero, so chapter 1 reads Chapters[0]. Its missions are marked completed
    // with 0, and nothing is saved here.
    List<CSMissionId> missionIds = CSMissionController.Chapters[chapter - 1];
    foreach (CSMissionId missionId in missionIds)
    {
      CSFacade.inventoryController.SetMissionCompleted(missionId, 0);
    }
  }

  /// <summary>
  /// Every CompleteChapterN method works the same way: send an analytics event, complete chapters 1
  /// to N, call CoinCollected(20*N) when fewer coins than that are held, unlock the next chapter's
  /// first mission, save, and show a confirmation.
  /// </summary>
  public void CompleteChapter1()
  {
    CSAnalytics.SendEvent("UnlockChapter1");
    
    UnlockChapter(1);
    // Example: with 5 coins collected, CoinCollected(20) is called; with 25, nothing is granted.
    if (CSFacade.inventoryController.CoinsCollected < 20)
    {
      CSFacade.inventoryController.CoinCollected(20);
    }
    CSFacade.inventoryController.UnlockMission(CSMissionId.Chapter_2_1);
    
    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Chapter 1 Unlocked", "Chapter 1 is now complete. Enjoy!");
  }
  
  public void CompleteChapter2()
  {
    CSAnalytics.SendEvent("UnlockChapter2");
    
    UnlockChapter(2);
    if (CSFacade.inventoryController.CoinsCollected < 40)
    {
      CSFacade.inventoryController.CoinCollected(40);
    }
    CSFacade.inventoryController.UnlockMission(CSMissionId.Chapter_3_1);
    
    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Chapter 2 Unlocked", "Chapter 2 is now complete. Have fun!");
  }
  
  public void CompleteChapter3()
  {
    CSAnalytics.SendEvent("UnlockChapter3");
    
    UnlockChapter(3);
    if (CSFacade.inventoryController.CoinsCollected < 60)
    {
      CSFacade.inventoryController.CoinCollected(60);
    }
    CSFacade.inventoryController.UnlockMission(CSMissionId.Chapter_4_0);
    
    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Chapter 3 Unlocked", "Chapter 3 is now complete. Woohoo!");
  }
  
  public void CompleteChapter4()
  {
    CSAnalytics.SendEvent("UnlockChapter4");
    
    UnlockChapter(4);
    if (CSFacade.inventoryController.CoinsCollected < 80)
    {
      CSFacade.inventoryController.CoinCollected(80);
    }
    CSFacade.inventoryController.UnlockMission(CSMissionId.Chapter_5_1);
    
    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Chapter 4 Unlocked", "Chapter 4 is now complete. Far out!");
  }
  
  public void CompleteChapter5()
  {
    CSAnalytics.SendEvent("UnlockChapter5");
    
    // Chapter 5 has no next mission to unlock, so only the completion, coins and save follow.
    UnlockChapter(5);
    if (CSFacade.inventoryController.CoinsCollected < 100)
    {
      CSFacade.inventoryController.CoinCollected(100);
    }

    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Chapter 5 Unlocked", "Chapter 5 is now complete. Tasty!");
  }
  
  public void UnlockAll()
  {
    CSAnalytics.SendEvent("UnlockAll");
    
    CSFacade.inventoryController.UnlockAll();
    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Unlocked!", "Everything is now unlocked. Foo-tastic!");
  }
  
  public void ResetProgress()
  {
    // Clears the gender/age data and the inventory model, broadcasts the star and coin updates so
    // listeners refresh, then saves the emptied model.
    CSAnalytics.SendEvent("ResetProgress");
    
    CSGenderAgePanel.ResetData();
    CSFacade.inventoryController.ResetModel();
    Messenger.Broadcast(CSFacade.StarUpdatedNotification);
    Messenger.Broadcast(CSFacade.CoinUpdatedNotification);
    CSFacade.inventoryController.SaveInventoryModel();
    
    ShowPopup("Reset Complete!", "All progress is cleared.");
  }
  
  public void ShowCheats()
  {
    // Shows or hides the developer cheat panel; does nothing when the panel reference is null.
    if (CSFacade.Global.devCheatPanel != null)
    {
      bool isActive = CSFacade.Global.devCheatPanel.gameObject.activeSelf;
      CSFacade.Global.devCheatPanel.gameObject.SetActive(!isActive);
    }
  }
}
