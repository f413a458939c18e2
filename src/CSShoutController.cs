/*
 * A command that shows a shout on the view, sets the event link context's sender and time, and
 * dispatches a CSShoutEventModel through the global processor. It then reports itself not done
 * until a coroutine has waited MinimumRuntime seconds.
 */
using UnityEngine;
using System.Collections;

public class CSShoutController : CSCommandController
{
	private bool mShouting;

	private CSShoutModel mModel;
	public override CSExecutableModel model { get { return mModel; } }

	public override void StartExecution()
	{
		base.StartExecution();
		mScriptableView.DisplayShout(mModel.parameterIndex);
		// feed the event to whlo pass it to the link system
		eventLinkController.context.sender = mScriptableView.controller;
		eventLinkController.context.eventTime = System.DateTime.Now;
		CSShoutEventModel shoutEvent = new CSShoutEventModel(mModel.parameterIndex);
		CSFacade.Global.processor.dispatchEvent(mScriptableView.controller, shoutEvent);
		// Cleared by WaitMinimumTime or Reset; IsDone returns its inverse.
		mShouting = true;
		mScriptableView.StartCoroutine(WaitMinimumTime());
	}

	public override void Reset()
	{
		base.Reset();
		mShouting = false;
	}

	IEnumerator WaitMinimumTime()
	{
		yield return new WaitForSeconds(MinimumRuntime);
		mShouting = false;
	}

	public override bool IsDone()
	{
		return !mShouting;
	}

	public CSShoutController(CSShoutModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController)
	{
		mModel = model;
	}
}
