/*
 * Moves the character toward a target with the walk base's physics walking until it is within
 * CatchDistance, 0.9 units. The target is the model's own, else the event context's target. If
 * both are empty at start, the nearest Glitch at any distance is stored in the model. With no
 * target at all, it plays a confused animation, and IsDone reports true.
 */
using UnityEngine;

public class CSChaseController : CSWalkBaseController
{
    CSChaseModel mModel;
    static float CatchDistance = 0.9f;

    public CSChaseController(CSChaseModel model,
                             CSScriptableView view,
                             CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
        mModel = model;
        // Chase defaults to 16
        mChaseSpeed = 16;
    }

    public override CSExecutableModel model { get { return mModel; } }

    /// <summary>
    /// Only the X difference is kept; Y and Z are zero.
    /// </summary>
    public Vector3 directionVector { get { return new Vector3(targetScriptable.gameObject.transform.position.x - mScriptableView.gameObject.transform.position.x, 0, 0); } }

    float distanceToTarget { get { return Vector3.Distance(targetScriptable.gameObject.transform.position, mScriptableView.gameObject.transform.position); } }
    bool hasReachedTarget()
    {
        return distanceToTarget <= CatchDistance;
    }

    public CSScriptableController targetScriptable
    {
        get
        {
            if (mModel.targetScriptable == null)
            {
                return eventLinkController.context.target;
            }
            else
            {
                return mModel.targetScriptable;
            }
        }
    }

    public override void StartExecution()
    {
        if (targetScriptable == null)
        {
            // Storing the Glitch in the model makes every later targetScriptable read return it.
            mModel.targetScriptable = mScriptableView.controller.closestFoo(CSFooType.Glitch, int.MaxValue);
        }

        if (targetScriptable)
        {
            CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Siren);
            // The walk vector uses the full offset to the target at the moment the chase starts.
            SetWalkVector(targetScriptable.transform.position - mScriptableView.transform.position);
            base.StartExecution();
        }
        else
        {
            mScriptableView.animator.SetTrigger("confused");
        }
    }

    public override void Execute()
    {
        if (targetScriptable)
        {
            ExecuteWalkWithPhysics();
        }
    }

    public override bool IsDone()
    {
        // Example: a target 0.85 units away ends the chase, and one 0.95 away does not.
        return !targetScriptable || hasReachedTarget();
    }
}
