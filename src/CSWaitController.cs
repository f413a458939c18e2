/*
 * A command that does nothing but wait: it reports done once sim time since its start reaches the
 * model's time, and reports progress as the elapsed fraction of that time.
 */
using UnityEngine;
public class CSWaitController : CSCommandController {
	
    public override CSExecutableModel model {
		get {
			return mModel;
		}
	}

	private CSWaitModel mModel;

	public CSWaitController(CSWaitModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override void Execute () 
	{
		base.Execute ();
	}

	public override void Reset ()
	{
		base.Reset ();
		// The start time is zeroed on reset, so IsDone and GetPercentDone measure from whatever
		// start time the base class sets.
		mStartTime = 0;
	}
	
	public override bool IsDone ()
	{
		// With a model time of 2, the command is done once 2 seconds of sim time have passed since
		// mStartTime.
		return (CSProcessor.simTime - mStartTime >= mModel.time);
	}
	
	public override float GetPercentDone ()
	{
		// Progress is the elapsed fraction, clamped to 0–1: 1 second into a 2-second wait gives
		// 0.5.
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime)/mModel.time);
	}
}
