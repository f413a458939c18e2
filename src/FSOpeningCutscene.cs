/*
 * Plays a camera fly-through. The goals are ordered along x; the camera jumps to each goal plus an
 * offset, pauses, then tweens to the next goal or to the end position. The callback runs after the
 * last tween. The coroutine and the current tween are tracked so StopCutscene can halt both.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class FSOpeningCutscene : MonoBehaviour
{
    private const float mSpeed = 5f;
    private const float mMaxTime = 3.0f;

	private Tweener mTween;
	private Coroutine mCoroutine;

	void Start()
	{

	}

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

	public void StartCameraSequence(GameObject[] goals, Vector3 goalOffset, Vector3 endPos, Callback callback)
	{
		StopCutscene();

		// Sorting by x reorders the caller's array in place; reversing when the leftmost goal is
		// nearer endPos makes the tour finish at the goal closest to it.
		if (goals.Length > 1)
		{
			System.Array.Sort(goals, (GameObject c1, GameObject c2) =>
			{ return c1.transform.position.x.CompareTo(c2.transform.position.x); });

			float d1 = Vector3.Distance(goals[0].transform.position, endPos);
			float d2 = Vector3.Distance(goals[goals.Length - 1].transform.position, endPos);

			if (d1 < d2)
			{
				System.Array.Reverse(goals);
			}
		}

		mCoroutine = StartCoroutine(CameraSequence(goals, goalOffset, endPos, callback));
	}

    IEnumerator CameraSequence(GameObject[] goals, Vector3 goalOffset, Vector3 endPos, Callback callback)
	{
		// Disable manual camera control.
		SpringPosition sp = Camera.main.gameObject.GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		// Let the camfsm know we are cutscening.
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;

		Transform cam = Camera.main.transform;

		// With no goals the loop is skipped and the callback runs at once.
		for (int i = 0; i < goals.Length; ++i)
		{
			Transform boxTrans = goals[i].transform;

			Vector3 startPos = boxTrans.position + goalOffset;
			Vector3 nextPos = (i + 1) < goals.Length ? (goals[i + 1].transform.position + goalOffset) : endPos;

			float distance = Vector3.Distance(startPos, nextPos);
			// Speed 5 with a 3 s cap: a distance of 10 takes 2 s, and a distance of 20 is capped
			// at 3 s.
			float tweenTime = Mathf.Min(mMaxTime, distance / mSpeed);

			cam.position = startPos;
			yield return new WaitForSeconds(0.6f);

			mTween = cam.DOMove(nextPos, tweenTime).SetEase(Ease.InOutQuad);
			yield return new WaitForSeconds(tweenTime);
		}

		// Call the mission completion callback.
		callback();
	}
}
