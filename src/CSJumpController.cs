/*
 * Makes a scriptable jump using its rigidbody. StartExecution triggers the animation, turns on
 * physics and gravity, and schedules two velocity impulses, while Execute turns the scriptable
 * toward the model's lookAtVector on each step. The command is done once at least 0.5 s of
 * simulation time has passed and the controller reports it grounded. A view that is being dragged
 * skips all of this and counts as done.
 */
using System.Collections;
using UnityEngine;

public class CSJumpController : CSCommandController
{
	private CSJumpModel mModel;
	private float mJumpUpForce = 14f;
	private float mJumpForce   = 2.7f;
	private float mRotateSpeed  = 10f;
	
	public CSJumpController(CSJumpModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base (model, view, eventLinkController)
	{
		mModel = model;
	}

	public override CSExecutableModel model {
		get { return mModel; }
	}

	public override void StartExecution() {
		if (mScriptableView.dragging)
			return;
		
		base.StartExecution();
		
		if (mScriptableView.animator) {
			mScriptableView.animator.SetTrigger("jump");
			
		}
		
		if (mScriptableView.GetComponent<Rigidbody>()) {
			mScriptableView.GetComponent<Rigidbody>().isKinematic = false;
			mScriptableView.GetComponent<Rigidbody>().useGravity = true;
			
			// Zeroes vertical velocity so the jump height does not depend on whether the body was
			// already rising or falling.
			Vector3 vel = mScriptableView.GetComponent<Rigidbody>().velocity;
			vel.y = 0;
			mScriptableView.GetComponent<Rigidbody>().velocity = vel;
			
			CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.JumpClip);			
			mScriptableView.StartCoroutine(DelayJump());
			
		} else {
			Debug.LogWarning("No rigidbody, so no jumping for you!");
		}
	}

	IEnumerator DelayJump() {
		
		// Waits 0.08 × 25 / 15 ≈ 0.133 s before the upward push, then 0.08 s more before the push
		// along lookAtVector.
		yield return new WaitForSeconds(0.08f * 25 / 15);
		
		// VelocityChange adds 14 units per second upward at once, regardless of mass.
		mScriptableView.gameObject.GetComponent<Rigidbody>().AddForce(mScriptableView.gameObject.transform.up * mJumpUpForce, ForceMode.VelocityChange);
		yield return new WaitForSeconds(0.08f);
		mScriptableView.gameObject.GetComponent<Rigidbody>().AddForce(mModel.lookAtVector * mJumpForce, ForceMode.VelocityChange);
		
		
	}

	public override void Execute() {
		if (mScriptableView.dragging)
			return;
		
		// Code to force foo to look in correct direction:
		if (mScriptableView.GetComponent<Rigidbody>() == null) return;
		
		Quaternion targetRotation = Quaternion.LookRotation (mModel.lookAtVector);
		// Each call covers Time.fixedDeltaTime × 10 of the remaining angle, for example 0.02 × 10
		// = 0.2.
		mScriptableView.gameObject.transform.localRotation = Quaternion.Slerp (mScriptableView.gameObject.transform.localRotation, targetRotation, Time.fixedDeltaTime * mRotateSpeed);
	}

	public override void FinishExecution() {
		if (mScriptableView.dragging)
			return;
		
		if (mScriptableView.GetComponent<Rigidbody>() != null && !mScriptableView.gameObject.GetComponent<Rigidbody>().isKinematic)
			mScriptableView.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		// Spawn smoke
		GameObject smoke = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.GroundSmokeFxPrefab, true);
		smoke.transform.position = mScriptableView.transform.position;
		
		base.FinishExecution();
	}
	
	public override void Reset() {
		base.Reset();
	}
	
	public override bool IsDone() {
		if (mScriptableView.dragging)
			return true;
		
		// minimum animation time...
		if (CSProcessor.simTime - mStartTime < 0.5f)
			return false;
		
		return mScriptableView.controller.IsGrounded();
	}

	public override float GetPercentDone() {
		// Progress reaches 1 after 0.6 s; for example, 0.3 s gives 0.5.
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / 0.6f);
	}
}
