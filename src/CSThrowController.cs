/*
 * A command that throws a prop: the one the view's controller is holding, or a temporary default
 * prop made for the throw. It picks a side from the event target's x position, or from the view's
 * heading when there is no target. If an animator is present, it turns the character, plays the
 * throw and releases at a fixed point in the clip. The prop is detached with a side-based force,
 * and mThrowing stays true until the rest of the animation, or 0.5 s, has passed.
 */
using UnityEngine;
using System.Collections;


public class CSThrowController : CSCommandController
{
	const float throwStrength = 6.0f;
	private static Vector3 mThrowOffset = new Vector3(0f, 0.6f, 0f);
	private static Vector3 RightThrowForce = new Vector3(1f, 1.5f, 0f);
	private static Vector3 LeftThrowForce = new Vector3(-1f, 1.5f, 0f);
	private static Vector3 RightBananaThrowForce = new Vector3(1f, 0f, 0f);
	private static Vector3 LeftBananaThrowForce = new Vector3(-1f, 0f, 0f);

	private const float mAnimTime = 1.6f;
	/// <summary>
	/// The release point in the throw clip, 52/60 s, about 0.867 s.
	/// </summary>
	private const float mThrowTime = 52f/60f;

	private CSThrowModel mModel;
	public override CSExecutableModel model { get { return mModel; } }
	private bool mThrowing;

	public Vector3 propPosition
	{
		get {
			// The offset grows with the view's height scale: at localScale.y 2 the prop appears
			// 1.2 above the view.
			return mScriptableView.transform.position + mThrowOffset * mScriptableView.transform.localScale.y;
		}
	}

	public CSPropController InstantiateDefaultProp()
	{
		var fooType = (CSFooType)mScriptableView.model.scriptableType;

		CSFooData fooData;
		// Apple is used when fooData has no entry for this view's type.
		CSPropType propType = CSPropType.Apple;
		if (CSFooConsts.fooData.TryGetValue(fooType, out fooData)) {
			propType = fooData.throwPropType;
		}

		GameObject go = GameObject.Instantiate(CSPropConsts.propData[propType].propPrefab, propPosition, Quaternion.identity) as GameObject;
		return go.GetComponent<CSPropController>();
	}

	public override void StartExecution()
	{
		base.StartExecution();
		mThrowing = true;
		mScriptableView.StartCoroutine(ThrowAndWait());
	}

	IEnumerator ThrowAndWait()
	{
		float heading;
		if (mEventLinkController.context.target != null) {
			// A target left of the thrower gives 270, one to the right gives 90, which the checks
			// below read as left and right.
			heading = (mEventLinkController.context.target.transform.position.x < mScriptableView.transform.position.x) ? 270f : 90f;
		} else {
			heading = mScriptableView.transform.rotation.eulerAngles.y;
		}

		if (mScriptableView.animator) {
			// Animate the throw
			mScriptableView.animator.SetTrigger("throw");
			// Faces the character +90 or -90 degrees about y to match the throw side before the
			// animation reaches the release.
			mScriptableView.transform.rotation = (heading <= 180f) ? Quaternion.Euler(0, 90, 0) : Quaternion.Euler(0, -90, 0);
			// Wait for throw to happen in animation
			yield return new WaitForSeconds(mThrowTime);
		}

		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Throw);

		// Determine if we have a prop and shoot it. Or instantiate a new one
		bool deleteAfterThrow = false;
		var prop = mScriptableView.controller.holdingProp;
		if (prop == null) {
			// Create a temporary prop
			prop = InstantiateDefaultProp();
			// A temporary prop is added to the scene only after it has been detached.
			deleteAfterThrow = true;
		}

		// LEFT AND RIGHT THROW STUFF
		Vector3 force;
		if (prop.propModel.propType == CSPropType.Banana) {
			CSBanana bananaController = prop.gameObject.GetComponent<CSBanana>();
			bananaController.thrower =  mScriptableView.controller as CSFooController;
			// Bananas are thrown flat, with (±6, 0, 0); other props get (±6, 9, 0). The thrower is
			// stored on the banana.
			force = ((heading < 180f ) ? RightBananaThrowForce : LeftBananaThrowForce) * throwStrength;
		} else {
			force = ( (heading < 180f ) ? RightThrowForce : LeftThrowForce ) * throwStrength;
		}

		prop.detach(force);
		if (deleteAfterThrow) {
			CSFacade.Global.processor.scene.AddProp(prop.view.gameObject);
		}
		// Waits the rest of the clip, 1.6 minus 0.867 or about 0.733 s, so the command lasts the
		// full animation; without an animator it waits 0.5 s.
		yield return mScriptableView.animator ? new WaitForSeconds(mAnimTime - mThrowTime) : new WaitForSeconds(0.5f);

		mThrowing = false;
	}

	public override void Reset()
	{
		base.Reset();
		mThrowing = false;
	}

	public override bool IsDone()
	{
		return !mThrowing;
	}

	public override float GetPercentDone()
	{
		// Elapsed simulation time over the 1.6 s animation, held between 0 and 1.
		return Mathf.Clamp01( (CSProcessor.simTime - mStartTime) / mAnimTime);
	}

	public CSThrowController(CSThrowModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController)
	{
		mModel = model;
	}
}
