/*
 * A command that shows or hides the view's object by tweening its scale between zero and the scale
 * it had at construction. When showing, it first casts a sphere up through the space the object
 * will fill and calls Reset instead of growing if something else is in the way. Colliders are
 * turned on when a show starts and set to the model's shouldShow when a tween completes, so a
 * hidden object stops colliding only after it has shrunk. While the command runs, an editor pause
 * notification kills the tweens and restores the original scale.
 */
using UnityEngine;
using DG.Tweening;

public class CSShowHideController : CSCommandController
{
	private Collider[] mChildColliders;
	private float mCollisionCheckRadius;
	private float mCollisionCheckDistance;
	/// <summary>
	/// Chooses between DOTween and iTween for the scale animation; starts as true, so DOTween is
	/// used.
	/// </summary>
	private bool mUseDoTween = true;
	private Tween scaleUpTween;
	private Tween scaleDownTween;

	private Vector3 mCollisionCheckPos;
	/// <summary>
	/// Captured once in Initialize; every show tweens back to this scale, and a pause restores it.
	/// </summary>
	private Vector3 mOriginalScale;

	private CSShowHideModel mModel;
	public override CSExecutableModel model { get { return mModel; } }

	public CSShowHideController(CSShowHideModel model, CSScriptableView view, CSEventLinkController eventLinkController) : base(model, view, eventLinkController)
	{
		mModel = model;
		Initialize();
	}

	private void Initialize()
	{
		if(mScriptableView == null) return;
		mOriginalScale = mScriptableView.gameObject.transform.localScale;
	}

	private void OnStudioEditorPause()
	{
		if(mScriptableView == null) return;

		if(scaleUpTween != null)
		{
			scaleUpTween.Kill();
			scaleUpTween = null;
		}
		if(scaleDownTween != null)
		{
			scaleDownTween.Kill();
			scaleDownTween = null;
		}
		mScriptableView.gameObject.transform.localScale = mOriginalScale;
	}

	private bool WillObjectCollide(GameObject gObj) {

		RaycastHit hit;

		// Only the first hit along the cast is checked; a hit on the object itself or on one of
		// its children does not count as blocking.
		if (Physics.SphereCast(mCollisionCheckPos, mCollisionCheckRadius, Vector3.up, out hit, mCollisionCheckDistance))
		{
			GameObject collideObj = hit.collider.gameObject;
			if (collideObj != gObj && !collideObj.transform.IsChildOf(gObj.transform))
			{
				return true;
			}
		}
		return false;
	}

	private void SetCollidersEnabled(bool shouldEnable) {
		GameObject gObj = mScriptableView.gameObject;
		if(gObj != null) {
			Collider mainCollider = mScriptableView.gameObject.GetComponent<Collider>();
			if(mainCollider != null) { mainCollider.enabled = shouldEnable; }

			// mChildColliders comes from GetComponentsInChildren, which includes the object's own
			// collider, so StartExecution must run before this.
			foreach(Collider cCol in mChildColliders) {
				cCol.enabled = shouldEnable;
			}
		} 
	}

	private void SetHideShow(bool shouldShow) {
		GameObject gObj = mScriptableView.gameObject;
		if(gObj != null) {
			if(shouldShow) {

				// Abort tween on object if something is in the way
				bool willCollide = WillObjectCollide(gObj);
				// If something is in the way, no tween starts and Reset is called, so the object
				// stays at its current scale.
				if(!willCollide) {

					if(!mUseDoTween)
					{
						iTween.ScaleTo( gObj , iTween.Hash ("name", mTweenName, "time",0.8f, "x", mOriginalScale.x, "y", mOriginalScale.y, "z", mOriginalScale.z , "onComplete", "iTweenOnCompleted", "onCompleteTarget", mScriptableView.gameObject,
							"onCompleteParams", this, "easeType", "easeInOutSine" ));
					}
					else
					{
						scaleUpTween = gObj.transform.DOScale(mOriginalScale, 0.8f);
						scaleUpTween.SetEase( Ease.InOutSine );
						scaleUpTween.OnComplete(this.iTweenOnCompleted);
					}
					// Colliders come on at the start of a show, while the hide path leaves them on
					// until iTweenOnCompleted turns them off.
					SetCollidersEnabled(true);
				} else {
					Reset();
				}

			} else {
				if(!mUseDoTween)
				{
					iTween.ScaleTo( gObj , iTween.Hash ("name", mTweenName, "time",0.8f, "x", 0, "y", 0, "z", 0, "onComplete", "iTweenOnCompleted", "onCompleteTarget", mScriptableView.gameObject,
						"onCompleteParams", this, "easeType", "easeInOutSine" ));
				}
				else
				{
					scaleDownTween = gObj.transform.DOScale(new Vector3(0f,0f,0f), 0.8f);
					scaleDownTween.OnComplete(this.iTweenOnCompleted);
					scaleDownTween.SetEase( Ease.InOutSine );
				}
			}

		}
	}

	public override void iTweenOnCompleted() {
		base.iTweenOnCompleted();
		// After a show this enables colliders again; after a hide it disables them once the object
		// has shrunk to zero.
		SetCollidersEnabled(mModel.shouldShow);
	}

	public override void Execute()
	{
		// The show or hide is started only when StartTween returns true.
		if(!StartTween())return;

		SetHideShow(mModel.shouldShow);
	}

	public override void StartExecution()
	{
		// Radius and position for collision detection sphere based on the primitive in our scene
		Bounds colliderBounds = mScriptableView.gameObject.GetComponent<Collider>().bounds;
		mCollisionCheckRadius = colliderBounds.extents.x-0.05f; // hiding width
		float midX = colliderBounds.min.x+(colliderBounds.max.x-colliderBounds.min.x)/2f;
		mCollisionCheckPos = new Vector3(midX, colliderBounds.min.y-(mCollisionCheckRadius+0.1f), colliderBounds.center.z ); //  bottom below
		mCollisionCheckDistance = colliderBounds.max.y-colliderBounds.min.y; // hiding height

		// The collision values are computed before base.StartExecution.
		base.StartExecution();
		mChildColliders = mScriptableView.gameObject.GetComponentsInChildren<Collider>( );
		Messenger.AddListener(StudioFacade.EventStudioEditorPauseNotification, OnStudioEditorPause);
	}

	public override void FinishExecution()
	{
		Messenger.RemoveListener(StudioFacade.EventStudioEditorPauseNotification, OnStudioEditorPause);
		base.FinishExecution();
	}

	public override void Reset()
	{
		base.Reset();
	}

}
