/*
 * Runs the level editor scene. SetLevelToLoad stores a StudioLevel and mode flags in statics
 * before the scene loads; Start consumes them, loads the level, and then plays or pauses the
 * editor at the end of the frame. Each permission check must pass the base rules, the global
 * scriptable rules where they apply, and inventory ownership. Saving happens only for the owning
 * user and only when the scene is dirty or has no thumbnail. A full save captures a JPEG of the
 * main camera view, serializes the scene and uploads both through Parse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using Vectrosity;

public class FSSceneController : CSSceneController {

	/// <summary>
	/// The thumbnail is 320x240 pixels, and its JPEG quality is 80 on Unity's 1 to 100 scale.
	/// </summary>
	private const int IconTextureWidth = 320;
	private const int IconTextureHeight = 240;
	private const int JPEGQuality = 80;

	/// <summary>
	/// These statics survive the scene load. LevelToLoad is cleared once consumed, but the two mode
	/// flags keep their last values.
	/// </summary>
	private static StudioLevel LevelToLoad;
	private static bool LoadInPlayMode = false;
	public static bool LoadInPublicMode = false;

	private StudioLevel mLevel;
	public StudioLevel Level {
		get { return mLevel; }
	}


	/// <summary>
	/// The clamp box is centred at (0,10) with size 100x20, which spans x from -50 to 50 and y from
	/// 0 to 20.
	/// </summary>
	public static Vector3 BoundsCenter = new Vector3(0, 10, 0);
	public static Vector3 BoundsSize = new Vector3(100, 20, 0);
	
	protected override Bounds GetClampBounds(){
		return new Bounds(BoundsCenter, BoundsSize);
	}



	public static void SetLevelToLoad(StudioLevel level, bool playMode, bool publicMode) {
		LevelToLoad = level;
		LoadInPlayMode = playMode;
		LoadInPublicMode = publicMode;
	}

	protected override void Awake() {
		base.Awake();
		allowedEvents = CSScriptableGlobals.GenericEvents;
		allowedCommands = CSScriptableGlobals.GetAllCommands();
		allowedConditionalCategories = CSScriptableGlobals.GetAllConditionalCategories();
		loopAllowed = true;
		conditionalAllowed = true;
		startOnEvent = CSEventType.SceneStart;
	}


	protected override void Start() {
		base.Start();
		CSLoopModel.DefaultLoopIndex = 5;

		if (LevelToLoad != null) {
			
			LoadLevel(LevelToLoad);
			// Cleared so that a later start of this scene without a new handoff opens an empty
			// editor.
			LevelToLoad = null;
			
			if (LoadInPlayMode) {
				StartCoroutine(WaitThenStart());
				return;
			} else {
				StartCoroutine(WaitThenPause());
				return;
			}
		}

		// With no handoff, the editor opens empty and paused.
		StartCoroutine(WaitThenPause());
	}

	/// <summary>
	/// Every stage can veto the command. For example, a command that the base and the global rules
	/// allow but that the inventory does not own returns false.
	/// </summary>
	public override bool IsCommandAllowed(CSScriptableType scriptableType, CSCommandType commandType){
		bool notblocked = base.IsCommandAllowed(scriptableType, commandType);
		if (!notblocked){ return false; }
		
		bool defaultAllowed = CSScriptableGlobals.IsCommandAllowed(scriptableType, commandType);
		if (!defaultAllowed){ return false; }
		
		bool owned = CSFacade.inventoryController.IsCommandOwned(commandType);
		if (!owned){ return false; }
		
		return true;
	}
	
	public override bool IsEventAllowed(CSScriptableType scriptableType, CSEventType eventType){
		
		Debug.Log("IsEventAllowed: " + this.allowedEvents.Count);
		bool notblocked = base.IsEventAllowed(scriptableType, eventType);
		if (!notblocked){ return false; }
		
		bool owned = CSFacade.inventoryController.IsEventOwned(eventType);
		if (!owned){ return false; }
		
		return true;
	}
	
	public override bool IsConditionalAllowed(){
		return base.IsConditionalAllowed() && CSFacade.inventoryController.ConditionalOwned;
	}
	
	public override bool IsLoopAllowed() {
		return base.IsLoopAllowed() && CSFacade.inventoryController.LoopOwned;
	}

	IEnumerator WaitThenStart() {
		// Play and Pause are deferred to the end of the frame in which the coroutine starts, not
		// called directly in Start.
		yield return new WaitForEndOfFrame();
		CSFacade.Global.editorController.Play();
	}

	IEnumerator WaitThenPause() {
		yield return new WaitForEndOfFrame();
		CSFacade.Global.editorController.Pause();
	}


	/// <summary>
	/// With no cached data, the scene is filled asynchronously, so mLevel is set before that data
	/// arrives, and the reset checkpoint is stored again once it is in place.
	/// </summary>
	public void LoadLevel(StudioLevel level) {
		Clear();
		CSFacade.Global.gameStateController.ShowWaiting("Loading Level...");

		// Cached data is deserialized at once, so the overlay is hidden before this method
		// returns; otherwise the data is fetched and the overlay stays until the callback runs.
		if (!string.IsNullOrEmpty(level.data)) {
			DeserializeScene(level.data);
			CSFacade.Global.gameStateController.HideWaiting();
		} else {
			StartCoroutine(
				level.RequestData(
					delegate(string json) {
						DeserializeScene(json);
						StoreResetCheckpoint();

						CSFacade.Global.gameStateController.HideWaiting();
					}
				)
			);
		}

		// In the fetch branch this runs before the data arrives, so it stores the cleared scene.
		StoreResetCheckpoint();

		mLevel = level;

		return;
	}

	public void SaveLevel(Callback saveDoneCallback = null) {

		if (mLevel == null) {
			Debug.LogWarning("Tried to save, but there is no level");
			if (saveDoneCallback != null) saveDoneCallback();
			return;
		}

		// Only the user recorded as the level's parent may save. Others get the callback without
		// any upload, so callers still proceed.
		if (CSParseUser.CurrentUser.ObjectId != mLevel.parent.ObjectId) {
			Debug.LogWarning("Tried to save, but this is not your level");
			if (saveDoneCallback != null) saveDoneCallback();
			return;
		}

		// A clean scene is still fully saved when the level has no thumbnail yet.
		if (IsDirty || mLevel.thumbnail == null) {
			
			StartCoroutine(
				HandleFullSave(saveDoneCallback)
			);
			return;
		}

		Debug.Log("No need to save anything");

		if (saveDoneCallback != null) saveDoneCallback();
		return;
	}

	/// <summary>
	/// Renders the main camera once into a 320x240 render texture with a 24-bit depth buffer,
	/// copies it into an RGB texture, and encodes it as JPEG. The VectorLine 3D canvas is hidden
	/// during the render and then set back to its earlier active state.
	/// </summary>
	private byte[] CaptureThumbnail() {

		RenderTexture renderTexture = new RenderTexture(IconTextureWidth, IconTextureHeight, 24);
		Texture2D thumbnailImage = new Texture2D(IconTextureWidth, IconTextureHeight, TextureFormat.RGB24, false);

		//NOTE: disable debris if it's around
		bool restoreDebris = VectorLine.canvas3D.gameObject.activeSelf;
		VectorLine.canvas3D.gameObject.SetActive(false);

		//capture image data in main camera's view
		Camera.main.targetTexture = renderTexture;
		Camera.main.Render();
		Camera.main.targetTexture = null;
		// ReadPixels reads from RenderTexture.active, so this must be set before the read.
		RenderTexture.active = renderTexture;

		thumbnailImage.ReadPixels(new Rect(0, 0, IconTextureWidth, IconTextureHeight), 0, 0);

		//clean up
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Destroy(renderTexture);

		//restore state
		VectorLine.canvas3D.gameObject.SetActive(restoreDebris);

		//encode
		byte[] jpg = thumbnailImage.EncodeToJPG(JPEGQuality);
		Destroy(thumbnailImage);

		return jpg;
	}

	private IEnumerator HandleFullSave(Callback saveDoneCallback) {
		//wait for VectorLine to update
		yield return new WaitForEndOfFrame();

		// Marked clean before the upload finishes, so edits made during it mark the level dirty
		// again; a failed save marks it dirty again too.
		CSFacade.Global.processor.scene.IsDirty = false;

		mLevel.SaveThumbnail(CaptureThumbnail());
		
		string json = SerializeScene();
		mLevel.SaveData(json);

		var task = mLevel.SaveAsync();
		
		while (!task.IsCompleted) {
			yield return null;
		}		

		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError("HandleSave failed.");
			CSFacade.Global.processor.scene.IsDirty = true;

			// Only the first inner exception is logged, because of the break.
			foreach (var e in task.Exception.InnerExceptions) {
				ParseException error = (ParseException)e;
				Debug.LogWarning(error.Code + " : " + error.Message);
				break;
			}

		} else {
			Debug.Log("HandleSave complete");
			// The callback runs only on success; after a failed save it is not called.
			if (saveDoneCallback != null) {
				saveDoneCallback();
			}
		}

		yield break;
	}
}
