/*
 * Editor input for building a level on an integer grid, registered as the UI camera's fall-through
 * object so presses not taken by UI reach it. Press and release arrive through OnPress: a release
 * in the same cell with no drag draws or erases, depending on the editor state. Update handles
 * arrow-key camera movement, two-finger pinch zoom and pan, and drag panning. Camera moves go
 * through SpringMoveCamera so repeated moves add to one spring target. After a spawn, clicks are
 * ignored for half a second.
 */
using UnityEngine;

public class FSInteractionController : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// World-space area a grid cell must fall inside, inclusive on all sides, before drawing or
	/// painting there.
	/// </summary>
	public static Bounds GridBounds = new Bounds(FSSceneController.BoundsCenter, FSSceneController.BoundsSize);
	/// <summary>
	/// Seconds after a spawn during which OnClick does nothing, so the press that placed an object
	/// does not also select it.
	/// </summary>
	private static float mSpawnItemClickDelay = .5f;
	#endregion
	
	#region Fields

	private LayerMask mDrawEraseLayerMask;
	private RaycastHit mRaycastHit;
	/// <summary>
	/// Starting field of view, later overwritten by pinch zoom with the new orthographic size or
	/// field of view.
	/// </summary>
	private float mLastEditFOV = 30.0f;
	private bool mDragging;
	private bool mHasDragged;
	private bool mItemSpawned;
	private float mItemSpawnTime;
	/// <summary>
	/// OnClick only forwards a click to a scriptable if the press also began on one.
	/// </summary>
	private bool mPressStartedOnScriptable;
	/// <summary>
	/// Cell under the pointer at press time. A drag starts once the pointer leaves it, and a
	/// release in it counts as a tap.
	/// </summary>
	private GridPoint mPressedPoint;
	
	private StudioEditorController editorController;
	
	
	public float perspectiveZoomSpeed = 0.02f;
	public float orthoZoomSpeed=0.02f;
	public float mouseCameraSpeed = -0.3f;
	public float touchCameraSpeed = -0.02f;
	public float arrowCameraSpeed = 0.2f;
	private static float mSpringStrength = 8;
	private static float mRayDistance = 100f;

	#endregion
	
	#region Unity Lifecycle
    private void Start()
    {
		editorController = CSFacade.Global.editorController as StudioEditorController;
		// Raycasts in this class hit only these three layers.
		mDrawEraseLayerMask = 1 << LayerMask.NameToLayer("Foo") | 
				1 << LayerMask.NameToLayer("PropCollide") | 
				1 << LayerMask.NameToLayer("Prop");
	
		UICamera.fallThrough = this.gameObject;
		Camera.main.fieldOfView = mLastEditFOV;
		
        // The matching RemoveListener is in OnDestroy.
        Messenger.AddListener<GameObject>(FSPropTileView.EventOnPropTileDropped, OnPropTileDropped);
	}

	private void OnPropTileDropped(GameObject selectedObj)
    {
        editorController.createPrefab = selectedObj;
        // A dropped tile becomes the prefab to create and is drawn at the cell under the pointer.
        HandleDraw();
    }

    private void StartSpawnDelay()
    {
	    mItemSpawned = true;
	    mItemSpawnTime = Time.time;
    }
	
	void Update()
	{
		if (editorController.state == StudioEditorState.Play) {
			// The error is only logged; the rest of Update still runs.
			Debug.LogError("Should not be running in Play mode");
		}
		
		HandleArrowKeysCamera();
		bool hasPinchZoomed = HandlePinchZoom();
		
		// Drag panning is skipped while pinching, so the two-finger pan is not added a second
		// time.
		if (mDragging && !hasPinchZoomed) {
			HandleDrag();
		}
		
		// The spawn flag clears once 0.5 s have passed: spawned at 10.0, it is still set at 10.3
		// and cleared at 10.5.
		if (mItemSpawned) {
			float dt = Time.time - mItemSpawnTime;
			if (dt >= mSpawnItemClickDelay) {
				mItemSpawned = false;
			}
		}
	}
	
	#endregion
	
	#region UICamera Event Handlers
	
	private void OnPress(bool pressed)
	{
		// A press while something is selected deselects it. Outside Move state, that press ends
		// there, so no drag or tap follows.
		if (pressed && CSFacade.Global.editorController.Selected != null) 
		{
			CSFacade.Global.editorController.DeselectScriptable();
			if (editorController.state != StudioEditorState.Move) {
				return;
			}
		}

		mDragging = pressed;
		if (pressed) {
			mPressStartedOnScriptable = ScriptableUnderMouse() != null;
		}
		
		if (pressed) {
			mHasDragged = false;
			mPressedPoint = MouseToGridPoint();
		}
		else {
			GridPoint currentPoint = MouseToGridPoint();
			// A tap means release in the pressed cell with no drag in between; only then are draw
			// or erase applied.
			if (currentPoint.x == mPressedPoint.x && currentPoint.y == mPressedPoint.y && !mHasDragged) {
				HandlePress(pressed);
			}
			
			mHasDragged = false;
		}
	}
	
	private CSScriptableView ScriptableUnderMouse()
	{
		CSScriptableView view = null;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// The ray reaches 100 units and hits only the draw/erase layers.
		if (Physics.Raycast(ray, out mRaycastHit, mRayDistance, mDrawEraseLayerMask)) {
			view = mRaycastHit.collider.gameObject.GetComponent(typeof(CSScriptableView)) as CSScriptableView;
		}

		return view;
	}
	
	private void OnClick() 
	{
		if (mItemSpawned) {
			return;
		}
		
		CSScriptableView view = ScriptableUnderMouse();
		if (view != null && mPressStartedOnScriptable) {
			view.HandleClick();
		} else {
			CSFacade.Global.editorController.DeselectScriptable();
		}
	}
	
	private void HandlePress(bool pressed) {
		// Tools act on release only. In states other than Draw and Erase, a tap does nothing here.
		if (pressed == false) {
			switch (editorController.state) {
					case StudioEditorState.Draw:
						HandleDraw();
						break;
					case StudioEditorState.Erase:
						HandleErase();
						break;
					}
			}
	}
	
	#endregion
	
	#region Event Handlers
	
	void HandleDrag() {
		GridPoint p = MouseToGridPoint();
		// Movement inside the pressed cell does not count as a drag, so small jitter still allows
		// a tap.
		if (p.x == mPressedPoint.x && p.y == mPressedPoint.y) {
			return;
		}	
		mHasDragged = true;
		switch (editorController.state)
        {
                    case StudioEditorState.Move: 
                        HandleMouseCamera();
                        break;

					case StudioEditorState.Draw:
						HandleMouseCamera();
						break;
					case StudioEditorState.Erase:
						HandleMouseCamera();
						break;
					}
	}
	
	bool HandlePinchZoom()
	{
		if (Input.touchSupported && Input.touchCount == 2) {
			// Getting the two fingers as touch objects
			Touch finger1 = Input.GetTouch(0);
			Touch finger2 = Input.GetTouch(1);
			
			// The position of each finger in the previous frame
			Vector2 finger1PrevPos = finger1.position - finger1.deltaPosition;
			Vector2 finger2PrevPos = finger2.position - finger2.deltaPosition;
			
			// Calculating the distance between fingers in previous frame and the current frame, then the diff.
			float prevDiff = (finger1PrevPos - finger2PrevPos).magnitude;
			float curDiff = (finger1.position - finger2.position).magnitude;
			// Positive when the fingers close in, which raises the size or field of view and zooms
			// out: a gap shrinking from 200 to 150 pixels adds 50 × 0.02 = 1 degree.
			float diff = prevDiff - curDiff;

			if (Camera.main.orthographic)
			{
				Camera.main.orthographicSize += diff*orthoZoomSpeed;
				Camera.main.orthographicSize = mLastEditFOV = Mathf.Max(Camera.main.orthographicSize, 0.1f);
			}
			else
			{
				Camera.main.fieldOfView += diff*perspectiveZoomSpeed;
				// Perspective zoom stays within 15–60 degrees; orthographic size stays at 0.1 or
				// more.
				Camera.main.fieldOfView = mLastEditFOV = Mathf.Clamp(Camera.main.fieldOfView, 15, 60);
			}
			
			Vector2 prevCenter = Vector2.Lerp(finger1PrevPos, finger2PrevPos, .5f);
			Vector2 curCenter = Vector2.Lerp(finger1.position, finger2.position, .5f);
			Vector2 diffCenter = curCenter - prevCenter;
			// The negative speed moves the camera against the fingers: a 10-pixel rightward move
			// of the midpoint shifts the target by −0.2 on x.
			SpringMoveCamera(touchCameraSpeed * diffCenter.x, touchCameraSpeed * diffCenter.y);
			
			return true;
		}
		
		return false;
	}

	void HandleArrowKeysCamera()
	{
		// Arrow Keys
		if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
		{
			SpringPosition spring = Camera.main.gameObject.GetComponent<SpringPosition>();
			if (spring != null) {
				// The spring is disabled so it does not pull the camera back toward an old target
				// while the keys move it.
				spring.enabled = false;
			}
			
			float x = arrowCameraSpeed * Input.GetAxis("Horizontal");
			float y = arrowCameraSpeed * Input.GetAxis("Vertical");
			Vector3 campos = Camera.main.transform.position;
			// Each axis is cut so the camera stops at the clamp bounds: at x 9.9 with max 10, a
			// 0.2 step becomes 0.1.
			if (x < 0) {
				if (campos.x + x < CSTouchControl.ClampBounds.min.x) {
					x = CSTouchControl.ClampBounds.min.x - campos.x;
				}
			} else if (x > 0 ) {
				if (campos.x + x > CSTouchControl.ClampBounds.max.x) {
					x = CSTouchControl.ClampBounds.max.x - campos.x;
				}
			}
			if (y < 0) {
				if (campos.y + y < CSTouchControl.ClampBounds.min.y) {
					y = CSTouchControl.ClampBounds.min.y - campos.y;
				}
			} else if (y > 0 ) {
				if (campos.y + y > CSTouchControl.ClampBounds.max.y) {
					y = CSTouchControl.ClampBounds.max.y - campos.y;
				}
			}
			
			Vector3 moveVector = new Vector3(x,y,0);
			Camera.main.gameObject.transform.Translate(moveVector);	
		}
	}
	
	void HandleMouseCamera()
	{
		// Mouse
		float x,y;

		if (Input.touchSupported && Input.touches.Length > 0) {
			// Touch deltas are scaled to a 96-dpi screen: at 192 dpi the factor is 0.5. When
			// Screen.dpi reports 0, the factor is 1.
			float dpiScaleFactor = (96f/ ((Screen.dpi > 0) ? Screen.dpi : 96f));
			Vector2 deltaTouch = Input.GetTouch(0).deltaPosition;
			x = touchCameraSpeed * deltaTouch.x * dpiScaleFactor;
			y = touchCameraSpeed * deltaTouch.y * dpiScaleFactor;
		}else {
			x = mouseCameraSpeed * Input.GetAxis("Mouse X");
			y = mouseCameraSpeed * Input.GetAxis("Mouse Y");
		}

		SpringMoveCamera(x, y);
	}

	private void SpringMoveCamera(float deltaX, float deltaY)
    {
		Vector3 campos = Camera.main.transform.position;
        SpringPosition spring = Camera.main.gameObject.GetComponent<SpringPosition>();

        // Adding to the active spring's target, not the lagging camera position, lets quick
        // successive moves add up.
        var target = spring && spring.enabled ? spring.target : campos;
        target.x += deltaX;
        target.y += deltaY;
        // The target passes by reference to CSTouchControl.clampMaxOffset before the spring
        // starts.
        CSTouchControl.clampMaxOffset(ref target);
        SpringPosition.Begin(Camera.main.gameObject, target, mSpringStrength);
	}
	
	static public GridPoint MouseToGridPoint() 
	{
		// The depth is the negated camera z, the distance to the z = 0 plane for a camera looking
		// along +z.
		Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
		// x rounds to the nearest integer and y floors: world (2.6, 3.9) gives cell (3, 3), and
		// (2.4, −0.1) gives (2, −1).
		var x = Mathf.FloorToInt(v.x + .5f);
		var y = Mathf.FloorToInt(v.y);

		return new GridPoint(x, y);
	}
	
	static public bool InGridBounds(GridPoint point)
    {
		return
				point.y >= GridBounds.min.y &&
			    point.y <= GridBounds.max.y &&				
				point.x >= GridBounds.min.x &&
				point.x <= GridBounds.max.x;		
	}
	
	void HandleDraw()
    {
		GridPoint p = MouseToGridPoint();
		if (!InGridBounds(p))
        {
			return;
		}
		
		if (ScriptableUnderMouse() != null)
        {
			// don't overlap existing objects
			return;
		}

        if (editorController.createPrefab == null)
        {
            return;
        }

        var pos = new Vector3(p.x, p.y, 0);

        // Placed at the cell's integer position and parented under the scene, with physics paused
        // so it stays put in the editor.
        var go = Instantiate(editorController.createPrefab, pos, Quaternion.identity) as GameObject;

        go.transform.parent = CSFacade.Global.processor.scene.transform;

        var c = go.GetComponent<CSScriptableController>();
	    if (c)
	    {
	        c.PausePhysics();
	    }

        var view = go.GetComponent(typeof(IPlatformScriptableView)) as IPlatformScriptableView;
	    if (view == null)
	    {
            // The error is only logged; the object stays in the scene either way.
            Debug.LogError("Not an IPlatformScriptableView - cannot add to logical grid");
	    }

        CSFacade.Global.processor.scene.IsDirty = true;

        // Starts the half-second window in which OnClick ignores clicks.
        StartSpawnDelay();
		return;
	}

	private void HandlePaint()
	{
		GridPoint point = MouseToGridPoint();
		if (!InGridBounds(point))
		{
			return;
		}
		
		if (ScriptableUnderMouse() != null) {
			// don't overlap existing objects
			return;
		}
		
		StudioEditorController studioEditor = CSFacade.Global.editorController as StudioEditorController;
		if (studioEditor.paintModeSelectedGameObject == null)
		{
			return;
		}

		Vector3 pos = new Vector3(point.x, point.y, 0);
		CSScriptableController originalPropController = studioEditor.paintModeSelectedGameObject.GetComponent<CSScriptableController>();
		GameObject go = (GameObject) Instantiate(studioEditor.paintModeSelectedGameObject);
		go.transform.position = pos;
		go.transform.parent = CSFacade.Global.processor.scene.transform;

		CSScriptableController spawnedPropController = go.GetComponent<CSScriptableController>();
		if (spawnedPropController)
		{
			// The copy takes gravity and kinematic settings from the source object's controller
			// before its physics are paused.
			spawnedPropController.useGravity = originalPropController.useGravity;
			spawnedPropController.isKinematic = originalPropController.isKinematic;
			spawnedPropController.PausePhysics();
		}

		ScrollWorldIfAtEdge();
		CSFacade.Global.processor.scene.IsDirty = true;
        StartSpawnDelay();
	}

	private void ScrollWorldIfAtEdge()
    {
		Vector3 mousePos = Input.mousePosition;
		int scrollBoundary = 100;
		
		float scrollDeltaX = 0, scrollDeltaY = 0;
		float scrollSpeed = 1f;
		// Within 100 pixels of an edge, the camera target moves one unit per call toward that
		// edge; x 50 gives −1 on x.
		if (mousePos.x < scrollBoundary) {
			scrollDeltaX = -scrollSpeed;
		} 
		else if (mousePos.x > Screen.width - scrollBoundary) {
			scrollDeltaX = scrollSpeed;
		}
		
		if (mousePos.y < scrollBoundary) {
			scrollDeltaY = -scrollSpeed;
		} 
		else if (mousePos.y > Screen.height - scrollBoundary) {
			scrollDeltaY = scrollSpeed;
		}

		if (scrollDeltaX != 0 || scrollDeltaY != 0)
		{
			SpringMoveCamera(scrollDeltaX, scrollDeltaY);
		}
	}
	
	
	void HandleErase() 
	{
		CSScriptableView view = ScriptableUnderMouse();
		if (view != null) {
			view.Erase();		
		}
	}
	
	private void OnDestroy()
	{
		Messenger.RemoveListener<GameObject>(FSPropTileView.EventOnPropTileDropped, OnPropTileDropped);
	}
	
	#endregion
}
