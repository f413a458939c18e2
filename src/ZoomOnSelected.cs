using UnityEngine;
using System.Collections;

/// <summary>
/// Zoom on selected.
/// Camera movement in the Mission scene for Player Review
/// </summary>
public class ZoomOnSelected : MonoBehaviour
{
	/// <summary>
	/// Guards against repeated zoom-ins. Only ZoomOutToWorld clears it.
	/// </summary>
	private bool mIsZoomed = false;
	
	private float mZoomTime = 0.32f;
	
	// zoom out positon
	private Vector3 mZoomOutPos = new Vector3(0.0f, 1.0f, -7);
	
	// zoom in position
	private Vector3 mZoomInPos = new Vector3(0.0f, 1.0f, -7);
	
	// camera's pitch with a foo target
	private float mZoomInPitch = 4.0f;
	
	// camera's pitch without a foo target
	private float mZoomOutPitch = 4.0f;
		
	/// <summary>
	/// Property: isZoomed
	/// </summary>
	public bool isZoomed
	{
		get { return mIsZoomed; }	
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Zooms the in to scriptable.
	/// </summary>
	/// <param name="view">View.</param>
	public void ZoomInToScriptable(CSScriptableView view)
	{
		// A zoom-in request while already zoomed is ignored until a zoom-out resets the flag.
		if (mIsZoomed) return;
		mIsZoomed = true;
		
		// get selected foo's bounds
		var bounds =  view.transform.GetComponentInChildren<Renderer>().bounds;
		// The bounds start from one child renderer and grow to cover all of them, so a character
		// built from several meshes is framed whole. A view with no child Renderer fails on the
		// line above.
		var renderers = view.transform.GetComponentsInChildren<Renderer>();
		foreach(var r in renderers)
		{
			bounds.Encapsulate(r.bounds);	
		}
		

		// set new zoom position
		var newCenter = bounds.center;
		
		
		// set new zoom position,
		// camera target transform is parent of the "Camera Controller"
		var cameraTarget = this.transform.parent.gameObject;
		var newZoomPos = cameraTarget.transform.position;
		// Only x follows the character; the target keeps its current y and z.
		newZoomPos.x = newCenter.x;
		
		// Spring
		SpringPosition.Begin(cameraTarget, newZoomPos, CSTouchControl.SpringStrength);
		
		// do zoom tweens
		StartCoroutine(DoZoomTweens(mZoomInPos, mZoomInPitch));
	}
	
	/// <summary>
	/// Zooms the out to world.
	/// </summary>
	public void ZoomOutToWorld()
	{
		// check if not zoomed, ignore
		if ( !mIsZoomed) return;
		mIsZoomed = false;
	
		// do zoom tweens
		StartCoroutine(DoZoomTweens(mZoomOutPos, mZoomOutPitch));
	}
	
	/// <summary>
	/// Dos the zoom tweens.
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="rotateX">Rotate x.</param>
	private IEnumerator DoZoomTweens(Vector3 pos, float rotateX)
	{
		// Stops any zoom tween still running on this object, so a new zoom replaces it instead of
		// competing with it.
		iTween.Stop(gameObject);
		yield return new WaitForEndOfFrame();
		
		//-------------------------------
		// move & rotate back to target over time, ease w/ quad
		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", mZoomTime, "isLocal", true, "easeType", "easeInOutQuad"));
		// Pitch is the local x rotation. It shares the move's 0.32 second ease, so position and
		// angle arrive together.
		iTween.RotateTo(gameObject, iTween.Hash("x", rotateX, "time", mZoomTime, "isLocal", true, "easeType", "easeInOutQuad"));
	}

}
