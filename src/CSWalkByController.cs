/*
 * Walks the character by the model's distVector, measured from where it stands when the command
 * starts. All physics, timing and completion come from CSWalkBaseController.
 */
using UnityEngine;
public class CSWalkByController : CSWalkBaseController {
	
	    public override CSExecutableModel model {
		get {
			return mModel;
		}
	}

	private CSWalkByModel mModel;

	public CSWalkByController(CSWalkByModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override void StartExecution () {
		// Must come before base.StartExecution, which reads the vector's length for the time-out.
		SetWalkVector(mModel.distVector);
		
		base.StartExecution ();
	}
	
	public override void Execute ()
	{
		ExecuteWalkWithPhysics();
	}
}
