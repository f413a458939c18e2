/*
 * Command that hands the prop a scriptable is holding to a nearby foo. It stays busy for
 * CSCommandController.MinimumRuntime whether or not anything was given.
 */
using UnityEngine;
using System.Collections;

public class CSGiftController : CSCommandController
{
	private CSGiftModel mModel;
	private bool mGifting;
	
	public CSGiftController(CSGiftModel model, CSScriptableView view, CSEventLinkController eventLinkController): base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override CSExecutableModel model {
		get { return mModel; }
	}
	
	public Vector3 propPosition {
		get { return mScriptableView.transform.position + new Vector3(0, .75f, 0); }
	}
	
	static IEnumerator EnablePropCollisions(GameObject prop) {
		yield return new WaitForSeconds(.5f);
		prop.GetComponent<Rigidbody>().detectCollisions = true;
	}
	
	public override void StartExecution() {
		base.StartExecution();
		
		mGifting = true;

		// The timer starts before the early returns, so the command always finishes, even when
		// there is nothing to give or no foo nearby.
		mScriptableView.StartCoroutine(WaitMinimumTime());
		
		Debug.Log("Gift Animation");
		if (mScriptableView.controller.holdingProp == null) {
			Debug.Log("Nothing to give");
			return;
		}

		// Any foo type qualifies; a null result means nothing is handed over.
		CSFooController closestFoo = mScriptableView.controller.closestFoo(CSFooType.Any, 4);
		if (closestFoo == null) {
			Debug.Log("No nearby foo");
			return;
		}
		closestFoo.holdProp(mScriptableView.controller.holdingProp);
	}
	
	public override void Reset() {
		base.Reset();
		// Clears the flag so IsDone is true after a reset even if the timer coroutine never
		// finished.
		mGifting = false;
	}
	
	private IEnumerator WaitMinimumTime() {
		yield return new WaitForSeconds(CSCommandController.MinimumRuntime); // Wait for minimum time.
		mGifting = false;
	}
	
	public override bool IsDone() {
		return !mGifting;
	}
}
