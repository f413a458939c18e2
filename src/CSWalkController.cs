/*
 * Walks the character using the model's destVector as the walk vector. The base controller treats
 * that vector as an offset from the current position and handles physics and completion.
 */
using UnityEngine;
public class CSWalkController : CSWalkBaseController {
	
    public override CSExecutableModel model {
		get {
			return mModel;
		}
	}

	private CSWalkModel mModel;

	public CSWalkController(CSWalkModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override void StartExecution () {
		// Set first so base.StartExecution bases the time-out on this vector's length.
		SetWalkVector(mModel.destVector);
		base.StartExecution ();
	}
	
	public override void Execute ()
	{
		ExecuteWalkWithPhysics();
	}
}
