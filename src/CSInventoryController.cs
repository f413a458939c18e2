/*
 * Holds the player's saved progress model and routes reads and changes of stars, coins, foos,
 * events, commands and mission stars through it. The model is loaded lazily from PlayerPrefs JSON
 * on first access. If loading fails, it falls back to a fresh model with the first tutorial
 * mission unlocked and assigned. Missions use a dictionary where a missing key means locked, 0
 * means unlocked but not completed, and a positive value is the best star count. Star and coin
 * changes broadcast Messenger notifications so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;
using AssemblyCSharp;

public class CSInventoryController {

	/// <summary>
	/// PlayerPrefs key for the serialized model; GetInventoryKey returns it, so both save methods
	/// and both load lookups use this one key.
	/// </summary>
	public static string InventoryModelKey = "BraneLinInventoryModelKeyv0.1";

	private CSInventoryModel mModel;

	private CSMissionId mCurrentMissionId;
	/// <summary>
	/// Coins granted for each star by OnStarEarned.
	/// </summary>
	private static int mCoinsPerStar = 10;

	public CSInventoryModel model
	{
		get {
			// The first read tries PlayerPrefs; an empty string, bad JSON or a null result all
			// lead to ResetModel, so after that first call this getter hands back a built model.
			if (mModel == null && !LoadInventoryModel()) {//if the model is null, try loading from serialized json string
				ResetModel();
			}
			return mModel; 
		}
		set { mModel = value; }
	}

	public CSMissionId CurrentMissionId
	{
		get {
			return mCurrentMissionId;
		}
	}

	private string GetInventoryKey() {
        return InventoryModelKey;
	}

	/// <summary>
	/// Same as SaveInventoryModel except that it returns an empty string, not null, when there is
	/// no model.
	/// </summary>
	public string SaveInventoryModelLegacy() {
		if (model != null) {
			// Duplicates are removed just before serializing, so the stored JSON holds the cleaned
			// lists.
			model.CleanDuplicateEntries();
			string serializedInventoryModel = 
				JsonConvert.SerializeObject(model);
			PlayerPrefs.SetString(InventoryModelKey, serializedInventoryModel);
			return serializedInventoryModel;
		}
		return string.Empty;
	}

    public string SaveInventoryModel() {
        if (model != null) {
            model.CleanDuplicateEntries();
            string serializedInventoryModel = 
                JsonConvert.SerializeObject(model);
            PlayerPrefs.SetString(GetInventoryKey(), serializedInventoryModel);
            return serializedInventoryModel;
        }
        return null;
    }
	
	public bool LoadInventoryModel()
	{
		string serializedInventoryModel = PlayerPrefs.GetString(GetInventoryKey());

		if (serializedInventoryModel == null || 
                serializedInventoryModel == string.Empty) {
			string legacyString = PlayerPrefs.GetString(InventoryModelKey);
			if (legacyString == null || legacyString == string.Empty) {
				Debug.LogWarning("Empty serializedInventoryModel");
				return false;
			}
		}

		CSInventoryModel deserializedModel = null;
		// A malformed string is logged and reported as a failed load rather than thrown, which
		// makes the model getter fall back to ResetModel.
		try {
			deserializedModel = 
				JsonConvert.DeserializeObject<CSInventoryModel>(serializedInventoryModel);
		} catch (Exception e) {
			Debug.LogWarning("Exception in deserializing: " + e);
			return false;
		}
		if (deserializedModel == null) {
			Debug.LogWarning("deSerializedModel is null");
			return false;
		}
		// The model is assigned before PatchInventory because the patch reads and writes missions
		// through model.
		model = deserializedModel;
		PatchInventory();
		return true;
	}

	/// <summary>
	/// Unlocks the first mission of each chapter whose previous chapter is completed
	/// </summary>
	private bool PatchInventory() {
		bool didPatch = false;
		// Walks adjacent chapter pairs, stopping one short because the last chapter has no next
		// chapter. With chapters [A1, A2] and [B1, B2], a completed A2 and no entry for B1 adds B1
		// with 0 stars.
		for (int i = 0; i < CSMissionController.Chapters.Count - 1; i++) {
			List<CSMissionId> currentChapter = CSMissionController.Chapters[i];
			List<CSMissionId> nextChapter = CSMissionController.Chapters[i+1];
			CSMissionId lastMissionOfCurrentChapter = currentChapter[currentChapter.Count - 1];
			CSMissionId firstMissionOfNextChapter = nextChapter[0];
		
			if (this.IsMissionCompleted(lastMissionOfCurrentChapter)) {
				//See if the first mission of the next chapter is locked
				if (IsMissionLocked(firstMissionOfNextChapter)) {
					UnlockMission(firstMissionOfNextChapter);
					didPatch = true;
				}
			}
		}
		if (didPatch) {
			Debug.Log("Patched inventory!");
		}
		return didPatch;
	}

	public int StarsCollected
	{
		get {
			return model.StarsCollected;
		}
	}

	public int TrophiesCollected
	{
		get {
			// Counts fully completed chapters from the start only until the first chapter with an
			// uncompleted mission: complete, incomplete, complete gives 1, not 2.
			int acc = 0;
			foreach(List<CSMissionId> chapter in CSMissionController.Chapters) {
				foreach (CSMissionId missionId in chapter) {
					if (!IsMissionCompleted(missionId)) {
						return acc;
					}
				}
				acc += 1;
			}
			return acc;
		}
	}

	public void StarCollected(int stars = 1)
	{
		model.StarsCollected += stars;
		Messenger.Broadcast(CSFacade.StarUpdatedNotification);
	}

	public int CoinsCollected
	{
		get {
			return model.CoinsCollected;
		}
		set {
			model.CoinsCollected = value;
			Messenger.Broadcast(CSFacade.CoinUpdatedNotification);
		}
	}

	/// <summary>
	/// A negative amount spends coins; AddFoo charges this way.
	/// </summary>
	public void CoinCollected(int coins = 1)
	{
		model.CoinsCollected += coins;
		Messenger.Broadcast(CSFacade.CoinUpdatedNotification);
	}
		
	/// <summary>
	/// Debug a method to unlock all missions in the game
	/// </summary>
	/// <param name="shouldSetThreeStars">if set to <c>true</c> [should set three stars].</param>
	public void UnlockAllMissions(bool shouldSetThreeStars) {
		int numStars = shouldSetThreeStars ? 3 : 0;
		foreach (CSMissionId missionId in Enum.GetValues(typeof(CSMissionId))) 
		{
			if (missionId != CSMissionId.None)
			{
				SetMissionCompleted(missionId, numStars);
			}
		}
	}
		
	/// <summary>
	/// Debug a method to give the player everything!!!
	/// </summary>
	public void UnlockAll() {
		ConditionalOwned = true;
		LoopOwned = true;

		//Set stars at 1000
		if (model.StarsCollected < 1000) {
			StarCollected(1000 - model.StarsCollected);
		}

		//Set coins at 1000
		if (model.CoinsCollected < 1000) {
			CoinCollected(1000 - model.CoinsCollected);
		}

		//Max out all foos
		foreach (CSFooType fooType in CSFacade.inventoryController.GetFooTypes) 
		{
			// Adds one at a time until RewardFoo refuses because maxOwn is reached.
			while (RewardFoo(fooType)) {}
		}

		//Give all events
		AddEvent(CSEventType.SceneStart);
		AddEvent(CSEventType.Tap);
		AddEvent(CSEventType.BumpObject);
		AddEvent(CSEventType.SeeObject);
		AddEvent(CSEventType.ShoutEvent);
		
		//Give all generic commands
		foreach (CSCommandType commandType in CSScriptableGlobals.GenericCommands) 
		{			
			AddCommand(commandType);
		}
		//Give all specific commands
		foreach (List<CSCommandType> commandList in 
			CSScriptableGlobals.SpecificCommands.Values) 
		{
			foreach (CSCommandType commandType in commandList) {
				AddCommand(commandType);
			}
		}

		//Unlock all missions
		foreach (CSMissionId missionId in Enum.GetValues(typeof(CSMissionId))) {
			if (missionId != CSMissionId.None) {
				SetMissionCompleted(missionId, 3);
			}
		}
	}

	public List<CSEventType> ownedEvents
	{
		get {
			return model.ownedEvents;
		}
	}

	public List<CSCommandType> ownedCommands
	{
		get {
			return model.ownedCommands;
		}
	}

	public bool IsCommandOwned(CSCommandType commandType)
	{
		return ownedCommands.Contains(commandType);
	}

	/// <summary>
	/// Returns a new list, so callers can change it without touching the model's foo collection.
	/// </summary>
	public List<CSFooType> GetFooTypes
	{
		get {
			return new List<CSFooType>(model.AvailFoos.Keys);
		}
	}

	/// <summary>
	/// Wipes all mission progress, unlocks and assigns the first tutorial mission, then saves at
	/// once; ResetModel does the same for the whole model but does not save.
	/// </summary>
	public void ResetMissions()
	{
		model.MissionsCompleted = new Dictionary<CSMissionId, int>();
		CSMissionId firstMission = CSMissionId.Tutorial_1_1;
		UnlockMission(firstMission);
		AssignMission(firstMission);
		SaveInventoryModel();
	}

	public void ResetModel()
	{
		model = new CSInventoryModel();
		CSMissionId firstMission = CSMissionId.Tutorial_1_1;
		UnlockMission(firstMission);
		AssignMission(firstMission);
	}

	public int GetNumFoosOwned(CSFooType fooType) {
		return model.AvailFoos[fooType].own;
	}

	public CSFooAvailability GetFooAvail(CSFooType fooType)
	{
		return model.AvailFoos[fooType];
	}

	public bool IsEventOwned(CSEventType eventType)
	{
		return model.ownedEvents.Contains(eventType);
	}

	public bool IsFooUnlocked(CSFooType fooType)
	{
		return model.AvailFoos[fooType].unlocked;
	}

	public bool AddFoo(CSFooType fooType, int quantity = 1)
	{
		// A foo already at its maximum is neither charged nor changed. Otherwise price times
		// quantity is deducted: price 5 and quantity 2 spends 10 coins.
		if (model.AvailFoos[fooType].maximumOwnReached) {
			return false;
		}
		CoinCollected(model.AvailFoos[fooType].fooData.fooPrice * -quantity);
		model.AvailFoos[fooType].own += quantity;
		return true;
	}

	public bool RewardFoo(CSFooType fooType, int quantity = 1)
	{
		if (model.AvailFoos[fooType].maximumOwnReached) {
			return false;
		}
		// Same as AddFoo without the coin charge; the own setter clamps an over-large quantity to
		// maxOwn.
		model.AvailFoos[fooType].own += quantity;
		return true;
	}

	public void AddEvent(CSEventType eventType)
	{
		// Granting an event already owned changes nothing, so rewards and UnlockAll can repeat
		// events.
		if (!model.ownedEvents.Contains(eventType)) {
			model.ownedEvents.Add(eventType);
		}
	}

	public void AddCommand(CSCommandType commandType)
	{
		if (!model.ownedCommands.Contains(commandType)) {
			model.ownedCommands.Add(commandType);
		}
	}

	public void UnlockMission(CSMissionId missionId)
	{
		// A 0-star entry marks the mission unlocked but not completed; an existing entry, with its
		// stars, is left alone.
		if (!model.MissionsCompleted.ContainsKey(missionId)) {
			model.MissionsCompleted[missionId] = 0;
		}
	}

	public void AssignMission(CSMissionId missionId)
	{
		mCurrentMissionId = missionId;
	}

	public void SetMissionCompleted(CSMissionId missionId, int numStars)
	{
		int previousStars = 0;
		// Keeps the best score and credits only the gain: a mission at 1 star completed with 3
		// stores 3 and adds 2 stars, while fewer stars change nothing. A mission with no entry
		// stores numStars and credits all of them.
		if (model.MissionsCompleted.TryGetValue(missionId, out previousStars)) 
		{
			if (numStars > previousStars) {
				int deltaStars = numStars - previousStars;
				model.MissionsCompleted[missionId] = numStars;
				StarCollected(deltaStars);
			}
		} else {
			model.MissionsCompleted[missionId] = numStars;
			StarCollected(numStars);
		}
	}

	/// <summary>
	/// Adds coins for the star the player collected
	/// </summary>
	public void OnStarEarned() {
		CoinCollected(mCoinsPerStar);
	}

	public void GiveRewards(CSMissionId missionId) 
	{
		CSMissionRewardModel reward = CSMissionController.GetRewardModel(
			missionId);
		
		// Each part of the reward is optional and skipped when null.
		if (reward == null)
		{
			//no reward for this mission;
			return;
		}
		
		if (reward.events != null) {
			foreach (CSEventType eventType in reward.events) {
				AddEvent(eventType);
			}
		}
		if (reward.commands != null) {
			foreach (CSCommandType commandType in reward.commands) {
				AddCommand(commandType);
			}
		}
		if (reward.foos != null) 
		{
			foreach (KeyValuePair<CSFooType, int> fooReward in reward.foos)
			{
				RewardFoo(fooReward.Key, fooReward.Value);
			}
		}

		if (reward.loop) {
			LoopOwned = true;
		}

		if (reward.conditional) {
			ConditionalOwned = true;
		}

		// The UI panels are refreshed only when CSFacade.Global is present.
		if (CSFacade.Global) {
			CSFacade.Global.codeLibrary.RefreshInventory();		
			CSFacade.Global.fooPanel.RefreshInventory();
		}
	}

	public int GetMissionStars(CSMissionId missionId)
	{
		int stars = 0;
		// A mission with no entry reports 0, since TryGetValue leaves stars at its default.
		model.MissionsCompleted.TryGetValue(missionId, out stars);
		return stars;
	}

	public bool IsMissionLocked(CSMissionId missionId)
	{
		return !model.MissionsCompleted.ContainsKey(missionId);
	}
		
	public bool IsMissionCompleted(CSMissionId missionId)
	{
		return (GetMissionStars(missionId) > 0);
	}

	public bool LoopOwned
	{
		get { return model.LoopAvailable; }
		set { model.LoopAvailable = value; }
	}

	public bool ConditionalOwned
	{
		get { return model.ConditionalAvailable; }
		set { model.ConditionalAvailable = value; }
	}

	public Dictionary<CSMissionId, int> MissionsCompleted
	{
		get { return model.MissionsCompleted; }
	}
}
