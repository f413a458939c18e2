using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Mission opening cutscene.
/// </summary>
public class MissionOpeningCutscene : MonoBehaviour
{
	/// <summary>
	/// Message broadcast once the fly-over has ended and the camera is back under free control;
	/// listeners must use this exact string.
	/// </summary>
	public const string CutsceneComplete = "CutsceneComplete";
	
	public GameObject StartObject = null;
	private Vector3 mStartPos = new Vector3();
	public Vector3 StartOffset = Vector3.zero;
	
	private Vector3 mEndPos = new Vector3();
	public GameObject EndObject = null;
	public Vector3 EndOffset = Vector3.zero;

	// camera travel speed, in units per second
	private float speed = 4.0f;
	
	// Use this for initialization
	void Start ()
	{
		// align camera with target
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;
		
		
		// Calculate end and start positions
		mStartPos = StartObject.transform.position + StartOffset;		// Find starting position
		mEndPos = EndObject.transform.position + EndOffset;				// End positions
		
		// Start camera sequence
		StartCoroutine(CameraSequence());
	}
	
	IEnumerator CameraSequence()
	{
		// Camera controller parent
		var camParent = Camera.main.transform.parent.gameObject;
		
		
		// Calculate distance, calculate total time needed
		var distance = Vector3.Distance(mStartPos, mEndPos);
		// Duration follows from a fixed speed. For example, points 20 units apart at 4 units per
		// second give a 5 second fly-over. If the two points coincide, the time is 0.
		var duration = distance / speed;
		
		
		// Move parent camera to start
		camParent.transform.position = mStartPos;
		
		// The camera holds at the start point for one second before it moves.
		yield return new WaitForSeconds(1);
				
		// Tween to end position over specified time...
		iTween.MoveTo(camParent.gameObject, iTween.Hash("time", duration, "easeType", "easeInOutQuad", "position", mEndPos));
		
		// Wait for the tween to end, then hand the camera back
		yield return new WaitForSeconds(duration);
		
		// The camera goes back to Free only after the full tween time has passed.
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Free;
		
		Messenger.Broadcast(CutsceneComplete);
	}
	
}
