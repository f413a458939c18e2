/*
 * Developer cheat panel whose public methods serve as button handlers. They clear saved prefs and
 * mission progress, grant coins, unlock missions, and log out or delete the current Parse user.
 * Start fills the coin field from the current child profile, subscribes to coin updates, registers
 * the panel with the global facade, then hides itself. The panel must therefore be active at load
 * for this setup to run.
 */
using System;
using System.Collections;

using UnityEngine;
using Parse;

public class CSDevCheatUI : MonoBehaviour {

    UIInput coinsInput;
	
	void Start() {
		Messenger.AddListener (CSFacade.CoinUpdatedNotification, onCoinsUpdated);

        // Finds the coin field by object name, so an object named CoinsPanelBg with a UIInput must
        // exist.
        coinsInput = GameObject.Find("CoinsPanelBg").GetComponent<UIInput>();

        if (ChildProfile.CurrentChild != null) {
            coinsInput.value = ChildProfile.CurrentChild.coins.ToString();
        }

        CSFacade.Global.devCheatPanel = this;
        this.gameObject.SetActive ( false );
	}

    public void ClearPlayerPrefs(){
        PlayerPrefs.DeleteAll ();

        CSGameStateController controller = CSFacade.Global.gameStateController;
        controller.ShowPopup ("Deleted PlayerPrefs!", string.Empty);
    }

    void onCoinsUpdated(){
        coinsInput.value = ChildProfile.CurrentChild.coins.ToString();
    }

    public void Close(){
        gameObject.SetActive ( false );
    }

    public void ClearMisionProgress(){
        CSFacade.inventoryManagerController.ClearMissionProgress();
    }

    public void GiveCoins(){
        // Int32.Parse throws on empty or non-numeric text, and then no coins are granted.
        int coins = Int32.Parse (coinsInput.value);
        CSFacade.inventoryManagerController.GiveCoinsCheat (coins); 
    }

    public void UnlockAllMissions(){
        // Makes the same call as ThreeStarAllMissions and differs only in the flag passed.
        CSFacade.inventoryManagerController.UnlockAllMissions (false);   
    }

    public void ThreeStarAllMissions(){
        CSFacade.inventoryManagerController.UnlockAllMissions (true);   
    }

    public void SaveLegacyPlayerPrefs(){
        string legacyJsonString = CSFacade.inventoryController.SaveInventoryModelLegacy ();
        CSGameStateController controller = CSFacade.Global.gameStateController;
        controller.ShowPopup ("Saved Legacy!", "Saved to PlayerPrefs");
        Debug.Log (legacyJsonString);
    }

    public void LogoutParseUser(){
        ParseUser.LogOut ();
    }

    public void DeleteParseUser(){
        StartCoroutine (DoParseUserDelete ());
    }

    /// <summary>
    /// Polls the delete task once per frame, and only a successful delete shows the popup and logs
    /// the user out.
    /// </summary>
    IEnumerator DoParseUserDelete(){
        Debug.Log ("current parse user? " + ParseUser.CurrentUser);
        var task = ParseUser.CurrentUser.DeleteAsync ();
        while( !task.IsCompleted ) { yield return null; }
        if ( task.IsCanceled ) {
            Debug.Log( "task cancelled" );
        } else if ( task.IsFaulted ) {
            Debug.Log ("Error deleting parse user");
        } else {
            CSFacade.Global.gameStateController.ShowPopup ("Deleted", "Parse user has been logged out and deleted. Please Restart now.");
            ParseUser.LogOut ();
        }
    }

}
