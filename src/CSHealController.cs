/*
 * Command that adds one health to the object tagged Player, announces it with
 * PlayerHealthNotification, and counts as done half a second later.
 */
using UnityEngine;
using System.Collections;

public class CSHealController : CSCommandController
{
	private CSHealModel mModel;
	private bool mHealing;
	/// <summary>
	/// 5.5 / 1.5 ≈ 3.67 s, the span over which GetPercentDone spreads progress.
	/// </summary>
	private float mAnimTime = (float)5.5 / 1.5f;
	
	public CSHealController(CSHealModel model, CSScriptableView view, CSEventLinkController eventLinkController): base(model, view, eventLinkController)
	{
		mModel = model;
	}
	
	public override CSExecutableModel model {
		get { return mModel; }
	}
	
	private IEnumerator GiveHealth() {
		mHealing = true;
		GameObject playerGO = GameObject.FindWithTag("Player");
		// With no Player-tagged object nothing is healed, but the half-second wait still runs.
		if (playerGO) {
			CSFooController playerController = playerGO.GetComponent<CSFooController>();
			playerController.ModifyHealth(1);
			Messenger.Broadcast(CSFacade.PlayerHealthNotification);
		}
		yield return new WaitForSeconds(.5f);
		mHealing = false;
	}
	
	public override void StartExecution() {
		base.StartExecution();
		mScriptableView.StartCoroutine(GiveHealth());
	}

	public override void Reset() {
		base.Reset();
		mHealing = false;
	}
	
	public override bool IsDone() {
		return !mHealing;
	}

	public override float GetPercentDone() {
		// Example: 1.5 s after the start gives 1.5 / 3.67 ≈ 0.41. Progress reaches 1 at about 3.67
		// s, while IsDone turns true after 0.5 s.
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime)/mAnimTime);
	}
}
