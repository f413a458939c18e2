/*
 * Scene root holding the level's rules and its scriptables. Inspector white lists decide which
 * commands, events, parameters and conditional categories are allowed, and per-event tables set
 * command limits and indents. Each lifecycle call (Play, Pause, Stop, Reset, Execute) is fanned
 * out to the scriptables found under this transform. Start stores every scriptable's reset
 * checkpoint and registers the scene with the processor. The scene also finds the nearest prop or
 * foo to a scriptable, caps props added through AddProp at 100, scores stars, and round-trips
 * placed scriptables plus the code repository through JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using FullInspector;

public class CSSceneController : BaseBehavior {

    /// <summary>
    /// Static, so it outlives this instance: Reload sets it and the next Start clears it.
    /// </summary>
    public static bool WasReloaded = false;

    /// <summary>
    /// Entry that, when present in a parameter type's white list, allows every value of that type.
    /// </summary>
    private const string AllParameters = "all";

    [Tooltip("White list of allowed command types for this mission level")]
    [SerializeField]
    protected List<CSCommandType> allowedCommands = new List<CSCommandType>();
    
    [Tooltip("White list of allowed event types for this mission level")]
    [SerializeField]
    protected List<CSEventType> allowedEvents = new List<CSEventType>();

    [Tooltip("White list of allowed parameters for this mission level")]
    [InspectorComment("Leave blank to allow all parameters. Or, choose a CSParameterType, then hit the '+' to add an array. Add an entry of 'all' to allow all parameters for this type." +
        "Add array entries for all the parameters that you want to include. Use the string value from the KeyValueLists found in CSParameterType. ")]
    [SerializeField]
    protected Dictionary<CSParameterType, string[]> allowedParameters;

    [SerializeField]
    [Tooltip("White list of allowed parameters for this mission level")]
    protected List<CSConditionalCategoryType> allowedConditionalCategories = new List<CSConditionalCategoryType>();

    [InspectorComment("Leave blank to allow full command tray. Or set an integer number of commands allowed")]
    [SerializeField]
    protected Dictionary<CSEventType, int> allowedCommandsPerEvent;

    [InspectorComment("Number of tile indents to show in each event row")]
    [SerializeField]
    protected Dictionary<CSEventType, int> indentsPerEvent;

    [Tooltip("Auto scroll to this event on scene start")]
    public CSEventType startOnEvent = CSEventType.Tap;
    public CSEventType scrollToEvent;

    [SerializeField]
    [Tooltip("Is the conditional available in this scene?")]
    protected bool conditionalAllowed;

    [Tooltip("Is the loop available in this scene?")]
    [SerializeField]
    protected bool loopAllowed;

    public AudioClip levelAudioClip;

    AudioSource mAudioSource;

    protected bool hasTutorial;

    public virtual int chapter { get { return 0; } }

	protected virtual Bounds GetClampBounds () {
		// Centre (0,5,0) with size 40 by 10 and zero depth, so the touch clamp spans x from -20 to
		// 20 and y from 0 to 10.
		return new Bounds (new Vector3 (0.0f, 5.0f, 0.0f), new Vector3 (40.0f, 10.0f, 0.0f));
	}

	public bool IsDirty {
        get {
            return mIsDirty;
        }
        set {
            mIsDirty = value;
        }
    }

    protected bool mIsDirty;

    [HideInInspector]
    public bool hasRunningCodeChanged;

    [HideInInspector]
    public bool shouldDoStarOverride;

    /// <summary>
    /// Starts at 1, adds one for completing under par and one for collecting all breadcrumbs, then
    /// subtracts one if the running code changed, never going below 1. For example, under par with
    /// changed code gives 1+1-1 = 1. The cast expects the global facade to be a MissionFacade and
    /// throws otherwise.
    /// </summary>
    public virtual int GetNumStars() {
        MissionFacade facade = (MissionFacade) CSFacade.Global;
        CSMissionController missionController = facade.missionController;

        int stars = 1;

        if (missionController.IsMissionCompletedUnderPar()) {
            stars++;
        }

        if (missionController.AllBreadcrumbsCollected()) {
            stars++;
        }

        if (hasRunningCodeChanged) {
            stars--;
        }

        stars = Math.Max(1, stars);

        return stars;
    }

    /// <summary>
    /// The scriptable type is not consulted here; only the scene-wide list decides, unless a
    /// subclass overrides this.
    /// </summary>
    public virtual bool IsCommandAllowed(CSScriptableType scriptableType, CSCommandType commandType) {
        return allowedCommands.Contains(commandType);
    }

    public virtual bool IsEventAllowed(CSScriptableType scriptableType, CSEventType eventType) {
        return allowedEvents.Contains(eventType);
    }

    public virtual bool IsConditionalCategoryAllowed(CSConditionalCategoryType categoryType)
    {
        return allowedConditionalCategories.Contains(categoryType);
    }
    
    /// <summary>
    /// Unlike IsParameterAllowed, a type whose white list is an empty array returns false here,
    /// meaning no parameter of that type is allowed.
    /// </summary>
    public virtual bool AnyParametersAllowed(CSParameterType parameterType) {
        if (allowedParameters == null) {
            // no white list, so all are allowed
            return true;
        }
        
        if (allowedParameters.Count == 0) {
            // no white list, so all are allowed
            return true;
        }
        
        if (allowedParameters.ContainsKey(parameterType)) {
            // get the white list for this parameter type
            var whiteList = allowedParameters[parameterType];
            return whiteList.Length > 0;
        } else {
            // no white list, so all are allowed
            return true;
        }
    }

	/// <summary>
	/// Matching is an exact, case-sensitive string comparison against the type's array; an array
	/// holding "all" admits any value, and an empty array admits none.
	/// </summary>
	public virtual bool IsParameterAllowed(string value, CSParameterType parameterType) {
		if (allowedParameters == null) {
			// no white list, so all are allowed
			return true;
		}
		
		if (allowedParameters.Count == 0) {
			// no white list, so all are allowed
			return true;
		}

		if (allowedParameters.ContainsKey(parameterType)) {			
			// get the white list for this parameter type
			var whiteList = allowedParameters[parameterType];
            
            // if there is an 'all' in the list, then just return true
            if (Array.IndexOf(whiteList, AllParameters) != -1) {
                return true;
            }
            
			int index = Array.IndexOf(whiteList, value);
			
			return index != -1;
		} else {
			// no white list, so all are allowed
			return true;
		}
	}

    public virtual bool IsConditionalAllowed() {
        return conditionalAllowed;
    }

    public virtual bool IsLoopAllowed() {
        return loopAllowed;
    }

    protected override void Awake() {
		base.Awake();

        // Gravity is global to the physics engine, so loading this scene sets it to -32 on y for
        // every body.
        Physics.gravity = Gravity;

        // Expects the main camera to carry an AudioSource; it is silenced here and started only in
        // Start when music is wanted.
        mAudioSource = Camera.main.GetComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
        mAudioSource.Stop();

        CSLoopModel.DefaultLoopIndex = 5;
    }

    /// <summary>
    /// Props in the order they were added; the oldest are destroyed first once more than MaxProps
    /// exist.
    /// </summary>
    List<GameObject> Props = new List<GameObject>();
    const int MaxProps = 100;
    public void AddProp(GameObject prop) {
        Props.Add(prop);

        // Removes from the front until at most 100 remain, so adding the 101st prop destroys the
        // first. Entries already destroyed elsewhere compare equal to null in Unity and are only
        // dropped from the list.
        while (Props.Count > MaxProps) {
            var deleteProp = Props[0];
            Props.RemoveAt(0);

            if (deleteProp != null) {
                GameObject.Destroy(deleteProp);
            }
        }
    }

    protected Vector3 Gravity = new Vector3(0.0f, -32.0f, 0.0f);

    protected virtual void Start () {
        CSTouchControl.ClampBounds = GetClampBounds ();
        StoreResetCheckpoint();
        // Registering with the processor is what lets its FixedUpdate start calling Execute on
        // this scene, once playback is unpaused.
        CSFacade.Global.processor.scene = this;

        if (CSConfig.wantMusic && levelAudioClip != null) {
            mAudioSource.clip = levelAudioClip;
            mAudioSource.loop = true;
            mAudioSource.Play();
        }

        WasReloaded = false;
    }

    public virtual void Reload() {
        WasReloaded = true;
    }

    public virtual void Exit() {

    }
    
    
    /// <summary>
    /// Searches this object and its children; callers pass true when disabled scriptables must be
    /// reached too, as the checkpoint, reset, clear and pause paths do.
    /// </summary>
    public CSScriptableController[] GetScriptables(bool includeInactive = false) {
        return GetComponentsInChildren<CSScriptableController>(includeInactive);
    }
    
    public CSFooController[] foos
    {
        get
        {
            // Includes inactive foos, unlike the active-only scriptable lookup used by Execute and
            // Play.
            return GetComponentsInChildren<CSFooController>(true);
        }
    }

    public int FooCount(CSFooType fooType) {
        int count = 0;

        foreach (var foo in foos) {
            if (fooType == CSFooType.Any || fooType == foo.fooType) {
                count++;
            }
        }

        return count;
    }

    public void StoreResetCheckpoint() {
        CSScriptableController[] scriptables = GetScriptables(true);
        foreach (CSScriptableController scriptable in scriptables) {
            scriptable.StoreResetCheckpoint();
        }
    }
    
    /// <summary>
    /// Called once per processor physics step; only active scriptables execute.
    /// </summary>
    public void Execute() {
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController scriptable in scriptables) {
            scriptable.Execute();
        }
    }
    
    public void Play() {
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController scriptable in scriptables) {
            scriptable.Play();
            // Each scriptable gets a start-scene event right after it is played, so its handler
            // for that event runs within the same call.
            HandleEvent(scriptable, new CSStartSceneEventModel());
        }
    }
    
    public virtual void Reset() {
        CSScriptableController[] scriptables = GetScriptables(true);
        foreach (CSScriptableController scriptable in scriptables) {
            scriptable.Reset();
        }
    }

    public virtual void Clear() {
        CSScriptableController[] scriptables = GetScriptables(true);
        foreach (CSScriptableController scriptable in scriptables) {
            // DestroyImmediate rather than Destroy, so the objects are gone before the repository
            // is cleared and this method returns.
            DestroyImmediate(scriptable.gameObject);
        }

        CSFacade.Global.processor.codeRepo.Clear();
    }

    public void Pause() {
        CSScriptableController[] scriptables = GetScriptables(true);
        foreach (CSScriptableController scriptable in scriptables) {
            scriptable.Pause();
        }
    }
    
    public void Stop() {
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController scriptable in scriptables) {
            scriptable.Stop();
        }
    }
    
    public CSPropController closestProp(CSScriptableController scriptable, 
                                        CSPropType propType = CSPropType.Any, 
                                        float distanceLimit = int.MaxValue) 
    {
        // The limit seeds the running minimum, so a candidate must be strictly closer than it; the
        // default of int.MaxValue leaves the search practically unlimited.
        float minDist = distanceLimit;
        CSPropController closestProp = null;
        
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController other in scriptables) {
            // Skips non-props, the asking scriptable itself, the prop it holds, props without a
            // rigidbody, props held by anyone, and props of another type unless Any was asked.
            CSPropController prop = other.gameObject.GetComponent<CSPropController>();
            if (prop == null) {
                continue;
            }
            
            if (other == scriptable) {
                continue;
            }
            
            if (prop == scriptable.holdingProp) {
                continue;
            }

            if (prop.GetComponent<Rigidbody>() == null) {
                continue;
            }
            
            if (prop.isHeld()) {
                continue;
            }
            
            if (propType != CSPropType.Any && 
                prop.propModel.propType != propType) 
            {
                continue;
            }
            
            // Distance runs centre to centre between transforms; on a tie the first prop found is
            // kept.
            float distance = Vector3.Distance(scriptable.gameObject.transform.position, other.gameObject.transform.position);
            if (distance < minDist) {
                minDist = distance;
                closestProp = prop;
            }
        }
        
        return closestProp;
    }
    
    public CSFooController closestFoo(CSScriptableController scriptable, 
                                      CSFooType fooType = CSFooType.Any, 
                                      float distanceLimit = int.MaxValue) 
    {
        float closestDist = distanceLimit;
        CSFooController closestFoo = null;
        
        foreach (CSFooController foo in foos) {
            // Skips the asking scriptable's own foo component, if it has one.
            if (foo == scriptable.gameObject.GetComponent<CSFooController>()) {
                continue;
            }
            
            if (fooType != CSFooType.Any && fooType != foo.fooType) {
              continue;  
            }
            
            float distance = Vector3.Distance(scriptable.transform.position, foo.transform.position);
            if (distance < closestDist) {
                closestDist = distance;
                closestFoo = foo;
            }
        }
        
        return closestFoo;
    }
    
    /// <summary>
    /// True only when every active scriptable reports completion; a scene with no active
    /// scriptables counts as completed.
    /// </summary>
    public bool isExecutionCompleted() {
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController scriptable in scriptables) {
            if (!scriptable.isExecutionCompleted()) {
                return false;
            }
        }
        
        return true;
    }
    
    public bool dispatchEvent(CSScriptableController sender, CSEventModel eventModel) {
        bool dispatched = false;
        
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController scriptable in scriptables) {
            // Every scriptable is offered the event, with no stop at the first taker; the result
            // is true if any of them accepted it.
            if (scriptable.dispatchEvent(sender, eventModel)) {
                dispatched = true;
            }
        }
        
        return dispatched;
    }
    
    public bool HandleEvent(CSScriptableController scriptable, CSEventModel eventModel) {       
        bool handledEvent = scriptable.HandleEvent(eventModel);

        // The broadcast reports whether the repository holds code for this scriptable type and
        // event, regardless of whether the scriptable handled it.
        bool ranEvent = CSFacade.Global.processor.codeRepo.HasCodeForEvent(scriptable.scriptableType, eventModel.eventType);
        Messenger.Broadcast<CSScriptableType, CSEventType, bool>(CSFacade.EventExecutedNotification, scriptable.scriptableType, eventModel.eventType, ranEvent);

        return handledEvent;
    }

    public string SerializeScene() {
        CSSceneModel model = new CSSceneModel();
        
        CSScriptableController[] scriptables = GetScriptables(false);
        foreach (CSScriptableController scriptable in scriptables) {
            // Spawned scriptables are left out, so only scriptables placed in the scene are saved.
            if (scriptable.model.Spawned) {
                continue;
            } 

            CSScriptableView view = scriptable.view;
            Transform viewTransform = view.transform;
            // Nine floats: world position xyz, world Euler rotation xyz in degrees, then local
            // scale xyz.
            scriptable.model.data.posHprScale = new List<float>() { 
                viewTransform.position.x, viewTransform.position.y, viewTransform.position.z,
                viewTransform.rotation.eulerAngles.x, viewTransform.rotation.eulerAngles.y, viewTransform.rotation.eulerAngles.z,
                viewTransform.localScale.x, viewTransform.localScale.y, viewTransform.localScale.z
            };
                
            model.scriptables.Add(scriptable.model.data);
        }

        // The live repository object is serialized alongside the scriptables, with type names so
        // polymorphic entries round-trip.
        model.codeRepo = CSFacade.Global.processor.codeRepo;
        
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.Objects;
        return JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented, settings);
    }
    
    public void DeserializeScene(string json) {
        if (string.IsNullOrEmpty (json)) {
            Debug.LogWarning ("Empty scene");
            return;
        }

        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.Objects;
        CSSceneModel model = JsonConvert.DeserializeObject<CSSceneModel>(json, settings);

        // A scene saved without a repository gets a fresh empty one. Unlike DeserializeCodeRepo,
        // this path broadcasts no NewCodeRepoEvent.
        CSFacade.Global.processor.codeRepo = model.codeRepo != null ? model.codeRepo : new CSCodeRepo();
 
        foreach (CSScriptableModelData data in model.scriptables) {
            var prefabPath = CSScriptableTypeUtility.GetResourcePath(data.scriptableType);
            // Scriptable types with no resource path are skipped rather than instantiated.
            if(prefabPath.Length == 0) {
                continue;                
            }
            // Each prefab is loaded from Resources and parented under the scene so GetScriptables
            // finds it, then given its saved data.
            GameObject scriptable = Instantiate(Resources.Load(prefabPath, typeof(GameObject))) as GameObject;
            scriptable.transform.parent = this.transform;
            CSScriptableController controller = scriptable.GetComponent<CSScriptableController>();
            controller.ApplyData(data);
        }
    }

    public int GetNumAllowedCommandsForEvent(CSEventType eventType) {
        int numberOfAllowedCommands;

        if (allowedCommandsPerEvent != null && allowedCommandsPerEvent.TryGetValue(eventType, out numberOfAllowedCommands)) {
            return numberOfAllowedCommands;
        }

        // Default used when the dictionary is missing or has no entry for the event type.
        return 7;
    }

    public int GetNumTileIndentsForEvent(CSEventType eventType)
    {
        int numberOfAllowedIndents;
        
        if (indentsPerEvent != null && indentsPerEvent.TryGetValue(eventType, out numberOfAllowedIndents)) {
            return numberOfAllowedIndents;
        }
        
        return 0;
    }
}
