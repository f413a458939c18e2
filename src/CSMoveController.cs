/*
 * Jetpack move command. It walks the scriptable along the model's distance vector with the physics
 * walk of CSWalkBaseController, capped at 0.125, with the jetpacking animation and a jetpack
 * sound. For astronauts, every child particle system also plays. Progress is elapsed simulation
 * time over the model's time.
 */
using UnityEngine;

public class CSMoveController : CSWalkBaseController
{
	private CSMoveModel mModel;
	
	public CSMoveController(CSMoveModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base (model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override CSExecutableModel model {
		get { return mModel; }
	}
	
	public override void StartExecution() {
		
		// Set before SetWalkVector and the base start, so the walk uses this cap.
		mMaxVelocity = 0.125f;
		
		if (mScriptableView.animator != null) {
			mScriptableView.animator.SetBool("jetpacking", true);
		}
		
		SetWalkVector(mModel.distVector);
		base.StartExecution();
	
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.Jetpack), mScriptableView.transform.position);

	if(mScriptableView.model.scriptableType == CSScriptableType.Astronaut)
		{
			ParticleSystem[] particleSystems = mScriptableView.gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem system in particleSystems)
				system.Play();
		}
	} 
	
	public override void FinishExecution() {
		base.FinishExecution();
		
		// When the loop's next command is another Move, jetpacking stays on so the animation runs
		// on between the two moves.
		CSCommandType nextCommand = mScriptableView.controller.nextLoopCommandType;
		
		// special trigger to toggle off move anim
		
		if (mScriptableView.animator != null && nextCommand != CSCommandType.Move) {
			mScriptableView.animator.SetBool("jetpacking", false);
		}
	}
	
	public override void Execute() {
		ExecuteWalkWithPhysics();
	}
	
	public override float GetPercentDone() {
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime)/mModel.time);
	}
}
