/*
 * Opening camera move for a mission. It disables the manual spring and sets the camera state to
 * Cutscene, waits 1 s, then tweens the camera to x 0 at its current height and depth over 3 s.
 * After that it returns the state to Free and runs the callback.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class KitchenMissionOpeningCutscene : MonoBehaviour
{
	private Tweener mTween;
	private Coroutine mCoroutine;

	public void StopCutscene()
	{
		if (mTween != null)
		{
			mTween.Kill();
			mTween = null;
		}

		if (mCoroutine != null)
		{
			StopCoroutine(mCoroutine);
			mCoroutine = null;
		}
	}

	/// <summary>
	/// Does not call StopCutscene first, so a sequence already running keeps going alongside the
	/// new one.
	/// </summary>
	public void StartCameraSequence(Callback callback)
	{
		mCoroutine = StartCoroutine(CameraSequence(callback));
	}
	
	IEnumerator CameraSequence(Callback callback)
	{
		// Disable manual camera control.
		SpringPosition sp = Camera.main.gameObject.GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;
		
		// Let the camfsm know we are cutscening.
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;

		Transform cam = Camera.main.transform;
		Vector3 camPos = Camera.main.transform.position;

		yield return new WaitForSeconds(1);

		mTween = cam.DOMove(new Vector3(0, camPos.y, camPos.z), 3.0f).SetEase(Ease.InOutQuad);
		yield return new WaitForSeconds(3.0f);

		// Re-enable camera control.
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Free;
		
		// Call the mission completion callback.
		callback();
	}
}
