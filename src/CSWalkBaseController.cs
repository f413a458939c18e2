/*
 * Shared physics walking for commands that move a character by a vector. A subclass calls
 * SetWalkVector before StartExecution, because the time-out is copied from the vector's length
 * there. Each Execute then runs ExecuteWalkWithPhysics, which pushes the rigidbody toward the
 * remaining distance. IsDone ends the walk when the character is being dragged, when the time-out
 * passes, or when the distance counted along the vector reaches its length.
 */
using UnityEngine;

public abstract class CSWalkBaseController : CSCommandController {
	
	/// <summary>
	/// Cap on the velocity change ChasePoint applies per call.
	/// </summary>
	protected float mMaxVelocity = .2f;
	/// <summary>
	/// Seconds allowed for the walk. StartExecution sets it to the walk length, or to 1 when there
	/// is no usable rigidbody.
	/// </summary>
	private float mTimeOut = 5f;
	private const float mArrivalRadius = .05f;
	
	protected float mRotateSpeed = 10f;
	protected float mChaseSpeed = 12f;
	/// <summary>
	/// Signed distance moved along the walk vector since StartExecution. Motion against the vector
	/// counts as negative.
	/// </summary>
	private float mDistanceTraveled;
	private Vector3 mLastPosition;
	private Vector3 mWalkVector;
	private float mWalkMagnitude;
	
	public CSWalkBaseController(CSCommandModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{

	}
	
	protected void SetWalkVector(Vector3 vec) {
		mWalkVector = vec;
		// The magnitude is cached because ChasePoint, IsDone and GetPercentDone all divide by it
		// or compare against it.
		mWalkMagnitude = mWalkVector.magnitude;	
	}
	
	protected void ChasePoint() {
		Vector3 position = mScriptableView.transform.position;
		
		// update distance traveled
		Vector3 distThisStep = position - mLastPosition;
		mLastPosition = position;
		// Only motion along the walk vector counts, so being pushed sideways or falling does not
		// add to the distance, and being pushed back takes from it.
		distThisStep = Vector3.Project(distThisStep, mWalkVector);
		mDistanceTraveled += Vector3.Dot(distThisStep, mWalkVector) < 0 ? -distThisStep.magnitude : distThisStep.magnitude;
		
		// Chase the moving target.
		// distanceRatio = fraction of distance to destination left
		float distanceRatio = (mWalkMagnitude - mDistanceTraveled)/mWalkMagnitude;
		
		// destinationPoint = destPoint + fraction of the original vector.
		Vector3 destinationPoint = mScriptableView.transform.position + (mWalkVector * distanceRatio);
		
		// addForceVector = (destinationPoint - position) projected on the original vector, clamped.
		Vector3 addForceVector = destinationPoint - position;
		addForceVector = Vector3.Project(addForceVector, mWalkVector);
		addForceVector = Vector3.ClampMagnitude(addForceVector, mMaxVelocity);
	
		mScriptableView.GetComponent<Rigidbody>().AddForce(addForceVector, ForceMode.VelocityChange);
		
		
		// Turn towards the destination
		if (distanceRatio > 0.1f) {
			Quaternion q = Quaternion.LookRotation(addForceVector);
			// A push with no x part, such as a straight vertical walk, faces the character to 180
			// degrees.
			float vecY = addForceVector.x == 0 ? 180 : q.eulerAngles.y;
			Quaternion rot = Quaternion.Euler(0, vecY, 0);
			// The turn step is scaled by the fixed physics time step, so each call turns a fixed
			// fraction toward the target heading.
			mScriptableView.transform.localRotation = 
				Quaternion.Slerp(mScriptableView.transform.localRotation, rot, Time.fixedDeltaTime * mRotateSpeed);
		}
	}
	
	public override void StartExecution ()
	{
		// While the character is dragged, the walk does not start: neither timing nor base setup
		// happens here.
		if (mScriptableView.dragging) {
			return;
		}
		
		if (mScriptableView.animator) {
			// The animation plays slower on larger characters: a y scale of 2 gives half speed.
			mScriptableView.animator.speed = 1 / mScriptableView.transform.localScale.y;
		}
		Rigidbody rb = mScriptableView.GetComponent<Rigidbody>();
		if (rb == null || rb.isKinematic) {
			// Without a movable rigidbody, the walk only times out after 1 second. The base start
			// is skipped.
			mTimeOut = 1f;
			return;
		}
		mDistanceTraveled = 0; 
		rb.velocity = Vector3.zero;
		mLastPosition = mScriptableView.transform.position;
		// The time-out equals the walk length in seconds: a 3-unit walk gets 3 seconds.
		mTimeOut = mWalkMagnitude;
		
		base.StartExecution ();
	}

	public override void FinishExecution ()
	{
		if (mScriptableView.dragging) {
			return;
		}
		
		if (mScriptableView.animator) {
			// Restores the animation speed changed in StartExecution.
			mScriptableView.animator.speed = 1;
		}
		Rigidbody rb = mScriptableView.GetComponent<Rigidbody>();
		if (rb == null || rb.isKinematic) {
			return;
		}
		// Velocity is zeroed so the character does not slide on after the walk finishes.
		rb.velocity = Vector3.zero;
		
		
		base.FinishExecution ();
	}
	
	protected void ExecuteWalkWithPhysics() {
		if (mScriptableView.dragging) {
			return;
		}
		
		if (mScriptableView.GetComponent<Rigidbody>() == null) {
			return;
		}
		
		if (mScriptableView.GetComponent<Rigidbody>().isKinematic) {
			return;
		}
		
		// Only reached with a non-kinematic rigidbody and no drag in progress.
		ChasePoint();
	}
			
	public override void Reset ()
	{
		base.Reset ();
		mStartTime = 0;
		mDistanceTraveled = 0;
	}

    public override bool IsDone()
    {
        if (mScriptableView.dragging)
        {
            return true;
        }

        // The time-out covers walks blocked by obstacles, where the counted distance would never
        // reach the full length.
        var timeOutReached = CSProcessor.simTime - mStartTime >= mTimeOut;
	    if (timeOutReached)
	    {
            return true;
	    }

        // if we have traveled as far as we should have, we're done
        return mDistanceTraveled >= mWalkMagnitude;
    }
	
	public override float GetPercentDone ()
	{
		if (mWalkMagnitude == 0) {
			return 0;
		}
		
		float goalDone = mDistanceTraveled/mWalkMagnitude;
		float timeDone = (CSProcessor.simTime - mStartTime)/mTimeOut;
		// Progress is the larger of distance and time fractions. After 1 of 4 units and 2 of 4
		// seconds, it reports 0.5.
		return Mathf.Max(goalDone, timeDone);
	}
}
