/*
 * Tracks the current level and finishes the active mission when a qualifying notification arrives.
 * Start counts collectible objects and subscribes to coin, command and event notifications. Each
 * command or event is checked against the current mission's model from the static table. The first
 * match sets a completion flag and starts a coroutine. That coroutine stops the processor, records
 * stars, unlocks the next mission in mChain, grants rewards, saves the inventory and opens the
 * level-cleared UI, whose advance and restart callbacks lead to the next scene or a reload.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CSMissionController : MonoBehaviour {
  /// <summary>
  /// Each id in these chapter lists has an entry in mMissions. An id added here without a table
  /// entry would make GetSceneName throw KeyNotFoundException.
  /// </summary>
  public static List<CSMissionId> Chapter1MissionIds = new List<CSMissionId> { CSMissionId.Tutorial_1_1, CSMissionId.Tutorial_1_2, CSMissionId.Tutorial_1_3, CSMissionId.Tutorial_1_4, CSMissionId.Tutorial_1_5, CSMissionId.Tutorial_1_6, CSMissionId.Tutorial_1_7, CSMissionId.Tutorial_1_8 };
  public static List<CSMissionId> Chapter2MissionIds = new List<CSMissionId> { CSMissionId.Chapter_2_1, CSMissionId.Chapter_2_2, CSMissionId.Chapter_2_3, CSMissionId.Chapter_2_4, CSMissionId.Chapter_2_5, CSMissionId.Chapter_2_6, CSMissionId.Chapter_2_7, CSMissionId.Chapter_2_8 };
  public static List<CSMissionId> Chapter3MissionIds = new List<CSMissionId> { CSMissionId.Chapter_3_1, CSMissionId.Chapter_3_2, CSMissionId.Chapter_3_3, CSMissionId.Chapter_3_4, CSMissionId.Chapter_3_5, CSMissionId.Chapter_3_6, CSMissionId.Chapter_3_7, CSMissionId.Chapter_3_8 };
  public static List<CSMissionId> Chapter4MissionIds = new List<CSMissionId> { CSMissionId.Chapter_4_0, CSMissionId.Chapter_4_01, CSMissionId.Chapter_4_1, CSMissionId.Chapter_4_2, CSMissionId.Chapter_4_2_1, CSMissionId.Chapter_4_3, CSMissionId.Chapter_4_4, CSMissionId.Chapter_4_5, CSMissionId.Chapter_4_6, CSMissionId.Chapter_4_7, CSMissionId.Chapter_4_8 };
  public static List<CSMissionId> Chapter5MissionIds = new List<CSMissionId> { CSMissionId.Chapter_5_1, CSMissionId.Chapter_5_2, CSMissionId.Chapter_5_3, CSMissionId.Chapter_5_4, CSMissionId.Chapter_5_5, CSMissionId.Chapter_5_6, CSMissionId.Chapter_5_7, CSMissionId.Chapter_5_8, CSMissionId.Chapter_5_9, CSMissionId.Chapter_5_10 };

  /// <summary>
  /// Chapters holds the chapter lists in order, so index 0 is Chapter1MissionIds and index 4 is
  /// Chapter5MissionIds.
  /// </summary>
  public static List<List<CSMissionId>> Chapters = new List<List<CSMissionId>> { Chapter1MissionIds, Chapter2MissionIds, Chapter3MissionIds, Chapter4MissionIds, Chapter5MissionIds };

  /// <summary>
  /// Every entry is completed by an event with no scriptable-type restriction and no command.
  /// Chapters 1–4 use CollectStar and chapter 5 uses KitchenClearQueue. quantity is 1 for every
  /// entry. eventPar is the allowed number of Tap-with-code events checked in
  /// IsMissionCompletedUnderPar: most entries allow 1, Chapter_2_8 allows 2 and Chapter_5_1 allows
  /// 3. The code reads this table through the indexer, which throws for ids that have no entry.
  /// </summary>
  private static Dictionary<CSMissionId, CSMissionModel> mMissions = new Dictionary<CSMissionId, CSMissionModel> {
				{CSMissionId.Tutorial_1_1, new CSMissionModel(CSMissionId.Tutorial_1_1, "Level1.1", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_2, new CSMissionModel(CSMissionId.Tutorial_1_2, "Level1.2", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_3, new CSMissionModel(CSMissionId.Tutorial_1_3, "Level1.3", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_4, new CSMissionModel(CSMissionId.Tutorial_1_4, "Level1.4", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_5, new CSMissionModel(CSMissionId.Tutorial_1_5, "Level1.5", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_6, new CSMissionModel(CSMissionId.Tutorial_1_6, "Level1.6", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_7, new CSMissionModel(CSMissionId.Tutorial_1_7, "Level1.7", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Tutorial_1_8, new CSMissionModel(CSMissionId.Tutorial_1_8, "Level1.8", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},

				{CSMissionId.Chapter_2_1, new CSMissionModel(CSMissionId.Chapter_2_1, "Level2.1", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_2, new CSMissionModel(CSMissionId.Chapter_2_2, "Level2.2", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_3, new CSMissionModel(CSMissionId.Chapter_2_3, "Level2.3", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_4, new CSMissionModel(CSMissionId.Chapter_2_4, "Level2.4", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_5, new CSMissionModel(CSMissionId.Chapter_2_5, "Level2.5", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_6, new CSMissionModel(CSMissionId.Chapter_2_6, "Level2.6", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_7, new CSMissionModel(CSMissionId.Chapter_2_7, "Level2.7", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_2_8, new CSMissionModel(CSMissionId.Chapter_2_8, "Level2.8", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 2)},

				{CSMissionId.Chapter_3_1, new CSMissionModel(CSMissionId.Chapter_3_1, "Level3.1", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_2, new CSMissionModel(CSMissionId.Chapter_3_2, "Level3.2", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_3, new CSMissionModel(CSMissionId.Chapter_3_3, "Level3.3", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_4, new CSMissionModel(CSMissionId.Chapter_3_4, "Level3.4", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_5, new CSMissionModel(CSMissionId.Chapter_3_5, "Level3.5", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_6, new CSMissionModel(CSMissionId.Chapter_3_6, "Level3.6", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_7, new CSMissionModel(CSMissionId.Chapter_3_7, "Level3.7", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_3_8, new CSMissionModel(CSMissionId.Chapter_3_8, "Level3.8", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},

				{CSMissionId.Chapter_4_0, new CSMissionModel(CSMissionId.Chapter_4_0, "Level4.0", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_01, new CSMissionModel(CSMissionId.Chapter_4_01, "Level4.01", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_1, new CSMissionModel(CSMissionId.Chapter_4_1, "Level4.1", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_2, new CSMissionModel(CSMissionId.Chapter_4_2, "Level4.2", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_2_1, new CSMissionModel(CSMissionId.Chapter_4_2_1, "Level4.2.1", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_3, new CSMissionModel(CSMissionId.Chapter_4_3, "Level4.3", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_4, new CSMissionModel(CSMissionId.Chapter_4_4, "Level4.4", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_5, new CSMissionModel(CSMissionId.Chapter_4_5, "Level4.5", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_6, new CSMissionModel(CSMissionId.Chapter_4_6, "Level4.6", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_7, new CSMissionModel(CSMissionId.Chapter_4_7, "Level4.7", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_4_8, new CSMissionModel(CSMissionId.Chapter_4_8, "Level4.8", CSScriptableType.None, CSCommandType.None, CSEventType.CollectStar, CSParameterType.None, 1, 1)},

				{CSMissionId.Chapter_5_1, new CSMissionModel(CSMissionId.Chapter_5_1, "Level5.1", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 3)},
				{CSMissionId.Chapter_5_2, new CSMissionModel(CSMissionId.Chapter_5_2, "Level5.2", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_3, new CSMissionModel(CSMissionId.Chapter_5_3, "Level5.3", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_4, new CSMissionModel(CSMissionId.Chapter_5_4, "Level5.4", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_5, new CSMissionModel(CSMissionId.Chapter_5_5, "Level5.5", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_6, new CSMissionModel(CSMissionId.Chapter_5_6, "Level5.6", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_7, new CSMissionModel(CSMissionId.Chapter_5_7, "Level5.7", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_8, new CSMissionModel(CSMissionId.Chapter_5_8, "Level5.8", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_9, new CSMissionModel(CSMissionId.Chapter_5_9, "Level5.9", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)},
				{CSMissionId.Chapter_5_10, new CSMissionModel(CSMissionId.Chapter_5_10, "Level5.10", CSScriptableType.None, CSCommandType.None, CSEventType.KitchenClearQueue, CSParameterType.None, 1, 1)}
		};

  /// <summary>
  /// Only the listed missions have rewards, and GetRewardModel returns null for the others. A null
  /// list or dictionary means that part of the reward is absent, so consumers must null-check each
  /// member. Chapter_2_1 sets only loop and Chapter_5_6 sets only conditional. The order of the
  /// entries has no effect because lookups go by key.
  /// </summary>
  private static Dictionary<CSMissionId, CSMissionRewardModel> mRewards = new Dictionary<CSMissionId, CSMissionRewardModel> {
    {CSMissionId.Chapter_2_2, new CSMissionRewardModel(null, new List<CSCommandType>{CSCommandType.Jump} , null)},
    {CSMissionId.Chapter_2_4, new CSMissionRewardModel(null, null , new Dictionary<CSFooType, int> { { CSFooType.Construction, 1 } })},
    {CSMissionId.Chapter_2_1, new CSMissionRewardModel(null, null, null, true)},
    {CSMissionId.Chapter_2_6, new CSMissionRewardModel(null, new List<CSCommandType>{ CSCommandType.Bomb }, null)},
    {CSMissionId.Chapter_2_8, new CSMissionRewardModel(null, new List<CSCommandType>{ CSCommandType.Throw }, null)},
    {CSMissionId.Chapter_3_6, new CSMissionRewardModel(null, new List<CSCommandType>{ CSCommandType.Unlock }, null)},
    {CSMissionId.Chapter_3_7, new CSMissionRewardModel(new List<CSEventType>{ CSEventType.BumpObject }, new List<CSCommandType>{ CSCommandType.Bomb }, null)},
    {CSMissionId.Chapter_4_2, new CSMissionRewardModel(null, new List<CSCommandType>{ CSCommandType.Push }, null)},
    {CSMissionId.Chapter_5_5, new CSMissionRewardModel(new List<CSEventType>{ CSEventType.ShoutEvent }, null, null)},
    {CSMissionId.Chapter_5_6, new CSMissionRewardModel(null, null, null, false, true)},
  };

  /// <summary>
  /// Maps a completed mission to the one it unlocks. Chapter_5_10 has no entry, so finishing it
  /// unlocks nothing and nextMissionId stays at its default.
  /// </summary>
  private static Dictionary<CSMissionId, CSMissionId> mChain = new Dictionary<CSMissionId, CSMissionId> {
			{CSMissionId.Tutorial_1_1, CSMissionId.Tutorial_1_2},
			{CSMissionId.Tutorial_1_2, CSMissionId.Tutorial_1_3},
			{CSMissionId.Tutorial_1_3, CSMissionId.Tutorial_1_4},
			{CSMissionId.Tutorial_1_4, CSMissionId.Tutorial_1_5},
			{CSMissionId.Tutorial_1_5, CSMissionId.Tutorial_1_6},
			{CSMissionId.Tutorial_1_6, CSMissionId.Tutorial_1_7},
			{CSMissionId.Tutorial_1_7, CSMissionId.Tutorial_1_8},
			{CSMissionId.Tutorial_1_8, CSMissionId.Chapter_2_1},
			{CSMissionId.Chapter_2_1, CSMissionId.Chapter_2_2},
			{CSMissionId.Chapter_2_2, CSMissionId.Chapter_2_3},
			{CSMissionId.Chapter_2_3, CSMissionId.Chapter_2_4},
			{CSMissionId.Chapter_2_4, CSMissionId.Chapter_2_5},
			{CSMissionId.Chapter_2_5, CSMissionId.Chapter_2_6},
			{CSMissionId.Chapter_2_6, CSMissionId.Chapter_2_7},
			{CSMissionId.Chapter_2_7, CSMissionId.Chapter_2_8},
			{CSMissionId.Chapter_2_8, CSMissionId.Chapter_3_1},
			{CSMissionId.Chapter_3_1, CSMissionId.Chapter_3_2},
			{CSMissionId.Chapter_3_2, CSMissionId.Chapter_3_3},
			{CSMissionId.Chapter_3_3, CSMissionId.Chapter_3_4},
			{CSMissionId.Chapter_3_4, CSMissionId.Chapter_3_5},
			{CSMissionId.Chapter_3_5, CSMissionId.Chapter_3_6},
			{CSMissionId.Chapter_3_6, CSMissionId.Chapter_3_7},
			{CSMissionId.Chapter_3_7, CSMissionId.Chapter_3_8},
			{CSMissionId.Chapter_3_8, CSMissionId.Chapter_4_0},
			{CSMissionId.Chapter_4_0, CSMissionId.Chapter_4_01},
			{CSMissionId.Chapter_4_01, CSMissionId.Chapter_4_1},
			{CSMissionId.Chapter_4_1, CSMissionId.Chapter_4_2},
			{CSMissionId.Chapter_4_2, CSMissionId.Chapter_4_2_1},
			{CSMissionId.Chapter_4_2_1, CSMissionId.Chapter_4_3},
			{CSMissionId.Chapter_4_3, CSMissionId.Chapter_4_4},
			{CSMissionId.Chapter_4_4, CSMissionId.Chapter_4_5},
			{CSMissionId.Chapter_4_5, CSMissionId.Chapter_4_6},
			{CSMissionId.Chapter_4_6, CSMissionId.Chapter_4_7},
			{CSMissionId.Chapter_4_7, CSMissionId.Chapter_4_8},
			{CSMissionId.Chapter_4_8, CSMissionId.Chapter_5_1},

			{CSMissionId.Chapter_5_1, CSMissionId.Chapter_5_2},
			{CSMissionId.Chapter_5_2, CSMissionId.Chapter_5_3},
			{CSMissionId.Chapter_5_3, CSMissionId.Chapter_5_4},
			{CSMissionId.Chapter_5_4, CSMissionId.Chapter_5_5},
			{CSMissionId.Chapter_5_5, CSMissionId.Chapter_5_6},
			{CSMissionId.Chapter_5_6, CSMissionId.Chapter_5_7},
			{CSMissionId.Chapter_5_7, CSMissionId.Chapter_5_8},
			{CSMissionId.Chapter_5_8, CSMissionId.Chapter_5_9},
			{CSMissionId.Chapter_5_9, CSMissionId.Chapter_5_10}
		};

  /// <summary>
  /// Resolved by object name in Awake and used only by LoadNextLevel. If no object named
  /// GameStateController exists, Find returns null and the GetComponent call throws.
  /// </summary>
  private CSGameStateController mGameStateController;

  private void Awake() {
    mGameStateController = GameObject.Find("GameStateController").GetComponent<CSGameStateController>();
  }

  /// <summary>
  /// Uses the indexer, so it throws KeyNotFoundException for None or any id missing from mMissions.
  /// </summary>
  public static string GetSceneName(CSMissionId missionId) {
    return mMissions[missionId].sceneName;
  }

  /// <summary>
  /// Static, so it keeps its value across scene loads. AdvanceCallback sets it to the mission being
  /// advanced to.
  /// </summary>
  public static CSMissionId lastLoadedMission;

  /// <summary>
  /// Set by CompleteMission and never cleared in this class, so each controller instance completes
  /// a mission at most once.
  /// </summary>
  bool mCurrentLevelCompleted = false;
  int mCommandCount;
  /// <summary>
  /// Counts only Tap events that carry code; IsMissionCompletedUnderPar compares it with the
  /// mission's eventPar.
  /// </summary>
  int mEventCount;

  /// <summary>
  /// Incremented once per coin notification; compared against mBreadcrumbsAvailable by
  /// AllBreadcrumbsCollected.
  /// </summary>
  int mBreadcrumbsCollected;
  int mBreadcrumbsAvailable;

  /// <summary>
  /// Lets other code replace the count that Start computed, for example when collectibles appear
  /// after Start has run.
  /// </summary>
  public int breadcrumbsAvailable {
    get {
      return mBreadcrumbsAvailable;
    }
    set {
      mBreadcrumbsAvailable = value;
    }
  }

  /// <summary>
  /// Resets both counters, then counts collectibles present in the scene. For example, 3
  /// CSBreadcrumb and 1 CSTreasureChest give 4 available. The two CheckMissionProgress overloads
  /// are told apart by the generic signature of each listener.
  /// </summary>
  public void Start() {
    mBreadcrumbsCollected = 0;
    mBreadcrumbsAvailable = 0;

    // FindObjectsOfType returns only active objects, so inactive collectibles, and ones created
    // after Start, are not counted.
    mBreadcrumbsAvailable += GameObject.FindObjectsOfType<CSBreadcrumb>().Length;
    mBreadcrumbsAvailable += GameObject.FindObjectsOfType<CSTreasureChest>().Length;

    Messenger.AddListener(CSFacade.CoinCollectedNotification, CoinCollected);
    Messenger.AddListener<CSScriptableType, CSCommandType>(CSFacade.CommandExecutedNotification, CheckMissionProgress);
    Messenger.AddListener<CSScriptableType, CSEventType, bool>(CSFacade.EventExecutedNotification, CheckMissionProgress);
  }

  public void CoinCollected() {
    mBreadcrumbsCollected++;
  }

  /// <summary>
  /// False when no mission is assigned. Otherwise the mission is under par while the Tap-with-code
  /// count is at most eventPar. For Chapter_2_8 (eventPar 2), 2 taps give true and 3 give false.
  /// </summary>
  public bool IsMissionCompletedUnderPar() {
    if (CSFacade.inventoryController.CurrentMissionId == CSMissionId.None) return false;

    var missionModel = mMissions[CSFacade.inventoryController.CurrentMissionId];
    return mEventCount <= missionModel.eventPar;
  }

  /// <summary>
  /// Uses &gt;= rather than ==, so extra coin notifications still count as all collected. With zero
  /// available it returns true at once.
  /// </summary>
  public bool AllBreadcrumbsCollected() {
    return mBreadcrumbsCollected >= mBreadcrumbsAvailable;
  }

  public void CheckMissionProgress(CSScriptableType scriptableType, CSEventType eventType, bool hasCode) {
    // If level is completed, don't allow the player to win again.
    if (mCurrentLevelCompleted) return;

    // If the player is not currently playing a mission, exit the function.
    if (CSFacade.inventoryController.CurrentMissionId == CSMissionId.None) return;

    // The count is taken before the qualifying check, so a Tap that itself completes the mission
    // is also counted.
    if (eventType == CSEventType.Tap && hasCode) {
      mEventCount++;
    }

    // Throws if the current mission id has no entry in mMissions.
    var missionModel = mMissions[CSFacade.inventoryController.CurrentMissionId];

    // Check to see if this event completes the mission
    if (missionModel.IsQualifyingEvent(scriptableType, eventType)) {
      CompleteMission(CSFacade.inventoryController.CurrentMissionId);
    }
  }

  /// <summary>
  /// Every command notification during an active mission increments mCommandCount before the
  /// qualifying check. Every current mMissions entry has commandType None, so with this table the
  /// overload never completes a mission.
  /// </summary>
  public void CheckMissionProgress(CSScriptableType scriptableType, CSCommandType commandType) {
    // If level is completed, don't allow the player to win again.
    if (mCurrentLevelCompleted) return;

    // If the player is not currently playing a mission, exit the function.
    if (CSFacade.inventoryController.CurrentMissionId == CSMissionId.None) return;

    mCommandCount++;

    var missionModel = mMissions[CSFacade.inventoryController.CurrentMissionId];

    // Check to see if this command completes the mission
    if (missionModel.IsQualifyingCommand(scriptableType, commandType)) {
      CompleteMission(CSFacade.inventoryController.CurrentMissionId);
    }
  }

  /// <summary>
  /// The flag is set synchronously, before the coroutine's waits, so notifications that arrive
  /// during the sequence are rejected by both CheckMissionProgress overloads.
  /// </summary>
  void CompleteMission(CSMissionId missionId) {
    mCurrentLevelCompleted = true;
    StartCoroutine(LevelCompleteSequence(missionId));
  }

  /// <summary>
  /// Plays the star sound and switches the camera to cutscene. After 0.8 s it broadcasts completion
  /// and stops the processor. After another 1.0 s it scores the run, persists progress and opens
  /// the level-cleared UI. WaitForSeconds uses scaled time, so Time.timeScale changes these delays.
  /// </summary>
  IEnumerator LevelCompleteSequence(CSMissionId missionId) {

    CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.GetStarClip);

    // Requires Camera.main to exist and to carry a CameraFSM component, otherwise this line
    // throws.
    Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;

    yield return new WaitForSeconds(0.8f);

    Messenger.Broadcast(CSFacade.MissionCompleteNotification);

    CSFacade.Global.processor.Stop();

    yield return new WaitForSeconds(1.0f);

    var sceneController = CSFacade.Global.processor.scene;
    // Stars are read only after the processor has stopped and the second wait has passed.
    var numStars = sceneController.GetNumStars();

    int prevStars = CSFacade.inventoryController.GetMissionStars(missionId);

    // Analytics is sent only while the stored star count for this mission is still zero.
    if (prevStars == 0) {
      var levelName = GetSceneName(missionId);
      var fps = CSFacade.Global.gameStateController.GetFPS();
      CSAnalytics.MissionCompleted(levelName, numStars, fps);
    }

    // Read before SetMissionCompleted overwrites it, so the UI receives the star count from before
    // this run.
    var oldStarsEarned = CSFacade.inventoryController.GetMissionStars(missionId);

    CSFacade.inventoryController.SetMissionCompleted(missionId, numStars);

    CSMissionId nextMissionId;
    // Chapter_5_10 has no successor, so nextMissionId keeps the default(CSMissionId) that
    // TryGetValue assigns. That default value still goes to the UI, and AdvanceCallback falls back
    // to LevelSelection when the id has no mMissions entry.
    if (mChain.TryGetValue(missionId, out nextMissionId)) {
      CSFacade.inventoryController.UnlockMission(nextMissionId);
    }

    // Rewards are granted and the inventory is saved before the UI opens, so progress is stored
    // whatever the player then chooses.
    CSFacade.inventoryController.GiveRewards(missionId);
    CSFacade.inventoryController.SaveInventoryModel();

    // Looks up a child named LevelCleared under uiRoot; if it is absent, the .gameObject access
    // throws.
    var levelClearedGO = CSFacade.Global.uiRoot.transform.Find("LevelCleared").gameObject;
    levelClearedGO.SetActive(true);

    var levelCleared = levelClearedGO.GetComponent<CSLevelClearedUI>();
    levelCleared.nextMissionId = nextMissionId;
    levelCleared.numStars = numStars;
    levelCleared.oldStarsEarned = oldStarsEarned;

    // Null when the mission has no mRewards entry.
    levelCleared.rewardModel = GetRewardModel(missionId);
    levelCleared.AdvanceCallback = AdvanceCallback;
    levelCleared.RestartCallback = RestartCallback;
    levelCleared.AnimateOpen();
  }

  /// <summary>
  /// Ignores numStars and reloads the current scene through the processor's scene.
  /// </summary>
  void RestartCallback(int numStars) {
    CSFacade.Global.processor.scene.Reload();
  }

  /// <summary>
  /// Records the target mission and assigns it in the inventory before loading anything. The target
  /// scene loads only when the id is in mMissions and Application.CanStreamedLevelBeLoaded accepts
  /// its scene name. Otherwise LevelSelection is loaded.
  /// </summary>
  void AdvanceCallback(CSMissionId nextMissionId) {
    lastLoadedMission = nextMissionId;

    CSFacade.inventoryController.AssignMission(nextMissionId);

    // Load the level
    if (mMissions.ContainsKey(nextMissionId)) {
      var missionModel = mMissions[nextMissionId];
      if (Application.CanStreamedLevelBeLoaded(missionModel.sceneName)) {
        LoadNextLevel(missionModel);
      }
      else {
        Application.LoadLevel("LevelSelection");
      }
    }
    else {
      Application.LoadLevel("LevelSelection");
    }
  }

  /// <summary>
  /// TryGetValue leaves rewardModel null for a missing id, so this returns null instead of
  /// throwing.
  /// </summary>
  public static CSMissionRewardModel GetRewardModel(CSMissionId missionId) {
    CSMissionRewardModel rewardModel = null;
    mRewards.TryGetValue(missionId, out rewardModel);
    return rewardModel;
  }

  /// <summary>
  /// Does nothing when the target scene is already loaded. Otherwise it stops iTween animations on
  /// the scene object and its children (the true argument) and then asks the game state controller
  /// to load the mission.
  /// </summary>
  private void LoadNextLevel(CSMissionModel missionModel) {

    // if this is already the correct level, don't reload
    if (Application.loadedLevelName == missionModel.sceneName) {
      return;
    }

    iTween.Stop(CSFacade.Global.processor.scene.gameObject, true);
    mGameStateController.LoadMission(missionModel.id, true);
  }
}
