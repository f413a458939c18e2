/*
 * Drives one scriptable object in the scene. It builds a sequence controller for each generic
 * event link from the code repository, matches incoming events against those links, and runs the
 * matched sequences through a call stack of entries. HandleEvent queues an entry through a
 * coroutine that pushes it after a delay. Execute, called from outside, advances the top entry and
 * starts a pop coroutine once the entry is empty, and mEventTransitioning blocks Execute while a
 * push or pop is waiting. Around this it raises see and bump events, clamps health, runs a death
 * coroutine, restores checkpoint transforms, freezes or releases the Rigidbody and can turn the
 * object into the player character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CSScriptableController : MonoBehaviour {

	// Bored time in seconds (for now anyway)
    private const float mBoredTime = 60.0f;
	
	// Ray cast length for detecting nearby objects
	private const float mRayCastLength = 5.0f;
	
	public CSScriptableController()
	{}
	
	/// <summary>
	/// Holds the enumerator started by Death so that CancelDeathSequence can stop that same
	/// coroutine; it stays null until Death is first called.
	/// </summary>
	private IEnumerator mDeathSequence;
	
    // Mask to do ground check against.
    //
    private LayerMask mGroundCheckLayerMask;

    /// <summary>
    /// Only stores the flag in mUseGravity; the Rigidbody picks it up the next time PlayPhysics
    /// runs, not when it is set.
    /// </summary>
    public bool useGravity
    {
        get { return mUseGravity; }
        set { mUseGravity = value; }
    }
    private bool mIsKinematic;
    /// <summary>
    /// Only stores the flag in mIsKinematic; PlayPhysics writes it to the Rigidbody, while
    /// PausePhysics forces kinematic without touching it.
    /// </summary>
    public bool isKinematic
    {
        get { return mIsKinematic; }
        set { mIsKinematic = value; }
    }

	[HideInInspector]
	public CSCommandType previousLoopCommandType;
	
	[HideInInspector]
	public CSCommandType nextLoopCommandType;
	
	[HideInInspector]
	public bool isExecutingLoop = false;
	
    /// <summary>
    /// Read without null checks by Start, health, event and collision code, so it must be assigned
    /// before Start runs.
    /// </summary>
    public CSScriptableModel model;
	
	[HideInInspector]
    public CSPropController holdingProp = null;

    /// <summary>
    /// Both maps are keyed by the same event link models: AddEvent fills both together and
    /// ResetEvents and ApplyData clear both, so a link found in one can be looked up in the other.
    /// </summary>
    private Dictionary<CSEventLinkModel, CSSequenceController> mEventControllers;
    private Dictionary<CSEventLinkModel, CSEventLinkController> mEventLinkControllers;

    /// <summary>
    /// Set only by StoreResetCheckpoint; Reset destroys any object for which it is still false.
    /// </summary>
    protected bool mWasPresentAtCheckpoint = false;

    // Variables to keep track of position/scale/rotation at last checkpoint 
    protected Vector3 mResetPosition = Vector3.zero;
    protected Vector3 mResetLocalScale = Vector3.one;
    protected Quaternion mResetRotation = Quaternion.identity;

	// Ray cast results
	private RaycastHit[] mRayHits;

    /// <summary>
    /// Becomes true at the end of Start, after the generic events are built and any player setup is
    /// done.
    /// </summary>
    public bool IsStarted { get { return mIsStarted; } }
    private bool mIsStarted = false;


	[HideInInspector]
	private bool mIsInvincible;
	public bool isInvincible
	{
		get { return mIsInvincible; }
		set { mIsInvincible = value; }
	}


    private bool mUseGravity = true;
	
	public virtual bool editable
	{
		get { return true; }
	}
	
	// Draggable indicates that a CSScriptable can be dragged in the editor.
	public virtual bool draggable
	{
		// True only when the global facade exists and the editor is in sandbox mode.
		get { return CSFacade.Global != null && CSFacade.Global.editorController.isSandbox; }
	}
	
	
	public bool isPlayer
	{
		get { return gameObject.tag == "Player"; }
	}
	
	public bool isGlitch
	{
		get { return model.scriptableType == CSScriptableType.Glitch; }
	}

	void Awake() 
	{
		// Three layer bits are ORed into one mask; IsGrounded's overlap test ignores colliders on
		// any other layer.
		mGroundCheckLayerMask = 1 << LayerMask.NameToLayer("Default")
                    |    1 << LayerMask.NameToLayer("Foo")
                    |    1 << LayerMask.NameToLayer("PropCollide"); // For foos on platforms

        // Created in Awake so that the maps and the stack exist before Start calls ResetEvents.
        mEventControllers = new Dictionary<CSEventLinkModel, CSSequenceController>();
        mEventLinkControllers = new Dictionary<CSEventLinkModel, CSEventLinkController>();
		mCallStack = new Stack<CallStackEntry>();
        // Starts the boredom timer from the current simTime.
        NotBored();

        // Copies the Rigidbody's starting flags so that PlayPhysics can put them back after
        // PausePhysics has overwritten them on the Rigidbody.
        if(GetComponent<Rigidbody>())
        {
            mUseGravity = GetComponent<Rigidbody>().useGravity;
            mIsKinematic = GetComponent<Rigidbody>().isKinematic;
        }
	}
	
	public CSScriptableView view
	{
		get { return GetComponent<CSScriptableView>(); }
	}

	void Start () 
	{
		
		// This can be created dynamically in Sandbox so we need to listen for this message.
        Messenger.AddListener("NewCodeRepoEvent", ResetEvents);

        // Builds the generic event links right away, as well as on every later NewCodeRepoEvent.
        ResetEvents();

		Messenger.AddListener(CSFacade.MissionCompleteNotification, MissionCompleteCallback);

        // A PlayerNumber of zero or less leaves the object as a non-player.
        if (model.data.PlayerNumber > 0)
            BecomePlayer(model.data.PlayerNumber);

        mIsStarted = true;
	}


    /// <summary>
    /// Empties both link maps and the call stack, then calls AddEvent once for each generic event
    /// type, so the maps end up holding exactly one link per generic event.
    /// </summary>
    private void ResetEvents()
    {
        mEventControllers.Clear();
        mEventLinkControllers.Clear();
        mCallStack.Clear();

        foreach(CSEventType genericEventType in CSScriptableGlobals.GenericEvents)
        {
            AddEvent(genericEventType);
        }
    }

    public IEnumerable<CSEventLinkModel> GetEventLinkModels()
    {
        // Returns the map's live key collection rather than a copy; HandleEvent iterates it
        // directly.
        return mEventLinkControllers.Keys;
    }
	
	#region Methods to deal with player health
	
	/**
	 * Death method
	 * 
	 * 
	 * 
	 * hideObject - true if we need to hide and destroy this object( we clone object on spawn point) 
	 * 
	 * 
	 * 
	 * 
	 * */
	private IEnumerator DeathSequence( bool hideObject ) {
		
		// Physics is paused and the collider disabled so that the dying object stops moving and
		// takes no further hits during the one-second wait.
		view.controller.PausePhysics();
		view.GetComponent<Collider>().enabled = false;

		CSFacade.Global.PlayOneShot( CSFacade.Global.fxSpawner.Stomp );
		
		// Flattens the object to a tenth of its height, (1, 0.1, 1), before it is hidden.
		if( hideObject )
			view.transform.localScale = new Vector3( 1.0f, 0.1f, 1.0f );
		
		// The coroutine runs on the view, so CancelDeathSequence stops it through the view as
		// well.
		yield return new WaitForSeconds( 1.0f );
		
		if( hideObject )
			view.gameObject.SetActive(false );
	}
	
	/***
	 * Modify player health value
	 * @param value 
	 * 
	 *	value -  can be negative and positive
	 * */
	public int ModifyHealth( int value ) {
		
		// Clamps to the range 0..MaxHealth. With Health 3 and MaxHealth 5: +4 gives 7 > 5, so 5;
		// -10 gives -7 < 0, so 0; -1 gives 2.
		if( model.Health + value > model.MaxHealth ) {
			
			model.Health = model.MaxHealth; 
		}
		else if( model.Health + value < 0 ) {
			
			model.Health = 0;
		}
		else {
			
			model.Health += value;
		}
		
		return model.Health;
	}

	public void Death( bool hideObject )
	{
		// Each call replaces the stored enumerator, so CancelDeathSequence can only stop the most
		// recent sequence.
		mDeathSequence = DeathSequence( hideObject );
		view.StartCoroutine(mDeathSequence);
	}
	
	public void CancelDeathSequence()
	{
		// The null check covers the case where Death has never been called.
		if( mDeathSequence != null )
		{
			view.StopCoroutine(mDeathSequence);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Removes both listeners that Start added, so destroyed objects no longer receive messages.
	/// </summary>
	public virtual void OnDestroy()
	{
		// Remove the event subscriptions.
		Messenger.RemoveListener(CSFacade.MissionCompleteNotification, MissionCompleteCallback);

        Messenger.RemoveListener("NewCodeRepoEvent", ResetEvents);
	}
	
	protected virtual void MissionCompleteCallback()
	{
	}

    public bool isFull(CSEventLinkModel eventLinkModel) 
    {
        // Uses the map indexer, so a link that has not been added through AddEvent throws
        // KeyNotFoundException.
        return mEventControllers[eventLinkModel].isFull();
    }

	public bool isExecutionCompleted()
	{
		// Execution counts as complete only when no call stack entry remains, including entries
		// waiting on lower levels.
		if (mCallStack.Count != 0)
			return false;
		
		return true;
    }

	// Record this position and rotation and use this when resetting level
	public void StoreResetCheckpoint()
	{
		// Reset restores these values and destroys objects for which this method was never called.
		mWasPresentAtCheckpoint = true;
		mResetPosition = transform.position;
		mResetLocalScale = transform.localScale;
        mResetRotation = transform.rotation;
    }
	
	public CSFooStateMachine FSMEntity
	{
		get { return gameObject.GetComponent<CSFooStateMachine>(); }
	}
	
	public CSScriptableType scriptableType
	{
		get { return model.scriptableType;}
	}
		
	public CSFooController closestFoo(CSFooType fooType = CSFooType.Any, float distanceLimit = int.MaxValue)
	{
		// The int.MaxValue default converts to a float, so distance is effectively unlimited
		// unless a limit is passed.
		return CSFacade.Global.processor.scene.closestFoo(this, fooType, distanceLimit);
	}
	
	public CSPropController closestProp(CSPropType propType = CSPropType.Any, float distanceLimit = int.MaxValue)
	{
		return CSFacade.Global.processor.scene.closestProp(this, propType, distanceLimit);
	}


    /// <summary>
    /// Checks only the first link found for the event type. It returns true only if that link's
    /// sequence holds at least one executable, so an empty handler counts as not listening.
    /// </summary>
    public bool ListeningForEventType(CSEventType eventType)
    {
        foreach (KeyValuePair<CSEventLinkModel, CSSequenceController> kvp in mEventControllers)
        {
            if (kvp.Key.eventModel.eventType == eventType)
                return ((CSSequenceModel)kvp.Value.model).executables.Count > 0;
        }
        return false;
    }
	
	/// <summary>
	/// Holds the scriptable objects hit by the previous raycast; TestSeenObjects replaces it
	/// wholesale on each run.
	/// </summary>
	List<GameObject> mLastSeenObjects = new List<GameObject>();
	
	public void ClearLastSeen()
	{
		mLastSeenObjects.Clear();
	}
	
	private void TestSeenObjects()
	{
		if( CSFacade.Global.processor.paused ) return;

		// Get center of scriptable cube
		Vector3 rayStart = transform.position;
		// Starts the ray half a unit above the transform position.
		rayStart.y += 0.5f;
	
		// Cast ray in view direction
		mRayHits = Physics.RaycastAll(rayStart, transform.forward, mRayCastLength);
		List<GameObject> hitList = new List<GameObject>();
		
		// Test if any object hit is in our seen objects list
		foreach (RaycastHit hit in mRayHits)
		{
			// Hits without a CSScriptableController are neither reported nor tracked.
			CSScriptableController opponent = hit.transform.gameObject.GetComponent<CSScriptableController>();
			if (opponent == null)
				continue;
			
			hitList.Add(hit.transform.gameObject);
			
			// Notify of newly seen objects
			if (!mLastSeenObjects.Contains(hit.transform.gameObject))
			{
				CSSeeEventModel seeData = new CSSeeEventModel(opponent.model.scriptableType);
				seeData.objectLooking = gameObject;
				seeData.objectSeen = hit.transform.gameObject;
				seeData.objectSeenTime = DateTime.Now;
				CSFacade.Global.processor.HandleEvent(this, seeData);
			}
		}
		
		// Replacing the list forgets objects that are no longer hit.
		mLastSeenObjects = hitList;
	}

    //
    // Held props
    //

    public void holdProp(CSPropController prop)
    {
        if (prop == null)
            return;

        // Any prop already held is detached with a forward vector scaled by 10 before the new prop
        // is attached.
        if (holdingProp != null)
        {
            holdingProp.detach(transform.forward * 10);
        }
        prop.attach(this);
    }
	
	
	// Add a new event to the controller.
    public void AddEvent(CSEventType eventType)
    {
        // The repository supplies the link model, and a link controller and a sequence controller
        // are built for it. Dictionary.Add throws ArgumentException if the same link is already
        // registered.
        CSEventLinkModel eventLink = CSFacade.Global.processor.codeRepo.AddEventLink(scriptableType, eventType, true);

        CSEventLinkController eventLinkController = new CSEventLinkController(eventLink);
        mEventLinkControllers.Add(eventLink, eventLinkController);

        CSSequenceController eventController = eventLink.sequenceModel.CreateController(view, eventLinkController) as CSSequenceController;
        mEventControllers.Add(eventLink,eventController);
    }

    public void ChangeEventType(CSEventLinkModel eventLink, CSEventModel newEventModel)
    {
        // Only the link's event model is swapped; the controllers stay keyed by the same link, so
        // HandleEvent matches against the new model on its next call.
        eventLink.eventModel = newEventModel;
    }


    public bool HasExecutable(CSEventLinkModel eventLink, CSExecutableModel executableModel)
    {
        CSSequenceController controller = mEventControllers[eventLink];
        return controller.HasChildModel(executableModel);
    }

    /// <summary>
    /// Restores the checkpoint transform, re-enables the collider and refills health. Stop also
    /// clears the call stack and pauses physics, so the object stays frozen until Play is called.
    /// </summary>
    public virtual void Reset()
    {
        // Destroy the game object if we are not in the set for this level
        if (!mWasPresentAtCheckpoint)
        {
            transform.parent = null;
            Destroy(gameObject);
        }
        
		this.gameObject.SetActive(true);

        Stop();

        // Put position scale and rotation back to values last seen at checkpoint
        transform.position = mResetPosition;
        transform.localScale = mResetLocalScale;
        transform.rotation = mResetRotation;

        // Turn collider back on
        if (GetComponent<Collider>())
            GetComponent<Collider>().enabled = true;

        // Set health back to full
        model.Health = model.MaxHealth;
    }


    /// <summary>
    /// Pause and Play only freeze or release physics; unlike Stop, they leave the call stack and
    /// running sequences untouched.
    /// </summary>
    public void Pause()
    {
        PausePhysics();
    }
	
	public void Play()
	{
		PlayPhysics();
	}

    public void Stop()
    {
		// A push or pop still waiting out its delay would act on the cleared stack.
		StopAllCoroutines();
		// Stopped push or pop coroutines never reach the lines that clear this flag, so it is
		// cleared here; otherwise Execute would return early indefinitely.
		mEventTransitioning = false;
		if( mCallStack.Count > 0 ) {
			
			// Stop is called only on the executables of the top entry, and then the whole stack is
			// cleared.
			CallStackEntry topEntry = mCallStack.Peek();
			foreach (CSExecutableController executable in topEntry.executables)
			{
				executable.Stop();
			}
	        mCallStack.Clear();
		}
        PausePhysics();
    }

    /// <summary>
    /// Freezes the Rigidbody as kinematic with gravity and collisions off. Velocities are zeroed
    /// only while it is still non-kinematic, and the stored flags are left as they are for
    /// PlayPhysics.
    /// </summary>
    public virtual void PausePhysics()
    {
        Rigidbody rigidBody = GetComponent<Rigidbody>();
        if (rigidBody != null)
        {
            if (!rigidBody.isKinematic)
            {
                rigidBody.velocity = Vector3.zero;
                rigidBody.angularVelocity = Vector3.zero;
            }

            rigidBody.isKinematic = true;
            rigidBody.useGravity = false;
            rigidBody.detectCollisions = false;
        }
    }

	/// <summary>
	/// Reverses PausePhysics: it writes the stored kinematic and gravity flags back to the
	/// Rigidbody and turns collision detection back on.
	/// </summary>
	protected virtual void PlayPhysics()
	{
	    if (GetComponent<Rigidbody>())
	    { 
            // After a PausePhysics call the body is already kinematic, so velocities are zeroed
            // here only if it was still live.
            if (!GetComponent<Rigidbody>().isKinematic)
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            }
	        GetComponent<Rigidbody>().isKinematic = mIsKinematic;
	        GetComponent<Rigidbody>().useGravity = mUseGravity;
	        GetComponent<Rigidbody>().detectCollisions = true;
	    }
	}

    void OnDrawGizmosSelected()
    {
        // Draws the same sphere that IsGrounded tests, for display in the editor.
        Vector3 checkPos = new Vector3(transform.position.x, GetComponent<Collider>().bounds.min.y + 0.1f, transform.position.z);

        float radius = 0.2f;

        Gizmos.DrawSphere(checkPos, radius);
    }

    
    /// <summary>
    /// Static, so every instance shares one buffer; it is only written and read inside a single
    /// IsGrounded call.
    /// </summary>
    private static Vector3 mGroundCheckPos = new Vector3();
    
    /// <summary>
    /// Returns false when there is no Rigidbody or when it is kinematic, which includes any paused
    /// object.
    /// </summary>
    public bool IsGrounded()
    {
        if (GetComponent<Rigidbody>() == null)
            return false;

        if (GetComponent<Rigidbody>().isKinematic)
        {
            return false;
        }

        // The sphere of radius 0.2 is centred 0.1 above the collider's lowest point. For example,
        // with bounds.min.y at 2 it spans y 1.9 to 2.3, so it catches surfaces just below the
        // feet.
        mGroundCheckPos.Set(transform.position.x, GetComponent<Collider>().bounds.min.y + 0.1f, transform.position.z);

        float radius = 0.2f;

        Collider[] cols = Physics.OverlapSphere(mGroundCheckPos, radius, mGroundCheckLayerMask);
        // Any non-trigger collider on the masked layers that does not belong to this object counts
        // as ground.
        foreach (Collider col in cols)
        {
            //skip self
            if (col.gameObject == gameObject)
                continue;

            if (col.isTrigger)
                continue;


            return true;
                
        }

        return false;
    }

    // Slam character to ground
    public void SnapToGround()
    {
        RaycastHit hit = new RaycastHit();
        // Casts straight down from the collider centre and moves the transform pivot to the hit
        // point; if nothing is hit, the position stays unchanged.
        Vector3 center = GetComponent<Collider>().bounds.center;
        if (Physics.Raycast(center, new Vector3(0, -1.0f, 0), out hit))
            transform.position = hit.point;
    }

    /// <summary>
    /// Raycasting for SeeObject happens only while a SeeObject handler with executables exists.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (CSFacade.Global.processor.paused)
            return;

        // Test if this character can see anyone
        if (ListeningForEventType(CSEventType.SeeObject))
        {
            TestSeenObjects();
        }
    }

    protected void Update()
    {
        // Fires once per idle stretch. For example, with mLastNotBored at 10 and simTime at 70.5,
        // the gap of 60.5 exceeds 60 and Bored runs; mBored then blocks repeat calls until
        // NotBored resets it.
        if (mBored == false && CSProcessor.simTime - mLastNotBored > mBoredTime)
            Bored();
    }

    public void NotBored()
    {
        mBored = false;
        mLastNotBored = CSProcessor.simTime;
    }

    /// <summary>
    /// Virtual hook; the base version only sets the flag.
    /// </summary>
    protected virtual void Bored()
    {
        mBored = true;
    }



    private float mLastNotBored;
    private bool mBored;

    /// <summary>
    /// One handled event: its type and the sequence controllers it started. Execute removes
    /// controllers from the list as they finish.
    /// </summary>
    private class CallStackEntry
    {
        public CSEventType eventType;
        public List<CSExecutableController> executables = new List<CSExecutableController>();
    }

    
    // Push each command along the queue, advancing it.
    //
    public void Execute()
    {
        // While a push or pop coroutine is waiting out its delay, nothing on the stack advances.
        if (mEventTransitioning)
            return;

        if (mCallStack.Count > 0)
        {
        
    		CallStackEntry topEntry = mCallStack.Peek();

            // Execute each command at the top of the stack.  Remove them when finished.
            for(int i = topEntry.executables.Count-1; i >= 0; i--) {
                CSExecutableController exec = topEntry.executables[i];
                // StartExecution runs once per controller, on the first step; later steps only
                // call Execute.
                if (!exec.hasExecuted)
                {
                    NotBored();
                    exec.StartExecution();
                    exec.hasExecuted = true;
                }
                
                exec.Execute();
                
                if (exec.IsDone()) {
                    NotBored();
                    exec.FinishExecution();
                    topEntry.executables.RemoveAt(i);
                }
            }

            if (topEntry.executables.Count == 0)
            {
                // The coroutine runs synchronously up to its first yield, so the entry is already
                // popped and mEventTransitioning is already set when StartCoroutine returns.
                StartCoroutine(PopFromCallStack());

                // Reset the last seen objects when a sequence ends
                if (topEntry.eventType == CSEventType.SeeObject)
                    ClearLastSeen();
            }
        }
    }

    public CSEventType GetCurrentExecutingEventType()
    {
        if (mCallStack.Count > 0)
        {
            CallStackEntry topEntry = mCallStack.Peek();
            return topEntry.eventType;
        }
        // None is returned when no entry is on the stack.
        return CSEventType.None;
    }

    /// <summary>
    /// Static, so the setting is shared by every instance; HandleEvent reads it before matching.
    /// </summary>
    private static bool AllowInterruptEvents = false;

	
	// These are the only events that delay processing
	private static List<CSEventType> mEventsWithDelay = new List<CSEventType> {CSEventType.BumpObject, CSEventType.SeeObject, CSEventType.ShoutEvent };

	public bool dispatchEvent(CSScriptableController sender, CSEventModel eventModel) 
	{
        // The sender is ignored; only the event model is passed on.
        return HandleEvent(eventModel); 
	}

    public bool HandleEvent(CSEventModel eventModel)
    {
        // With interrupts off, an event of the same type as the top entry is dropped, for example
        // a second bump while a bump sequence runs. An event of another type is pushed on top and
        // takes over execution.
        if (AllowInterruptEvents == false &&
            eventModel.eventType == GetCurrentExecutingEventType())
            return false;

        bool anyMatched = false;
        CSSequenceController controller;
        CallStackEntry pendingEntry = null;
        
        // Every link whose event qualifies is reset and added to one shared entry. For example,
        // two matching bump links produce a single entry holding two controllers. The method
        // returns false when nothing matches.
        foreach (CSEventLinkModel eventLink in GetEventLinkModels())
        {
            if (eventLink.eventModel.isQualifiedMatch(eventModel))
            {
                CSAnalytics.EventHandled(eventModel.eventType);
                CSEventLinkContext eventLinkContext = mEventLinkControllers[eventLink].context;
                eventLinkContext.eventReceivedTime = DateTime.Now;
                // The event data is handed to the link's context, which was just stamped with the
                // receive time.
                eventModel.assignContext(eventLinkContext);
                controller = mEventControllers[eventLink];
                // Queue up the sequence
                controller.Reset();

                if (pendingEntry == null)
                {
                    pendingEntry = new CallStackEntry();
                    pendingEntry.eventType = eventModel.eventType;
                    // The coroutine holds this same entry object, so controllers added later in
                    // the loop are still part of the entry that gets pushed.
                    StartCoroutine(PushOnCallStack(pendingEntry));
                }
                pendingEntry.executables.Add(controller);

                anyMatched = true;
            }
        }

        return anyMatched;
    }

    private Stack<CallStackEntry> mCallStack;
    private bool mEventTransitioning = false;

    /// <summary>
    /// Delays apply only in mission mode. With an empty stack, the entry is pushed at once and
    /// followed by a 0.1 s wait. With a running entry, there is an unhighlight, a 0.9 s wait, the
    /// push, a highlight and another 0.9 s wait, 1.8 s in all. In sandbox mode each wait is zero
    /// seconds.
    /// </summary>
    private IEnumerator PushOnCallStack(CallStackEntry entry)
    {
        float delay = 0.0f;
        // don't have the delay in sandbox mode?
        if (CSFacade.Global.editorController.isMission)
            // we want a smaller delay when starting a brand new stack
            delay = mCallStack.Count > 0 ? mEventChangeDelay : mEventStartDelay;

        // Execute is blocked from this point until the final wait is over.
        mEventTransitioning = true;

        if (mCallStack.Count > 0)
        {
            // there was a currently executing event, so unhighlight that first
            CallStackEntry previousEntry = mCallStack.Peek();
            CSFacade.Global.codeEditor.UnhighlightEvent(view, previousEntry.eventType);
            yield return new WaitForSeconds(delay);
        }
        // put the new event on the stack
        mCallStack.Push(entry);
        CSFacade.Global.codeEditor.HighlightEvent(view, entry.eventType, true); // highlight in viewer
        yield return new WaitForSeconds(delay);

        mEventTransitioning = false;
    }

    private IEnumerator PopFromCallStack()
    {
        // In mission mode there is a 0.9 s wait after unhighlighting the finished entry, plus
        // another 0.9 s when an older entry is highlighted again.
        float delay = CSFacade.Global.editorController.isMission ? mEventChangeDelay : 0.0f;

        mEventTransitioning = true;
        // unhighlight the current event
        CallStackEntry previousEntry = mCallStack.Pop();
        CSFacade.Global.codeEditor.UnhighlightEvent(view, previousEntry.eventType);
        yield return new WaitForSeconds(delay);

        if (mCallStack.Count > 0)
        {
            // there is a new event on the stack, so highlight it
            CallStackEntry nextEntry = mCallStack.Peek();
            CSFacade.Global.codeEditor.HighlightEvent(view, nextEntry.eventType, false);
            yield return new WaitForSeconds(delay);
        }
        mEventTransitioning = false;
    }
	
	// how long to wait between event handlers
	private float mEventChangeDelay = 0.9f;
	// how long to wait after a new stack is created before highlighting
	private float mEventStartDelay = 0.1f;
	

	
    // Override and restore scriptable data from StudioLevel.
    public void ApplyData(CSScriptableModelData newData) 
    {
        // A type mismatch is only logged; the data is applied anyway.
        if (newData.scriptableType != model.scriptableType)
        {
            Debug.LogWarning("Mismatched data? " + newData.scriptableType + " != " + model.scriptableType);
        }

        model.data = newData;
        view.ApplyPosHprScale(newData.posHprScale);

        if (newData.PlayerNumber > 0)
            BecomePlayer(newData.PlayerNumber); 

        // clear the code so it can be restored
        mEventControllers.Clear();
        mEventLinkControllers.Clear();
        mCallStack.Clear();
    }

    private void BreakCrates(GameObject other)
    {
        // Breaks the other object only if this model breaks crates and the other object carries a
        // CSWoodCrate.
        if(model.BreaksCrates)
        {
            CSWoodCrate woodCrate = other.GetComponent<CSWoodCrate>();
            if (woodCrate)
                woodCrate.BreakAndDestroy();
        }
    }

    /// <summary>
    /// Sustained contact only breaks crates; it never raises a bump event.
    /// </summary>
    public void HandleCollisionStay(GameObject other, Vector3 collisionPosition, Vector3 relativeVelocity)
    {
        // perhaps return without processing collision
        // since this character is paused (could resume?)
        if (CSFacade.Global.processor.paused)
            return;
        
        BreakCrates(other);         
    }
    
    public void HandleCollision(GameObject other, Vector3 collisionPosition, Vector3 relativeVelocity)
    {
        // perhaps return without processing collision
        // since this character is paused (could resume?)
        if (CSFacade.Global.processor.paused)
            return;

        BreakCrates(other);

        // The opponent is looked up through the parent chain, so a hit on a child collider still
        // finds its scriptable root.
        CSScriptableController opponent = other.GetComponentInParent<CSScriptableController>();
        if (opponent == null)
            return;
        
		// Always send bump reaction even if event code is not set
        other.SendMessage("BumpReaction", SendMessageOptions.DontRequireReceiver);

        if (ListeningForEventType(CSEventType.BumpObject) || CSFacade.Global.processor.scene.chapter == 4)
        {

            CSBumpEventModel eventModel = new CSBumpEventModel(opponent.model.scriptableType);
            eventModel.objectBumping = gameObject;
            eventModel.objectBumped = other;
            eventModel.bumpedTime = DateTime.Now;
            // A unit vector pointing from the other object toward this one.
            eventModel.direction = (transform.position - other.transform.position).normalized;
            eventModel.position = collisionPosition;
            
            // test event immediately
            bool handled = CSFacade.Global.processor.HandleEvent(this, eventModel);
            
            view.ShowBumpEffect(collisionPosition, relativeVelocity, handled);
        }
    }

	protected void OnCollisionEnter(Collision other) 
	{
        // Only the first contact point of the collision is passed on.
        HandleCollision(other.gameObject, other.contacts[0].point, other.relativeVelocity);
	}
    protected void OnCollisionStay(Collision other)
    {
        HandleCollisionStay(other.gameObject, other.contacts[0].point, other.relativeVelocity);
    }

	// Manage player
	public void StopBeingPlayer()
	{
		gameObject.tag = "Untagged";
        CharacterMotor cm = gameObject.GetComponent<CharacterMotor>();
        if (cm != null)
        {
            GameObject.Destroy(cm);
        }
        PlayerMove pm = gameObject.GetComponent<PlayerMove>();
        if (pm != null)
        {
            StudioEditorController studioController = CSFacade.Global.editorController as StudioEditorController;
            if (studioController.Player == pm)          
                studioController.Player = null;

            GameObject.Destroy(pm);
        }
	}
	
    public void BecomePlayer(int playerNum)
    {
        StudioEditorController studioController = CSFacade.Global.editorController as StudioEditorController;
	    // Start and ApplyData can both call this method; the early return keeps a second
	    // PlayerMove and motor from being added.
	    if (gameObject.GetComponent<PlayerMove>() != null)
        {
           return;
        }
		
		this.gameObject.tag = "Player";
        gameObject.AddComponent<CharacterMotor>();

        // Add the player script
        PlayerMove pm = gameObject.AddComponent<PlayerMove>();

        //Load Sounds and Select Player Buttons
        pm.jumpSound = (AudioClip)Resources.Load(CSFacade.Global.fxSpawner.JumpClip, typeof(AudioClip));
        pm.landSound = (AudioClip)Resources.Load(CSFacade.Global.fxSpawner.JumpLandClip, typeof(AudioClip));
        pm.animator = gameObject.GetComponentInChildren<Animator>();
        pm.jumpButton = studioController.playerControls.jumpButton;
        pm.leftButton = studioController.playerControls.moveLeftButton;
        pm.rightButton = studioController.playerControls.moveRightButton;

		// Set physics parameters
		GetComponent<Collider>().material = Resources.Load<PhysicMaterial>("Foos/Frictionless PMat");;
		// These values overwrite the Rigidbody directly, giving the player fixed physics: unit
		// mass, no drag, continuous collision detection and frozen rotation.
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().mass = 1.0f;
		GetComponent<Rigidbody>().drag = 0.0f;
		GetComponent<Rigidbody>().angularDrag = 0.0f;
		GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
		GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        studioController.Player = pm; // just for convenience / speed of reference
	}
}
