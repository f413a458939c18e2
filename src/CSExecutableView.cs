using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base view for every code tile; wraps NGUI drag-drop so a tile can be dragged from the library,
/// reordered within a grid, moved between grids, or deleted by dropping it anywhere else.
/// </summary>
public abstract class CSExecutableView : UIDragDropItem
{
    public bool editable = true;

    /// <summary>
    /// Must name a type with a public parameterless constructor, because CreateDefaultModel builds
    /// it by reflection.
    /// </summary>
    public abstract System.Type modelType { get; }

    const string mReadOnlySuffix = "-ReadOnly";

    protected UISprite mUISprite; //this sprite will be recolored if this is read only
    string mOrigSpriteName; //original sprite name to revert to
    protected UISprite mIcon; // icon is representation of this command, each subclass will set the sprite name in its Awake()
    protected UISpriteAnimation mIconAnim;
    protected bool mIsRunning;

    protected string mIconSpriteName = "button_command_shout";

    static Vector3 mDragScale = new Vector3(1.3f, 1.3f, 1.3f);
    public bool trayTemplate;

    CSSequenceView mOldParentSequence; // used to handle dragdrop reorder
    protected bool mReadOnly;
    protected CSExecutableModel mModel;
    protected CSExecutableController mController;

    public CSCodeGrid parentCodeGrid;
    protected CSCodeEditorUI mEditor;

    public bool readOnly
    {
        get
        {
            return mReadOnly;
        }
        set
        {
            mReadOnly = value;
            // Turning off interaction, the collider and the sprite together keeps a read-only tile
            // from being picked up by touch or by raycast.
            interactable = !mReadOnly; // let dragdrop know about read only

            Collider c = GetComponent<Collider>();
            if (c)
                c.enabled = !mReadOnly; // also no colliding

            if (mUISprite)
                mUISprite.spriteName = mReadOnly ? mOrigSpriteName + mReadOnlySuffix : mOrigSpriteName;
        }
    }

    public virtual CSExecutableModel model
    {
        get
        {
            return mModel;
        }
        // Listeners are keyed by model id; a second assignment adds listeners for the new id and
        // OnDestroy removes only those of the last model.
        set
        {
            mModel = value;       
            Messenger.AddListener("StartExecution-" + mModel.id, StartExecution);
            Messenger.AddListener("FinishExecution-" + mModel.id, FinishExecution);
        }
    }

    public CSExecutableController controller
    {
        get
        {
            return CSExecutableController.GetController(model);
        }
    }

    public CSCodeEditorUI editor
    {
        get
        {
            return mEditor;
        }
        set
        {
            mEditor = value;
        }
    }

    protected virtual void Awake()
    {
        mUISprite = GetComponent<UISprite>();
        if(mUISprite)
            mOrigSpriteName = mUISprite.spriteName;
    }

    protected virtual void OnDestroy()
    {
        // Runs only when a model was assigned, so tiles that never received one have nothing to
        // unregister.
        if (mModel != null)
        {
            Messenger.RemoveListener("StartExecution-" + mModel.id, StartExecution);
            Messenger.RemoveListener("FinishExecution-" + mModel.id, FinishExecution);
        }
    }

    // messenger callbacks
    protected void StartExecution()
    {
        Highlight(true);
    }

    protected void FinishExecution()
    {
        Highlight(false);
    }

    protected void UpdateIcon()
    {
        Transform t = transform.Find("Icon");

        if (t)
        {
            mIcon = t.GetComponent<UISprite>();
            mIcon.spriteName = mIconSpriteName;

            mIconAnim = t.GetComponent<UISpriteAnimation>();
            if (mIconAnim)
                mIconAnim.namePrefix = mIconSpriteName;
        }
    }

    public virtual void Highlight(bool value)
    {
        mIsRunning = value;
    }

    protected override void Update()
    {
        // While the tile runs, the event link's timer dot sweeps across it from the left edge to
        // the right edge.
        if (mIsRunning)
        {
            CSEventLinkView e = GetComponentInParent<CSEventLinkView>();

            if (e)
            {
                float currentXPosition = e.transform.InverseTransformPoint(transform.position).x;
                float commandWidth = CSCodeEditorUI.TileWidth;
                float pct = controller.GetPercentDone();
                // Example: a tile centred at x=200 with width 100 at 30% done puts the dot at 200
                // - 50 + 30 = 180.
                float relativeTimerDot = currentXPosition - commandWidth / 2 + commandWidth * pct;

                e.MoveTimerHeadTo(relativeTimerDot);
            }
        }

        base.Update();
    }

    public virtual CSExecutableModel CreateDefaultModel()
    {
        // Throws if modelType has no parameterless constructor.
        ConstructorInfo theConstructor = modelType.GetConstructor(Type.EmptyTypes);
        object constructed = theConstructor.Invoke(new object[] { });
        return constructed as CSExecutableModel;
    }

    public void OnButtonPress()
    {
        mEditor = CSFacade.Global.codeEditor;
        mEditor.TileDroppedOnCentered(CreateDefaultModel());
    }

    /// <summary>
    /// Hands the current touch to this tile so a drag starts at once, with no need for the finger
    /// to move first.
    /// </summary>
    public void ForceDragging()
    {
        UICamera.currentTouch.current = gameObject;
        UICamera.currentTouch.pressed = gameObject;
        UICamera.currentTouch.dragged = gameObject;
        UICamera.currentTouch.last = gameObject;
        UICamera.currentTouch.dragStarted = true;
        mTouch = UICamera.currentTouch;

        // Disable collision of all the parameters children...
        CSParameterView[] parameters = GetComponentsInChildren<CSParameterView>();
        foreach (CSParameterView param in parameters)
        {
            param.gameObject.GetComponent<Collider>().enabled = false;
        }

        StartDragging();
    }

