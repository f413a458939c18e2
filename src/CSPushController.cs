/*
 * Push command: on start it looks for a target within reach. If none is found it plays a confused
 * animation; otherwise a coroutine shoves the target sideways, away from the pusher. Completion is
 * tracked by a flag that either coroutine clears at its end. Progress is reported on a fixed
 * two-second scale measured by the processor's clock.
 */
using UnityEngine;
using System.Collections;

public class CSPushController : CSCommandController {
    
    private const float			mAnimTime = 2.0f;
	private const float			mPushStrength = 2.0f;
	/// <summary>
	/// Largest allowed gap, in units, between the nearest bounds points of pusher and current
	/// target; also the search radius for the fallback prop lookup.
	/// </summary>
	private const float			mAllowedDistance = 2.0f;

	private bool				mPushing;
    private CSPushModel			mModel;
    
    public CSPushController(CSPushModel model, CSScriptableView view, CSEventLinkController eventLinkController) : 
                            base(model, view, eventLinkController) {
        mModel = model;
    }
    
    public override CSExecutableModel model {
        get {
            return mModel;
        }
    }

    public override void StartExecution () {
        base.StartExecution();

		mPushing = true;
		CSScriptableController pushee = FindPushee();
		if (pushee == null) {
			StartManagedCoroutine(NoPushee());
		} else {
			StartManagedCoroutine(PushSequence(pushee));
		}
    }
    
    public override void Execute() {
    }

	/// <summary>
	/// Prefers the event context's active target when in reach, else the closest prop found by the
	/// view's controller within the same reach. A candidate without a rigidbody ends the search
	/// with null. A kinematic one is made dynamic so the later force can move it.
	/// </summary>
	CSScriptableController FindPushee () {
		// start with the current targeted object
		CSScriptableController target = eventLinkController.context.target;
		if (target != null && target.gameObject.activeSelf) {
			// Distance is measured between the nearest points on each collider's bounds rather
			// than between centres, so large objects count as reachable sooner.
			Vector3 pushPt = mScriptableView.GetComponent<Collider>().ClosestPointOnBounds (target.transform.position);
			Vector3 targetPt = target.GetComponent<Collider>().ClosestPointOnBounds (mScriptableView.transform.position);
			float distance = Vector3.Distance (pushPt, targetPt);
			
			if (distance <= mAllowedDistance) {
                Rigidbody body = target.GetComponent<Rigidbody>();
                if (body == null) {
                    return null;
                }

				if (target.GetComponent<Rigidbody>().isKinematic) {
					target.GetComponent<Rigidbody>().isKinematic = false;
				}
				return target;
			}
		}
		
		// ok no targeted object or not in range. Try just finding the closest one in fridge distance regardless
		// of targeting
		target = mScriptableView.controller.closestProp(CSPropType.Any, mAllowedDistance);
		if (target != null) {
            Rigidbody body = target.GetComponent<Rigidbody>();
            if (body == null) {
                return null;
            }
			if (target.GetComponent<Rigidbody>().isKinematic) {
				target.GetComponent<Rigidbody>().isKinematic = false;
			}
			return target;
		}

		return null;
	}

	IEnumerator NoPushee () {

		// say can't find anything to push
		if (mScriptableView.animator != null) {
			mScriptableView.animator.SetTrigger ("confused");
			yield return new WaitForSeconds(2.0f);
		}
		
		mPushing = false;
	}

	IEnumerator PushSequence (CSScriptableController pushee) {
		// Side is fixed before the push starts; a target at exactly the same x counts as on the
		// right and is pushed right.
		bool onRight = pushee.transform.position.x >= mScriptableView.transform.position.x;

        mScriptableView.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
		
		Rigidbody rigidbody = mScriptableView.GetComponent<Rigidbody>();
		if (rigidbody != null) {
			rigidbody.velocity = Vector3.zero;
		}

		if (mScriptableView.animator != null) {
			mScriptableView.animator.SetTrigger ("pushing");
		}
		
		yield return new WaitForSeconds(0.5f);

		CSFacade.Global.PlayOneShot (CSFacade.Global.fxSpawner.Throw);
        
		Rigidbody pusheeRigidbody = pushee.GetComponent<Rigidbody>();
		pusheeRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		pusheeRigidbody.velocity = Vector3.zero;

		Vector3 force = (onRight ? Vector3.right : Vector3.left) * mPushStrength;
		
		// VelocityChange ignores mass, so every pushee gets 2 units per second sideways plus a
		// small spin about its local z axis.
		pusheeRigidbody.AddForce (force, ForceMode.VelocityChange);
        pusheeRigidbody.AddRelativeTorque(new Vector3(0, 0, -0.2f), ForceMode.VelocityChange);

		yield return new WaitForSeconds (0.5f);
		
		mPushing = false;
	}

	public override bool IsDone() {
		return !mPushing;
	}
    
     public override float GetPercentDone() {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mAnimTime);
    }
}
