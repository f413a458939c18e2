/*
 * Connects the inventory controller reached through CSFacade with a local offline cache and a
 * Parse cloud backend. A save writes the inventory through the controller and then calls Sync.
 * Sync writes the child profiles from LoginController into PlayerPrefs as JSON. When online with
 * an active child profile, Sync also starts a coroutine that calls the "SyncProgress" cloud
 * function, applies the returned coin total and mission counts, and saves again. The reset and
 * cheat actions run as coroutines on one shared helper object, wait on Parse save tasks, and
 * report through the game state controller's waiting indicator and popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Parse;

// This class manages the inventory state of the player.
// It loads and saves inventory state through CSInventoryController.
public class CSInventoryManagerController
{
    /// <summary>
    /// PlayerPrefs key under which StoreOfflineChildProfiles writes the JSON list of profiles.
    /// </summary>
    public static string childProfileKey = "ChildProfiles_v1.0";

    // Singleton access to inventory controller.
    private CSInventoryController inventoryController;

    /// <summary>
    /// Static, so all instances share one coroutine host; only the first constructor call creates
    /// it.
    /// </summary>
    private static MonoBehaviour mCoroutineObject;
        
    public CSInventoryManagerController()
    {
        inventoryController = CSFacade.inventoryController;

        if (mCoroutineObject == null)
        {
            var helperObj = new GameObject("CSInventoryManagerHelper");
            // Unity stops a coroutine when its host GameObject is destroyed, so keeping the helper
            // across scene loads lets a DoSync request finish after a scene change.
            GameObject.DontDestroyOnLoad(helperObj);
            // Any concrete component runs coroutines; Unity refuses to add MonoBehaviour itself.
            mCoroutineObject = helperObj.AddComponent<FSLevelEditorUI>();
        }
    }

    // Saves inventory state without loading it first.
    public void SaveInventoryModel()
    {
        inventoryController.SaveInventoryModel();
        // Syncing after each local save keeps the cloud copy and the offline profile cache in step
        // with what was just written.
        Sync();
    }

    // Loads inventory save.
    // for now, if we fail to load, we just reset.
    public void LoadInventoryModel()
    {
        // A load that returns false falls back to ResetModel, so an unreadable save is replaced
        // rather than reported.
        if(!inventoryController.LoadInventoryModel())
        {
            inventoryController.ResetModel();
        }
    }

    private void StoreOfflineChildProfiles()
    {
        var profileVOs = new List<ChildProfilePlayerPrefsVO>();
        foreach (var child in LoginController.GetChildProfiles())
        {
            profileVOs.Add(new ChildProfilePlayerPrefsVO(child));
        }

        var jsonStr = JsonConvert.SerializeObject(profileVOs);

        PlayerPrefs.SetString(childProfileKey, jsonStr);
    }

    public void Sync()
    {
        // The cloud call is skipped when offline or without an active child, but the offline
        // profile cache below is written in every case.
        if (CSGameStateController.isOnline && ChildProfile.HasActiveChildProfile())
        {
            mCoroutineObject.StartCoroutine(DoSync());
        }

        StoreOfflineChildProfiles();
    }

    private IEnumerator DoSync()
    {
        // Mission progress is sent as a JSON string field, not as a nested object.
        var jsonData = JsonConvert.SerializeObject(inventoryController.MissionsCompleted);
        var dict = new Dictionary<string, object>();
        dict.Add("childObjectId", ChildProfile.CurrentChild.ObjectId);
        dict.Add("playerProgress", jsonData);
        dict.Add("coins", inventoryController.CoinsCollected);
        var task = ParseCloud.CallFunctionAsync<object>("SyncProgress", dict);
        // Polls the task once per frame instead of blocking, so the Unity calls that follow still
        // run on the main thread.
        while (!task.IsCompleted)
        {
            yield return null;
        }

        if (task.IsCanceled)
            Debug.Log("task cancelled");
        else if (task.IsFaulted)
        {
            Debug.Log("task faulted");
            // The break means only the first inner exception is logged.
            foreach(var error in task.Exception.InnerExceptions)
            {
                Debug.Log(error.Message);
                break;
            }
        }
        else
        {
            var ret = (Dictionary<string, object>)task.Result;
            // Parse hands JSON numbers back boxed as long, so the value must be unboxed to long
            // before narrowing; casting the object straight to int would throw. For example, a
            // coinsTotal of 250 arrives as 250L and becomes 250.
            var totalLong = (long)ret["coinsTotal"];
            var total = (int)totalLong;
            ChildProfile.CurrentChild.coins = total;
            CSFacade.inventoryController.CoinsCollected = total;

            var missionsCompleted = (string)ret["missionsCompleted"];
            // The field is itself a JSON string whose values are counts written as strings; a
            // value of "3" becomes the count 3 passed to SetMissionCompleted, and a key that is
            // not a CSMissionId name makes Enum.Parse throw, ending the coroutine before the final
            // save.
            var missionCounts = JsonConvert.DeserializeObject<Dictionary<string, string>>(missionsCompleted);
            foreach (KeyValuePair<string, string> keyPair in missionCounts)
            {
                var missionIdStr = keyPair.Key;
                var missionId = (CSMissionId)Enum.Parse(typeof(CSMissionId), missionIdStr);
                var totalCompleted = int.Parse(keyPair.Value);
                CSFacade.inventoryController.SetMissionCompleted(missionId, totalCompleted);
            }
        }

        // Runs after cancelled and faulted calls too, so the local model is persisted whatever the
        // cloud result.
        inventoryController.SaveInventoryModel();
    }

    public void ClearMissionProgress()
    {
        // Run as a coroutine because the reset waits on a Parse save without freezing the frame.
        mCoroutineObject.StartCoroutine(DoClearMissionProgress());    
    }

    private IEnumerator DoClearMissionProgress()
    {
        // Without a current child profile nothing happens and no popup appears.
        if(ChildProfile.CurrentChild != null)
        {
            var controller = CSFacade.Global.gameStateController;
            controller.ShowWaiting("Saving");
            // The local reset happens before the remote save, so it stays in place even if the
            // save fails.
            CSFacade.inventoryController.ResetMissions();

            var childProfile = ChildProfile.CurrentChild;
            childProfile.Remove("missionsCompleted");

            var task = childProfile.SaveAsync();
            while (!task.IsCompleted)
            {
                yield return null;
            }
            // The waiting indicator is hidden before the result is checked, so it clears on
            // success, cancellation and failure alike.
            CSFacade.Global.gameStateController.HideWaiting();

            if (task.IsCanceled)
                Debug.Log("task cancelled");
            else if (task.IsFaulted)
            {
                Debug.Log("task faulted");
                foreach (var error in task.Exception.InnerExceptions)
                {
                    Debug.Log(error.Message);
                    break;
                }
            }
            else
            {
                var manager = CSFacade.Global.gameStateController;
                manager.ShowPopup("Progress Reset!", "Mission progress has been reset.", null);
            }
        }
    }

    public void GiveCoinsCheat(int coinTotal)
    {
        // Negative totals are clamped, so -5 is saved as 0.
        if(coinTotal < 0)
            coinTotal = 0;
        mCoroutineObject.StartCoroutine(DoGiveCoinsCheat(coinTotal));
    }

    private IEnumerator DoGiveCoinsCheat(int coinTotal)
    {
        if(ChildProfile.CurrentChild != null)
        {
            var controller = CSFacade.Global.gameStateController;
            controller.ShowWaiting("Saving");
			
            var childProfile = ChildProfile.CurrentChild;
            // The inventory's CoinsCollected is updated only after a successful save.
            childProfile.coins = coinTotal;
			
            var task = childProfile.SaveAsync();
            while (!task.IsCompleted)
            {
                yield return null;
            }
			
            CSFacade.Global.gameStateController.HideWaiting();
			
            if (task.IsCanceled)
                Debug.Log("task cancelled");
            else if (task.IsFaulted)
            {
                Debug.Log("task faulted");
                foreach (var error in task.Exception.InnerExceptions)
                {
                    Debug.Log(error.Message);
                    break;
                }
            }
            else
            {
                var manager = CSFacade.Global.gameStateController;
                manager.ShowPopup("Coins Set", "New coin total: " + ChildProfile.CurrentChild.coins.ToString(), null);
                CSFacade.inventoryController.CoinsCollected = childProfile.coins;
            }
        }
    }

    public void UnlockAllMissions(bool shouldSetThreeStars)
    {
        CSFacade.inventoryController.UnlockAllMissions(shouldSetThreeStars);
        // Sync pushes the unlocked state to the cloud and the offline cache; the popup below
        // appears without waiting for the cloud call.
        Sync();

        var manager = CSFacade.Global.gameStateController;
        // Used only in the popup text: true reports 3 stars, false reports 0.
        var numStars = (shouldSetThreeStars)? 3: 0;
        manager.ShowPopup("Missions Unlocked!", "All missions unlocked with " + numStars.ToString() + " stars.", null);
    }
}
