/*
 * Collects a star in one step. StartExecution plays a pickup effect at the character, hides the
 * character, sends a collect-star event through the processor and broadcasts a notification, then
 * marks the command done.
 */
using UnityEngine;

public class CSWinGameController : CSCommandController
{	
    public override CSExecutableModel model {
		get {
			return mModel;
		}
	}

	private bool mIsDone;
	private CSWinGameModel mModel;
	public CSWinGameController(CSWinGameModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override void StartExecution() {
		base.StartExecution ();
		
		GameObject pickupEffect = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.PickupStarFxPrefab, true);
		pickupEffect.transform.position = mScriptableView.transform.position;
		// The game object is hidden after the effect is placed at its position.
		mScriptableView.gameObject.SetActive(false);
		CSCollectStarEventModel collectStarEvent = new CSCollectStarEventModel();
		// The event is raised as coming from this view's own controller.
		CSFacade.Global.processor.HandleEvent(mScriptableView.controller, collectStarEvent);
		Messenger.Broadcast(CSFacade.PlayerHitStarNotification);
		
		mIsDone = true;
	}
	
	public override void Reset ()
	{
		base.Reset ();
		// Clearing the flag lets the command run again; without it, IsDone would stay true after
		// the first run.
		mIsDone = false;
	}
	
	public override bool IsDone ()
	{
		// mIsDone is true once StartExecution has run.
		return mIsDone;
	}
	
}
