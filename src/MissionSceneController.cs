/*
 * Mission scene controller. Reload serializes the player's programs into a static field, unless
 * the mission has a tutorial, and reloads the mission; the next Start restores and clears them.
 * Command checks use only the allowed list and global rules, without the inventory ownership
 * check. Mission completion zooms the camera's field of view.
 */
using UnityEngine;
using System;

public class MissionSceneController : CSSceneController {

	/// <summary>
	/// Null means nothing is stored. Being static, it survives the mission scene reload.
	/// </summary>
	static string SerializedProgramsForReload;

	protected override Bounds GetClampBounds(){
		return new Bounds(new Vector3(0, 5, 0), new Vector3(40, 10, 0));
	}

	protected virtual void OnMissionComplete(){
		// Tweens the main camera's field of view to 40 over 0.8 seconds.
		TweenFOV tween = TweenFOV.Begin(Camera.main.gameObject, 0.8f, 40f);
		tween.method = UITweener.Method.EaseInOut;
	}

	protected override void Start(){
		base.Start();
		if (SerializedProgramsForReload != null){
			CSFacade.Global.processor.DeserializeCodeRepo(SerializedProgramsForReload);
			// Cleared right after restoring, so only the load that follows a Reload reuses the
			// programs.
			ClearSerializedPrograms();
		}

		Messenger.AddListener(CSFacade.PlayerHitStarNotification, LevelCompleted);
		Messenger.AddListener(CSFacade.ExecutionCompletedNotification, ExecutionCompleted);
		Messenger.AddListener(CSFacade.MissionCompleteNotification, OnMissionComplete);
	}

	public override bool IsCommandAllowed(CSScriptableType scriptableType, CSCommandType commandType){
		bool notblocked = allowedCommands.Contains(commandType);
		if (!notblocked){ return false; }

		bool defaultAllowed = CSScriptableGlobals.IsCommandAllowed(scriptableType, commandType);
		if (!defaultAllowed){ return false; }

		return true;
	}

	public override void Reload(){
		base.Reload();
		iTween.Stop();
		CSAnalytics.MissionReload(Application.loadedLevelName, CSFacade.Global.gameStateController.GetFPS());

		if (!hasTutorial){
			StoreCurrentPrograms();
		}
		
		// Reloads the mission by its current id instead of reloading the scene directly.
		CSFacade.Global.gameStateController.LoadMission(CSFacade.inventoryController.CurrentMissionId, false);
	}

	public override void Exit() {
		CSAnalytics.MissionExit(Application.loadedLevelName, CSFacade.Global.gameStateController.GetFPS());
		base.Exit();
	}

	public void StoreCurrentPrograms(){
		SerializedProgramsForReload = CSFacade.Global.processor.SerializeCodeRepo();
	}

	public bool HasStoredProgram(){
		return !(SerializedProgramsForReload == null);
	}

	void ClearSerializedPrograms(){
		SerializedProgramsForReload = null;
	}

	void LevelCompleted(){
	}

	protected virtual void ExecutionCompleted(){
		
	}
}
