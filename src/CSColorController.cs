using UnityEngine;

/// <summary>
/// Tweens the view's colour to the model colour over the model time; completion comes from the
/// iTween callback.
/// </summary>
public class CSColorController : CSCommandController
{
    CSColorModel mModel;

    public CSColorController(CSColorModel model,
                             CSScriptableView view,
                             CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
        mModel = model;
    }

    public override CSExecutableModel model
    {
        get
        {
            return mModel;
        }
    }

    void ExecuteColorWithTween()
    {
        if (!StartTween())
        {
            // If, for whatever reason,(usually concurrency) the color tween can't start,
            // we're done
            return;
        }

        // The onComplete callback is looked up by name on the target object, which sets the tween
        // state to Completed.
        iTween.ColorTo(mScriptableView.gameObject,
                       iTween.Hash("name", mTweenName,
                                   "color", mModel.color, 
                                   "time", mModel.time, 
                                   "onComplete", "iTweenOnCompleted", 
                                   "onCompleteTarget", mScriptableView.gameObject, 
                                   "onCompleteParams", this, 
                                   "easeType", "easeInOutSine"));
    }

    public override void Execute()
    {
        ExecuteColorWithTween();
    }

    public override float GetPercentDone()
    {
        // This is a little bit weird because iTween relies on the frame updates to know when its done
        // and not a target timespan we specify directly. However, we're still using it
        // to know when to queue up our next action. So we work "backwards" here and determine if we're
        // done by runtime * its animation speed in the update loop.
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mModel.time);
    }
}
