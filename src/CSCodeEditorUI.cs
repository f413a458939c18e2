/*
 * Builds and drives the sliding code editor panel for one selected scriptable object. SetTarget
 * rebuilds one event-link tile per allowed event from the target's controller models, slides the
 * panel up and centers the scroll on an event. ClearTarget slides the panel down and destroys the
 * tiles once the tween ends. Tile views are built recursively from executable models, with loops
 * and conditionals holding their own child sequences. Drag-and-drop handlers keep each sequence's
 * model order in step with its grid order, mark the scene dirty and broadcast Messenger events,
 * all reading the shared mTarget and mEventLinkViews.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSCodeEditorUI : MonoBehaviour
{
	/// <summary>
	/// Messenger event names sent after drops; PanelScrolledEvent is sent with the centered event
	/// type's name appended, e.g. PanelScrolledEventTap.
	/// </summary>
	public const string ConditionalDroppedEvent = "ConditionalDroppedEvent";
	public const string LoopDroppedEvent = "LoopDroppedEvent";
	public const string TileDroppedEvent = "TileDroppedEvent";
	public const string PanelScrolledEvent = "PanelScrolledEvent";

	public GameObject    CommandPrefab;
	public GameObject    CommandParamPrefab;
	public GameObject	 ParamPrefab;
	public GameObject    LoopBlockPrefab;
	public GameObject    ConditionalBlockPrefab;
	public GameObject    EventLinkPrefab;
	public GameObject	 EventAdderPrefab;
	public GameObject    EventTilePrefab;
	public GameObject	 SubroutinePrefab;

	private CSScriptableView mTarget;
	private UIGrid mGrid;
	private UICenterOnChild mCenterOnChild;
	private UIScrollView mScrollView;
	private CSEventType mLastCenteredEventType;

	/// <summary>
	/// Local Y positions of the panel: closed sits lowest, view mode opens partway and edit mode
	/// opens higher; mAnimTime is the slide duration in seconds for both directions.
	/// </summary>
	private static float mOpenYView = -440;
	private static float mOpenYEdit = -186;
	private static float mCloseY = -700;
	private static float mAnimTime = 0.3f;

	/// <summary>
	/// Horizontal step used to place appended tiles one tile past the right edge of a sequence.
	/// </summary>
	public static int TileWidth = 84;

	/// <summary>
	/// One view per event type currently shown, filled by CreateCodeTiles and emptied by
	/// ClearCodeTiles.
	/// </summary>
	private Dictionary<CSEventType, CSEventLinkView> mEventLinkViews = new Dictionary<CSEventType, CSEventLinkView>();
	private Dictionary<CSCommandType, int> mParameterDefaults = new Dictionary<CSCommandType, int>();

	/// <summary>
	/// Tint per event type for event-link sprites; CreateCodeTiles indexes this directly, so every
	/// event type that can be shown needs an entry here.
	/// </summary>
	public static Dictionary<CSEventType, Color> EventColors = new Dictionary<CSEventType, Color>()
	{
		{CSEventType.Tap, new Color(1.0f, 0.8f, 0.8f) },
		{CSEventType.BumpObject, new Color(0.8f, 0.8f, 1.0f) },
		{CSEventType.SeeObject, new Color(0.8f, 1.0f, 0.8f) },
		{CSEventType.SceneStart, new Color(1.0f, 1.0f, 0.8f) },
		{CSEventType.ShoutEvent, new Color(1.0f, 0.8f, 1.0f) }
	};

	/// <summary>
	/// Starts hidden at the closed position, so the first SetTarget slides the panel up from there.
	/// </summary>
	void Awake()
	{
		mScrollView = GetComponentInChildren<UIScrollView>();
		mGrid = GetComponentInChildren<UIGrid>();
		mCenterOnChild = mGrid.GetComponent<UICenterOnChild>();
		mCenterOnChild.onCenter += OnScrollCentered;
		gameObject.transform.localPosition = new Vector3(0, mCloseY, 0f);
		gameObject.SetActive(false);
	}

	void Start () 
	{
	}

	public void SetParameterDefault(CSCommandType commandType, int parameter)
	{
		mParameterDefaults[commandType] = parameter;
	}

	/// <summary>
	/// Returns the value stored by SetParameterDefault for this command type, otherwise
	/// currentDefault; e.g. after SetParameterDefault(t, 3) it returns 3 whatever currentDefault
	/// is.
	/// </summary>
	public int GetParameterDefault(CSCommandType commandType, int currentDefault)
	{
		int parameter;
		if (mParameterDefaults.TryGetValue(commandType, out parameter))
		{
			return parameter;
		}
		return currentDefault;
	}

	/// <summary>
	/// Objects without an event-link view are ignored, and the broadcast fires only when the
	/// centered event type differs from the last one, so re-centering the same link stays silent.
	/// </summary>
	void OnScrollCentered(GameObject centeredObject)
	{
		CSEventLinkView EventLinkView = centeredObject.GetComponent<CSEventLinkView>();
		if (EventLinkView)
		{
			CSEventType type = EventLinkView.model.eventModel.eventType;
			if (mLastCenteredEventType != type)
			{
				Messenger.Broadcast(PanelScrolledEvent + type.ToString());
				mLastCenteredEventType = type;
			}
		}
	}

	/// <summary>
	/// Returns null when the event type has no link in the current panel.
	/// </summary>
	public CSEventLinkView GetEventLink(CSEventType eventType)
	{
		CSEventLinkView result = null;
		mEventLinkViews.TryGetValue(eventType, out result);
		return result;
	}

    /// <summary>
    /// Ignores views other than the current target. The event tile is always highlighted, but the
    /// timer head is shown only when the link's count is above zero or the scene's chapter equals
    /// 4, and the scroll recenters on it only in mission mode.
    /// </summary>
    public void HighlightEvent(CSScriptableView view, CSEventType eventType, bool resetTimerHead)
    {
        if (mTarget != view)
            return;
        CSEventLinkView eventLinkView = null;
        mEventLinkViews.TryGetValue(eventType, out eventLinkView);
        if (eventLinkView)
        {
			eventLinkView.eventView.Highlight(true);
			if (eventLinkView.count > 0 || CSFacade.Global.processor.scene.chapter == 4)
			{
				if (CSFacade.Global.editorController.isMission)
				{
					mCenterOnChild.CenterOn(eventLinkView.gameObject.transform);
					mLastCenteredEventType = eventType;
				}
				
				if (resetTimerHead)
				{
					eventLinkView.ResetTimerHead();
				}
				
				eventLinkView.ShowTimerHead(true);
			}
        }
    }

    public void UnhighlightEvent(CSScriptableView view, CSEventType eventType)
    {
        if (mTarget != view)
            return;
        CSEventLinkView eventLinkView = null;
        mEventLinkViews.TryGetValue(eventType, out eventLinkView);
        if (eventLinkView)
        {
			eventLinkView.eventView.Highlight(false);
			eventLinkView.ShowTimerHead(false);
		}
    }

    /// <summary>
    /// Tiles are rebuilt only when the target changes; reselecting the same target just reopens the
    /// panel, possibly at the other height.
    /// </summary>
    public void SetTarget(CSScriptableView target, bool edit)
	{
		gameObject.SetActive(true);

		CSEventType startOnEvent = mLastCenteredEventType;
		CSEventType scrollToEvent = CSEventType.None;

		if (mTarget != target)
		{
			startOnEvent = CSFacade.Global.processor.scene.startOnEvent;
			scrollToEvent = CSFacade.Global.processor.scene.scrollToEvent;

			// A pending scrollToEvent is consumed here: it becomes the scene's startOnEvent and is
			// cleared, so the next target change opens centered on it without scrolling again.
			if (CSFacade.Global.processor.scene.scrollToEvent != CSEventType.None)
			{
				CSFacade.Global.processor.scene.startOnEvent = CSFacade.Global.processor.scene.scrollToEvent;
				CSFacade.Global.processor.scene.scrollToEvent = CSEventType.None;
			}

			// mTarget must be set before CreateCodeTiles, which reads its controller, and the
			// tiles must exist before CenterOnEvent looks them up.
			mTarget = target;
			CreateCodeTiles();
			StartCoroutine(CenterOnEvent(startOnEvent, scrollToEvent));
		}

		OpenEditor(edit);
	}

	/// <summary>
	/// Stops any running slide first so an open and a close never run at once.
	/// </summary>
	void OpenEditor(bool edit)
	{
		iTween.Stop(gameObject);
		float targetPos = edit ? mOpenYEdit : mOpenYView;
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, targetPos, 0), "time", mAnimTime, "islocal", true, "easetype", "easeInOutQuad"));
	}

	public void ClearTarget()
	{
		mTarget = null;
		CloseEditor();
	}

	/// <summary>
	/// iTween invokes the onComplete callback by name on this object, so tiles are destroyed and
	/// the panel deactivated only after the slide-out finishes.
	/// </summary>
	void CloseEditor()
	{
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, 
			iTween.Hash("position", new Vector3(0, mCloseY, 0), "time", mAnimTime, "islocal", true, 
			"easetype", "easeInOutQuad", "onComplete", "iTweenCloseComplete"));
	}

	void iTweenCloseComplete()
	{
		ClearCodeTiles();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each child is unparented before being destroyed so later layouts and child lists no longer
	/// include it.
	/// </summary>
	private void ClearCodeTiles()
	{
		foreach (Transform child in mGrid.GetChildList())
		{
			child.parent = null;
			NGUITools.Destroy(child.gameObject);
		}
		mGrid.Reposition();
		mScrollView.ResetPosition();
		mEventLinkViews.Clear();
	}

	

	/// <summary>
	/// Skips event models the scene disallows for the target's scriptable type, keeps the
	/// controller's order, and lays the grid out once after all links are added.
	/// </summary>
	private void CreateCodeTiles()
	{
		ClearCodeTiles();

		foreach (CSEventLinkModel eventLink in mTarget.controller.GetEventLinkModels())
		{
			CSEventType type = eventLink.eventModel.eventType;
			bool allowed = CSFacade.Global.processor.scene.IsEventAllowed(mTarget.controller.scriptableType, type);
			if (allowed)
			{
				CSEventLinkView eventLinkView = CreateEventLink(mGrid, eventLink);
				eventLinkView.name = "EventLink(" + eventLink.eventModel.eventType.ToString() + ")";
				mEventLinkViews[eventLink.eventModel.eventType] = eventLinkView;
				UISprite sprite = eventLinkView.GetComponent<UISprite>();
				sprite.color = EventColors[eventLink.eventModel.eventType];
			}
		}

		mGrid.Reposition();
	}
	
	/// <summary>
	/// Centers at once on the start event, then, if a scroll-to event is given and shown, waits 0.6
	/// seconds and centers on that one so the move plays as a visible scroll. Event types without a
	/// link are skipped.
	/// </summary>
	private IEnumerator CenterOnEvent(CSEventType startEventType, CSEventType scrollToEventType)
	{
		CSEventLinkView centerOnView;
		if (mEventLinkViews.TryGetValue(startEventType, out centerOnView))
		{
			mCenterOnChild.startCenter = centerOnView.gameObject.transform;
			mCenterOnChild.CenterOn(centerOnView.gameObject.transform);
			mLastCenteredEventType = startEventType;
		}

		if (scrollToEventType != CSEventType.None)
		{
			if (mEventLinkViews.TryGetValue(scrollToEventType, out centerOnView))
			{
				yield return new WaitForSeconds(0.6f);
				mCenterOnChild.startCenter = centerOnView.gameObject.transform;
				mCenterOnChild.CenterOn(centerOnView.gameObject.transform);
				mLastCenteredEventType = scrollToEventType;
			}
		}
		
	}

	
	/// <summary>
	/// Commands with a parameter use the prefab holding a parameter view, which then shares the
	/// command model and read-only flag; the view component's concrete type comes from
	/// model.viewType.
	/// </summary>
	private CSCommandView CreateCommandView(CSSequenceView parentSequenceView, CSCommandModel model, bool isReadOnly)
	{
		GameObject go = null;
		if (model.parameterType == CSParameterType.None)
		{
			go = NGUITools.AddChild(parentSequenceView.codeGrid.gameObject, CommandPrefab);
		}
		else
		{
			go = NGUITools.AddChild(parentSequenceView.codeGrid.gameObject, CommandParamPrefab);
		}

		CSCommandView View = go.AddComponent(model.viewType) as CSCommandView;
		View.model = model;
		View.editor = this;
		View.readOnly = isReadOnly;

		if (model.parameterType != CSParameterType.None)
		{
			CSParameterView paramView = go.GetComponentInChildren<CSParameterView>();
			paramView.model = model;
			paramView.readOnly = isReadOnly;
		}

		return View;
	}

	
	private CSSubroutineView CreateSubroutineView(CSSequenceView parentSequenceView, CSSubroutineModel model, bool isReadOnly)
	{
		GameObject go = NGUITools.AddChild(parentSequenceView.codeGrid.gameObject, SubroutinePrefab);
		
		CSSubroutineView View = go.AddComponent(model.viewType) as CSSubroutineView;
		View.model = model;
		View.editor = this;
		View.readOnly = isReadOnly;

		return View;
	}


	/// <summary>
	/// Checks command, subroutine, loop and conditional in that order; any other type logs an error
	/// and returns null. xPos is only the initial local X: callers pass 0, 1, 2 and so on, which
	/// makes the grid's X-sorted child list match model order before layout.
	/// </summary>
	private CSExecutableView CreateView(CSSequenceView parentView,CSExecutableModel executable, float xPos, bool isReadOnly)
	{
		CSExecutableView result = null;
		if (typeof(CSCommandModel).IsAssignableFrom(executable.GetType()))
		{
			result = CreateCommandView(parentView, (CSCommandModel)executable, isReadOnly);
		}
		else if (typeof(CSSubroutineModel).IsAssignableFrom(executable.GetType()))
		{
			result = CreateSubroutineView(parentView, (CSSubroutineModel)executable, isReadOnly);
		}
		else if (typeof(CSLoopModel).IsAssignableFrom(executable.GetType()))
		{
			result = CreateLoopView(parentView, (CSLoopModel)executable, isReadOnly);
		}
		else if (typeof(CSConditionalModel).IsAssignableFrom(executable.GetType()))
		{
			result = CreateConditionalView(parentView, (CSConditionalModel)executable, isReadOnly);
		}
		else
		{
			Debug.LogError("Unhandled executable: " + executable);
		}

		if (result)
		{
			result.transform.localPosition = new Vector3(xPos, 0.0f, 0.0f);
			// Drag handlers later detach the view from this grid, so it must name the grid it was
			// created in.
			result.parentCodeGrid = parentView.codeGrid;
		}

		return result;
    }

	/// <summary>
	/// A loop block is itself a sequence view, so its children are built recursively into its own
	/// code grid before Resize fits the block around them.
	/// </summary>
	private CSLoopView CreateLoopView(CSSequenceView parentSequenceView, CSLoopModel model, bool isReadOnly)
	{
		GameObject go = NGUITools.AddChild(parentSequenceView.codeGrid.gameObject, LoopBlockPrefab);

		CSLoopView View = go.AddComponent(model.viewType) as CSLoopView;
		View.model = model;
		View.editor = this;
		View.readOnly = isReadOnly;

		CSParameterView paramView = go.GetComponentInChildren<CSParameterView>();
		paramView.model = model;
		paramView.readOnly = isReadOnly;

		int index = 0;
		float total_xpos = 0.0f;
		foreach (CSExecutableModel child in model.executables)
		{
			CSExecutableView childView = CreateView(View, child, total_xpos, isReadOnly);
			total_xpos += 1;
			index++;
		}
		View.Resize();
		return View;
	}

	private CSConditionalView CreateConditionalView(CSSequenceView parentSequenceView, CSConditionalModel model, bool isReadOnly)
	{
		GameObject go = NGUITools.AddChild(parentSequenceView.codeGrid.gameObject, ConditionalBlockPrefab);

		CSConditionalView View = go.AddComponent(model.viewType) as CSConditionalView;
		View.model = model;
		View.editor = this;
		View.readOnly = isReadOnly;

		CSParameterView paramView = go.GetComponentInChildren<CSParameterView>();
		paramView.model = model;
		paramView.readOnly = isReadOnly;

		// Besides what a loop block gets, a conditional also hands its model to the category view.
		CSConditionalCategoryView categoryView = go.GetComponentInChildren<CSConditionalCategoryView>();
		categoryView.model = model;

		int index = 0;
		float total_xpos = 0.0f;
		foreach (CSExecutableModel child in model.executables)
		{
			CSExecutableView childView = CreateView(View, child, total_xpos, isReadOnly);
			total_xpos += 1;
			index++;
		}
		View.Resize();
		return View;
	}


	/// <summary>
	/// Applies the scene's indent and allowed-command limits for this event, puts the event tile
	/// into the link's event slot and builds the sequence's tiles; a missing parameter view on the
	/// event tile is tolerated.
	/// </summary>
	public CSEventLinkView CreateEventLink(UIGrid parentGrid, CSEventLinkModel model)
	{
		GameObject go = NGUITools.AddChild(parentGrid.gameObject, EventLinkPrefab);
		parentGrid.AddChild(go.transform);

		CSEventLinkView eventLinkView = go.GetComponent<CSEventLinkView>();
		eventLinkView.model = model;
		eventLinkView.editor = this;
		eventLinkView.scrollView = mScrollView;
		eventLinkView.sequenceView.model = model.sequenceModel;
		eventLinkView.ShowIndents(CSFacade.Global.processor.scene.GetNumTileIndentsForEvent(model.eventModel.eventType));
		eventLinkView.SetNumCommandsAllowed(CSFacade.Global.processor.scene.GetNumAllowedCommandsForEvent(model.eventModel.eventType));
		
		GameObject slotgo = NGUITools.AddChild(eventLinkView.eventSlot, EventTilePrefab);
		CSEventView eventView = slotgo.AddComponent(model.eventModel.viewType) as CSEventView;
		eventView.model = model.eventModel;
		eventView.editor = this;
		eventLinkView.eventView = eventView;
		eventLinkView.scrollView = mScrollView;

		if (model.eventModel.parameterType != CSParameterType.None)
		{
			CSParameterView paramView = slotgo.GetComponentInChildren<CSParameterView>();
			if (paramView != null)
			{
				paramView.model = model.eventModel;
				paramView.readOnly = model.isReadOnly;
				paramView.scrollView = mScrollView;
			}
		}
		
		int index = 0;
		float total_xpos = 0.0f;
		foreach (CSExecutableModel child in model.sequenceModel.executables)
		{
			CSExecutableView childView = CreateView(eventLinkView.sequenceView, child, total_xpos, model.isReadOnly);
			total_xpos += 1;
			index++;
		}
		// Flags the code grid for layout on its next Update and also lays it out at the end of
		// this frame, after every tile built above is in place.
		eventLinkView.sequenceView.codeGrid.repositionNow = true;
		StartCoroutine(WaitThenReposition(eventLinkView.sequenceView.codeGrid));
		
		return eventLinkView;
	}
	
	private IEnumerator WaitThenReposition(CSCodeGrid codeGrid)
	{
		// Wait for the end of the frame incase we reposition multiple children
		yield return new WaitForEndOfFrame();
		codeGrid.Reposition();
	}


	public void RemoveScriptableCallback()
	{
		// The target is copied before deselection so the object to destroy does not depend on
		// mTarget afterwards.
		CSScriptableView target = mTarget;
		CSFacade.Global.editorController.DeselectScriptable();
		GameObject.Destroy(target.gameObject);
	}

	/// <summary>
	/// Throws if the event has no link. The drop point is one TileWidth past the sequence's right
	/// edge, so GetIndexFromPosition returns the child count; e.g. bounds max.x 250 gives x 334.
	/// </summary>
	public void AddCodeToEvent(CSEventType eventType, CSExecutableModel model)
	{
		CSEventLinkView eventLink = mEventLinkViews[eventType];
		float xPos = eventLink.sequenceView.codeGrid.GetBounds().max.x + TileWidth;
		TileDroppedInSequence(model, eventLink.sequenceView, new Vector3(xPos, 73f - 115f, 0.0f));
	}

    /// <summary>
    /// Same placement as AddCodeToEvent, aimed at whichever link the scroll is centered on;
    /// read-only links are ignored.
    /// </summary>
    public void TileDroppedOnCentered(CSExecutableModel model)
    {
		GameObject centeredObject = mCenterOnChild.centeredObject;
		if (centeredObject != null)
		{
			CSEventLinkView eventLink = centeredObject.GetComponent<CSEventLinkView>();
			if (eventLink.model.isReadOnly)
				return;
			float xPos = eventLink.sequenceView.codeGrid.GetBounds().max.x + TileWidth;
			TileDroppedInSequence(model, eventLink.sequenceView, new Vector3(xPos, 73f - 115f, 0.0f));
		}
		else
		{
			Debug.LogWarning("No centered object to drop on");
		}
    }

	// called whenever a command is dragged and dropped within a sequence
	public void TileReorder(CSExecutableView executableView, CSSequenceView sequenceView)
	{
		// check parent event read only flag
		CSEventLinkView eventLinkView = sequenceView.GetComponentInParent<CSEventLinkView>();
		if (eventLinkView.model.isReadOnly)
			return;

		CSFacade.Global.processor.scene.IsDirty = true;

		// Re-adding the transform re-lays out the grid, so the index read afterwards is the tile's
		// new visual slot, and the model moves to that slot to keep both orders equal.
		executableView.parentCodeGrid.RemoveChild(executableView.transform);
		sequenceView.codeGrid.AddChild(executableView.transform);
		executableView.parentCodeGrid = sequenceView.codeGrid;

		int index = sequenceView.codeGrid.GetIndex(executableView.transform);
		(sequenceView.controller as CSSequenceController).ReorderChildTo(index, executableView.model);
		CheckRunningCodeChanged();
	}

	// called whenever a command is dragged and dropped in a different sequence
	public void TileMove(CSExecutableView executableView, CSSequenceView oldSequenceView, CSSequenceView sequenceView)
	{
		// check parent event read only flag
		CSEventLinkView eventLinkView = sequenceView.GetComponentInParent<CSEventLinkView>();
		if (eventLinkView.model.isReadOnly)
			return;

		CSFacade.Global.processor.scene.IsDirty = true;

		// Detaches view and model from the old parent and shrinks the old sequence before
		// inserting into the new one; oldSequenceView may be null, as SequenceDroppedOnTile
		// passes.
		executableView.parentCodeGrid.RemoveChild(executableView.transform);
		executableView.parentCodeGrid.Reposition();

		executableView.controller.parent.RemoveChild(executableView.model);
		
		if (oldSequenceView != null)
		{
			oldSequenceView.Resize();
		}
				
		sequenceView.codeGrid.AddChild(executableView.transform);
		executableView.parentCodeGrid = sequenceView.codeGrid;
		sequenceView.Resize();
		
		int index = sequenceView.codeGrid.GetIndex(executableView.transform);
		(sequenceView.controller as CSSequenceController).InsertChild(index, executableView.model);
		CheckRunningCodeChanged();
	}

	// called when a sequence is dragged and dropped inside another sequence
	public void SequenceDroppedOnTile(CSExecutableModel executableModel, CSSequenceView sequenceView, 
	                                  CSCommandView commandView, Vector3 pos)
	{
		// check parent event read only flag
		CSEventLinkView eventLinkView = sequenceView.GetComponentInParent<CSEventLinkView>();
		if (eventLinkView.model.isReadOnly)
			return;

		CSFacade.Global.processor.scene.IsDirty = true;

		// Creates the dropped block at pos, then moves the tile it was dropped on into it; if the
		// block was refused or is not a sequence, nothing moves.
		CSSequenceView view = TileDroppedInSequence(executableModel, sequenceView, pos) as CSSequenceView;
		if (view)
		{
			TileMove(commandView, null, view);
		}
	}

	// called whenever a new command tile was dragged and dropped into a sequence.
	public CSExecutableView TileDroppedInSequence(CSExecutableModel executableModel, 
	                                      CSSequenceView sequenceView, Vector3 pos)
	{
		// check parent event read only flag
		CSEventLinkView eventLinkView = sequenceView.GetComponentInParent<CSEventLinkView>();
		// Read-only and full events refuse the drop and return null before anything is marked
		// dirty.
		if (eventLinkView.model.isReadOnly)
			return null;

		//check if the editor is already full
		if (eventLinkView.isFull())
        {
			return null;
        }

		CSFacade.Global.processor.scene.IsDirty = true;

		CSSequenceController controller = (sequenceView.controller as CSSequenceController);

		// figure out what index we're inserting this guy at
		int index = sequenceView.codeGrid.GetIndexFromPosition(pos);
		controller.InsertChild(index, executableModel);
		
		CSExecutableView view = CreateView(sequenceView, executableModel, pos.x, eventLinkView.model.isReadOnly);
		// CreateView set only X; this also applies the drop point's Y and Z.
		view.transform.localPosition = pos;
        sequenceView.Resize();

		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
		if (typeof(CSLoopModel).IsAssignableFrom(executableModel.GetType()))
		{
			Messenger.Broadcast(CSCodeEditorUI.LoopDroppedEvent);
		}
		else if (typeof(CSConditionalModel).IsAssignableFrom(executableModel.GetType()))
		{
			Messenger.Broadcast(CSCodeEditorUI.ConditionalDroppedEvent);
		}
		else
		{
			Messenger.Broadcast(CSCodeEditorUI.TileDroppedEvent);
		}

		CheckRunningCodeChanged();

        return view;
    }
    
    // called when a command tile is dragged outside the UI.
    public void TileRemoved(CSExecutableView executableView, CSSequenceView sequenceView)
    {
		CSFacade.Global.processor.scene.IsDirty = true;

		// Detaches the view from its grid and the model from its parent controller; sequenceView
		// may be null.
		executableView.parentCodeGrid.RemoveChild(executableView.transform);
		executableView.parentCodeGrid.Reposition();

		executableView.controller.parent.RemoveChild(executableView.model);

		// sequence view may be null if command tile is being deleted
		if (sequenceView != null)
		{
			sequenceView.Resize();
		}

		CheckRunningCodeChanged();
	}


	/// <summary>
	/// Counts as a change to running code only while the target's controller reports an executing
	/// event.
	/// </summary>
	public void CheckRunningCodeChanged()
	{
		if (mTarget.controller.GetCurrentExecutingEventType() != CSEventType.None)
		{
			CSFacade.Global.processor.scene.hasRunningCodeChanged = true;
			CSAnalytics.RunningCodeChanged();
		}
	}
}
