/*
 * Fades the view's object and its children to the model's alpha over the model's time with an
 * eased iTween. Completion goes to iTweenOnCompleted on that object, with this controller as the
 * parameter.
 */
using UnityEngine;

public class CSFadeController : CSCommandController {
	private CSFadeModel mModel;

	public CSFadeController(CSFadeModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController) {
		mModel = model;
	}

	public override CSExecutableModel model {
		get { return mModel; }
	}

	private void ExecuteFadeWithTween( ) {
		// Nothing is faded when StartTween returns false.
		if (!StartTween()) return;
		
		Debug.Log("Fade to " + mModel.alpha);
		Debug.Log("Fade model " + mScriptableView.gameObject.name);
		try
		{
			iTween.FadeTo(mScriptableView.gameObject,
			              iTween.Hash(
				"name", mTweenName,
				"alpha", mModel.alpha,
				"time", mModel.time,
				"onComplete", "iTweenOnCompleted",
				"onCompleteTarget", mScriptableView.gameObject,
				"onCompleteParams", this,
				"easeType", "easeInOutSine",
				"includeChildren", true));
		}
		catch{}
	}
	
	public override void Execute() {
		ExecuteFadeWithTween ();
	}
}
