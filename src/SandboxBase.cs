/*
 * Shared controller for sandbox scenes. It flags the editor as a sandbox rather than a mission,
 * and opens all events, commands, conditional categories, loops and conditionals. Each of these is
 * still gated by inventory ownership. Reload restarts the current scene, and both Reload and Exit
 * report analytics.
 */
using UnityEngine;
using System.CodeDom.Compiler;
using CSCommands;
using CSConditionals.Actors;
using CSConditionals.Items;
using CSConditionals.Inventory;
using CSConditionals.Timer;
using CSConditionals.Commands;
using CSConditionals.Loop;
using JanrainSDK;

public class SandboxBase : CSSceneController {

	/// <summary>
	/// All three checks must pass: the base rules, the global scriptable rules, then inventory
	/// ownership.
	/// </summary>
	public override bool IsCommandAllowed(CSScriptableType scriptableType, CSCommandType commandType) {
		bool notblocked = base.IsCommandAllowed(scriptableType, commandType);
		if (!notblocked){ return false; }

		bool defaultAllowed = CSScriptableGlobals.IsCommandAllowed(scriptableType, commandType);
		if (!defaultAllowed){ return false; }

		bool owned = CSFacade.inventoryController.IsCommandOwned(commandType);
		if (!owned){ return false; }

		return true;
	}

	public override bool IsEventAllowed(CSScriptableType scriptableType, CSEventType eventType) {
		bool notblocked = base.IsEventAllowed(scriptableType, eventType);
		if (!notblocked){ return false; }

		bool owned = CSFacade.inventoryController.IsEventOwned(eventType);
		if (!owned){ return false; }

		return true;
	}

	public override bool IsConditionalAllowed() {
		return base.IsConditionalAllowed() && CSFacade.inventoryController.ConditionalOwned;
	}

	public override bool IsLoopAllowed() {
		return base.IsLoopAllowed() && CSFacade.inventoryController.LoopOwned;
	}

	protected override void Awake() {
		// FindObjectOfType returns null when the scene has no CSEditorController, which makes
		// these two lines throw.
		Object.FindObjectOfType<CSEditorController>().isSandbox = true;
		Object.FindObjectOfType<CSEditorController>().isMission = false;

		base.Awake();
		// Assigned after base.Awake, so these values replace anything the base sets.
		allowedEvents = CSScriptableGlobals.GenericEvents;
		allowedCommands = CSScriptableGlobals.GetAllCommands();
		allowedConditionalCategories = CSScriptableGlobals.GetAllConditionalCategories();
		loopAllowed = true;
		conditionalAllowed = true;
	}

	protected override void Start() {
		base.Start();
		CSFacade.Global.fooPanel.FooButton.SetActive(true);
	}

	public override void Reload() {
		base.Reload();
		CSAnalytics.SandboxReload(Application.loadedLevelName, CSFacade.Global.gameStateController.GetFPS());
		// Reloads the current scene by its index, which fully resets the sandbox.
		Application.LoadLevel(Application.loadedLevel);
	}

	public override void Exit() {
		// The count of every foo type is taken before base.Exit and sent with the analytics event.
		int fooCount = CSFacade.Global.processor.scene.FooCount(CSFooType.Any);
		CSAnalytics.SandboxEnded(Application.loadedLevelName, fooCount);
		base.Exit();
	}
}
