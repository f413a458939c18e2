/*
 * Drives the simulation: while a scene is attached and playback is not paused, each physics step
 * advances a shared static clock and tells the scene to execute its scriptables. Play, Pause, Stop
 * and Reset forward to the scene when one is set. Event dispatch and handling return false while
 * paused or with no scene. The code repository is replaced as a whole on deserialization, which
 * then broadcasts NewCodeRepoEvent so listeners can pick up the new instance.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

public class CSProcessor : MonoBehaviour {

    /// <summary>
    /// Static, so every command reads the same clock through simTime; only FixedUpdate advances it
    /// and only Reset zeroes it.
    /// </summary>
    private static float mSimTime = 0;
    
    public static float simTime {
        get {
            return mSimTime;
        }
    }
    
    public static float deltaTime {
        get {
            return Time.fixedDeltaTime;
        }
    }

    public const string NewCodeRepoEvent = "NewCodeRepoEvent";

	private CSSceneController mScene;
	public CSSceneController scene {
        get {
            return mScene;
        }
        set {
            mScene = value;
        }
    }
    
    /// <summary>
    /// Starts true, so nothing executes until Play is called.
    /// </summary>
    private bool mPaused = true;
    public bool paused {
        get {
            return mPaused;
        }
    }
    
    private CSCodeRepo mCodeRepo = new CSCodeRepo();
    public CSCodeRepo codeRepo {
        get {
            return mCodeRepo;
        }
        set {
            mCodeRepo = value;
        }
    }
    
    public void Play() {
        mPaused = false;
        
        if (mScene != null) {
            mScene.Play();
        }
    }
    
    public void Pause() {
        mPaused = true;
        
        if (mScene != null) {
            mScene.Pause();
        }
    }
    
    public void Stop() {
        mPaused = true;
        
        if (mScene != null) {
            mScene.Stop();
        }
    }
    
    public void Reset() {
		mSimTime = 0.0f;
        if (mScene != null) {
			// Stops every iTween on the scene object and its children before the scene resets, so
			// running tweens stop moving objects after the reset.
			iTween.Stop(mScene.gameObject, true);
            mScene.Reset();
        }
    }
    
    void FixedUpdate() {
        if (mScene == null || mPaused) {
            return;
        }

		mSimTime += Time.fixedDeltaTime;

		mScene.Execute();
    }

    void Start() {
        if (mScene != null) {
            if (mPaused) {
                mScene.Pause();
            } else {
                mScene.Play();
            }
        }
    }

	public bool dispatchEvent(CSScriptableController sender, CSEventModel eventModel) {
		if (null == mScene || mPaused) {
			return false;
		}

		return mScene.dispatchEvent(sender, eventModel);
	}

	public bool HandleEvent(CSScriptableController scriptable, CSEventModel eventModel) {
		if (null == mScene || mPaused) {
			return false;
		}

		if (eventModel.eventType == CSEventType.Tap) {
            Messenger.Broadcast ("HandleTapEvent");
        }

		return mScene.HandleEvent(scriptable, eventModel);
	}
    
    public string SerializeCodeRepo() {
        JsonSerializerSettings settings = new JsonSerializerSettings();
        // TypeNameHandling.Objects writes type names, so polymorphic entries come back as their
        // concrete types; DeserializeCodeRepo must use the same setting to read them.
        settings.TypeNameHandling = TypeNameHandling.Objects;
        return JsonConvert.SerializeObject(mCodeRepo, Newtonsoft.Json.Formatting.Indented, settings);
    }
    
    public void DeserializeCodeRepo (string json) {
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.Objects;
        mCodeRepo = JsonConvert.DeserializeObject<CSCodeRepo>(json, settings);
        Messenger.Broadcast (NewCodeRepoEvent);
    }
}
