/*
 * Acts as NGUI's fall-through receiver for input on empty space: drags pan the main camera's
 * parent with a spring, and clicks broadcast ClickFallThroughEvent. The static ClampBounds limits
 * both camera panning and object dragging through clampMaxOffset. A CameraFSM on the main camera
 * gates panning: it switches to Dragging at drag start unless it is Scripted, and back to Free at
 * drag end.
 */
using UnityEngine;

public class CSTouchControl : MonoBehaviour {
    private static Bounds mClampBounds;

    private GameObject mCamParent;
    private float mDragScale = 0.75f;
    public static string ClickFallThroughEvent = "ClickFallThroughEvent";
    public static float SpringStrength = 6f;
    
    public static Bounds ClampBounds {
        set {
            mClampBounds = value;
        }

        get {
            return mClampBounds;
        }
    }

    /// <summary>
    /// Clamps x and y into ClampBounds and leaves z as it is.
    /// </summary>
    public static void clampMaxOffset(ref Vector3 vector) {
        vector.x = Mathf.Clamp(vector.x, mClampBounds.min.x, mClampBounds.max.x);
        vector.y = Mathf.Clamp(vector.y, mClampBounds.min.y, mClampBounds.max.y);
    }

    void Awake() {
        // Scales drag speed against screen width: 0.75 at 1024 pixels wide and 0.375 at 2048.
        mDragScale = ( 1024f / Screen.width ) * 0.75f;
        mCamParent = Camera.main.transform.parent.gameObject;
    }

    // Use this for initialization
    void Start() {
        // Makes this object receive NGUI events that no widget handled.
        UICamera.fallThrough = gameObject;

        int mask = (1 << LayerMask.NameToLayer("Foo"));

        // The sandbox adds the prop layers, so the UI camera also sends events to props.
        if (CSFacade.Global.editorController.isSandbox) {
            mask |= (1 << (LayerMask.NameToLayer("PropCollide") & 31));
            mask |= (1 << (LayerMask.NameToLayer("Prop") & 31));
        }

        var cam = mCamParent.GetComponentInChildren<UICamera>();
        cam.eventReceiverMask = mask;
    }

    void OnClick() {
        Messenger.Broadcast(ClickFallThroughEvent);
    }

    void OnDragStart() {
        CameraState camState = Camera.main.gameObject.GetComponent<CameraFSM>().state;

        // A drag does not interrupt a scripted camera move.
        if (camState == CameraState.Scripted)
            return;

        Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Dragging;

        var springPosition = mCamParent.GetComponent<SpringPosition>();

        if (springPosition != null) {
            // Disabling the spring stops it pulling toward an old target when a new drag begins.
            springPosition.enabled = false;
        }
    }

    void OnDrag(Vector2 delta) {
        if (Camera.main.gameObject.GetComponent<CameraFSM>().state != CameraState.Dragging)
            return;
        
		var springPosition = mCamParent.GetComponent<SpringPosition>();
		// Builds on the spring's pending target rather than the current position, so quick drags
		// add up.
		Vector3 newPos = springPosition ? springPosition.target : mCamParent.transform.position;

        // The delta is subtracted so the scene follows the pointer; a 100-pixel drag at 1024 width
        // moves 0.75 units.
        newPos.x -= delta.x * mDragScale * 0.01f;
        newPos.y -= delta.y * mDragScale * 0.01f;

        clampMaxOffset(ref newPos);

        SpringPosition.Begin(mCamParent, newPos, SpringStrength);
    }

    void OnDragEnd() {
        if (Camera.main.gameObject.GetComponent<CameraFSM>().state != CameraState.Dragging)
            return;

        Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Free;
    }
}