    protected override void StartDragging()
    {
        if (!editable)
            return;

        // quite possibly a hack to prevent a sequence being captured when trying to drag a tile out of the sequence
        // the control (sequence) is a scrollback using a spring panel
        // this was getting grabbed vertically
        mOldParentSequence = GetComponentInParent<CSSequenceView>();

        // Library tiles may scroll the library, so only mostly vertical drags pull a tile out of
        // it.
        if (trayTemplate && CSFacade.Global.codeLibrary.scrollEnabled) // if this tile living within the code library...
        {
            
            Vector2 currentDelta = UICamera.currentTouch.totalDelta;
            float angle = Mathf.Rad2Deg * Mathf.Atan2(currentDelta.y, currentDelta.x);

            // Within 15 degrees of horizontal either way counts as a scroll gesture, not a drag.
            if (Mathf.Abs(angle) > 165 || Mathf.Abs(angle) < 15) // ...is being dragged horizontally, it isn't dragging now
                return; 
        }

        base.StartDragging();
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();

        // enlarge tile while in clutches since the finger is covering up all the stuff
        transform.localScale = mDragScale;
    }

    protected override void OnDragDropEnd()
    {
        // Re-enable collision of all the parameters children...
        CSParameterView[] parameters = GetComponentsInChildren<CSParameterView>();
        foreach (CSParameterView param in parameters)
        {
            param.gameObject.GetComponent<Collider>().enabled = true;
        }

        base.OnDragDropEnd();
    }

    /// <summary>
    /// Loops and conditionals can hold child sequences, so they are never dropped into another loop
    /// or conditional.
    /// </summary>
    bool isControlSequence()
    {

        if (typeof(CSLoopView).IsAssignableFrom(GetType()))
        {
            return true;
        }
        else if (typeof(CSConditionalView).IsAssignableFrom(GetType()))
        {
            return true;
        }

        return false;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (!editable)
            return;

        // Must run before the drop handling, because this call ends the drag and releases the
        // touch.
        base.OnDragDropRelease(surface); // this ends the dragging and releases the touch control
        
        transform.localScale = Vector3.one; // reset size to normal

        if (surface) // if the dragdrop didn't release in the nothingness of space...
        {
            CSSequenceRootView sequenceRoot = surface.GetComponentInParent<CSSequenceRootView>();
            
            // Dropping on an event link counts as dropping on that link's root sequence.
            if (sequenceRoot == null) {
                CSEventLinkView eventLink = surface.GetComponentInParent<CSEventLinkView>();
                
                if(eventLink) {
                    sequenceRoot = eventLink.sequenceView;    
                }
            }
            
            
            CSSequenceView subSequence = surface.GetComponentInParent<CSLoopView>();
            if(subSequence == null) {
                subSequence = surface.GetComponentInParent<CSConditionalView>(); 
            }
            
            CSSequenceView dropSequence = sequenceRoot;
            // Only plain commands go into a nested loop or conditional; control tiles always land
            // in the root sequence.
            if(subSequence && !isControlSequence()) {
                dropSequence = subSequence;
            }

            if (dropSequence && dropSequence.codeGrid) // and it was released on a code grid
            {
                // mEditor is only set for tiles already in the editor, so null here means a fresh
                // tile dragged from the library.
                if (mEditor) // editor should exist from StartDragging()
                {
                    if (parentCodeGrid == dropSequence.codeGrid) // same parent grid...
                    {
                        mEditor.TileReorder(this, dropSequence);
                    }
                    else // new parent grid, transfer over
                    {          
                        mEditor.TileMove(this, mOldParentSequence, dropSequence);
             
                    }
                }
                else // tile wasn't a child to start; this is a new tile; just add it in
                {
                    mEditor = CSFacade.Global.codeEditor;
                    // Drop point in code-grid local space, used to choose the insertion slot.
                    Vector3 dropPoint = dropSequence.codeGrid.transform.InverseTransformPoint(transform.position);
                    CSCommandView cmd = surface.GetComponentInParent<CSCommandView>();

                    // A control tile dropped onto a command in the root sequence wraps around that
                    // command and does not just insert.
                    if(cmd != null && subSequence == null && isControlSequence()) {
                        mEditor.SequenceDroppedOnTile(CreateDefaultModel(), dropSequence, cmd, dropPoint);
                    } else {
                        mEditor.TileDroppedInSequence(CreateDefaultModel(), dropSequence, dropPoint);    
                    }
                }



            }
            else // not a codegrid? back to library pls k thanks
            {
                DragDelete();
            }
        }
        else // released on nothing; back into library you go
        {
            DragDelete();
        }

        // Cleared so the next drag does not reuse a stale source sequence.
        mOldParentSequence = null;
    }

    /// <summary>
    /// Removes the tile from the editor if it was in one, plays the delete effect and sound, and
    /// destroys the tile.
    /// </summary>
    void DragDelete()
    {
        if(mEditor)
        {
            mEditor.TileRemoved(this, mOldParentSequence);
            mEditor = null;
        }

        GameObject fx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.DeleteUIFxPrefab, true);
        NGUITools.SetLayer(fx.gameObject, LayerMask.NameToLayer("NGUI"));
        Vector3 fxPos = transform.position;
        // z = -1 puts the effect in front of the UI.
        fxPos.z = -1;
        fx.transform.position = fxPos;
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.DeleteCode);

        Destroy(gameObject); // self-destruct back to the library
    }
}
