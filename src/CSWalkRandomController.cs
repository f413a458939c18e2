/*
 * Walks the character by a vector the model regenerates on every start. Physics, time-out and
 * completion come from CSWalkBaseController.
 */
using UnityEngine;

public class CSWalkRandomController : CSWalkBaseController {
	
    public override CSExecutableModel model {
		get {
			return mModel;
		}
	}

	private Vector3 destVector;
	private CSWalkRandomModel mModel;

	public CSWalkRandomController(CSWalkRandomModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override void StartExecution () {
		// Called on each start, so repeated runs of this command walk along newly generated
		// vectors.
		mModel.generateNewDistance();
		SetWalkVector(mModel.distVector);
		
		base.StartExecution ();
	}
	
	public override void Execute ()
	{
		ExecuteWalkWithPhysics();
	}
}
