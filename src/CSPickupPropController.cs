/*
 * Command that picks up the prop the scene's closestProp returns for the model's type. It stores
 * the prop both on the scriptable's controller and in the event-link context. IsDone stays false
 * while a coroutine waits out the animation.
 */
using UnityEngine;
using System.Collections;

public class CSPickupPropController : CSCommandController {
	private CSPickupPropModel mModel;
	private bool mPickingUp;
	/// <summary>
	/// 28 / 10 = 2.8 s in total for a pickup with an animator.
	/// </summary>
	private float mAnimTime = (float)28 / 10;
	
	public CSPickupPropController(CSPickupPropModel model, CSScriptableView view, CSEventLinkController eventLinkController): base(model, view, eventLinkController) {
		mModel = model;
	}
	
	public override CSExecutableModel model {
		get { return mModel; }
	}
	
	public override void StartExecution() {
		base.StartExecution();
		
		mPickingUp = true;
		
		mScriptableView.StartCoroutine(PickingUpComplete());
	}
	
	private IEnumerator PickingUpComplete() {
		CSPropController prop = CSFacade.Global.processor.scene.closestProp(mScriptableView.controller, mModel.propType, 2f);
		if (prop == null) {
			if (mScriptableView.animator != null) {
				mScriptableView.animator.SetTrigger("confused");
				// With no prop, the command ends after 4 s of confusion, or after MinimumRuntime
				// when there is no animator.
				yield return new WaitForSeconds(4f);
			} else {
				yield return new WaitForSeconds(CSCommandController.MinimumRuntime);
			}
		}
		else {
			if (mScriptableView.animator != null) {
				mScriptableView.animator.SetTrigger("pickup");
				float pickupTime = 2f;
				yield return new WaitForSeconds(pickupTime);
				// The prop is attached 2 s in, partway through the animation, and the remaining
				// 0.8 s lets the animation finish.
				mScriptableView.controller.holdProp(prop);

				eventLinkController.context.holdingProp = prop;

				yield return new WaitForSeconds(mAnimTime - pickupTime);  // Extra time for pickup animation
			} else {
				mScriptableView.controller.holdProp(prop);

				eventLinkController.context.holdingProp = prop;

				yield return new WaitForSeconds(CSCommandController.MinimumRuntime);  // Extra time for pickup animation
			}
		}
		mPickingUp = false;
	}
	
	public override void Reset() {
		base.Reset();
		mPickingUp = false;
	}
	
	public override bool IsDone() {
		return !mPickingUp;
	}

	public override float GetPercentDone() {
		// Progress reaches 1 at 2.8 s, even on the 4 s confused path.
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime)/mAnimTime);
	}
}
