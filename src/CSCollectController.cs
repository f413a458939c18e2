/*
 * Collects the object this command runs on. If the object has an FSCoin, the coin's Collect
 * receives the event context's target, or null when there is no context. Otherwise the object is
 * simply deactivated. Reset lowers mIsDone, so a later run starts again as not done.
 */
using UnityEngine;

public class CSCollectController : CSCommandController
{
    CSCollectModel mModel;
    bool mIsDone;

    public CSCollectController(CSCollectModel model,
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

    public override void StartExecution()
    {
        base.StartExecution();

        FSCoin coin = mScriptableView.GetComponent<FSCoin>();
        if (coin)
        {
            // The context can be null here, so the target falls back to null instead of being read
            // through it.
            CSScriptableController target = (mEventLinkController.context != null ? mEventLinkController.context.target : null);
            coin.Collect(target);
        }
        else
        {
            mScriptableView.gameObject.SetActive(false);
        }

        mIsDone = true;
    }
    
    public override void Reset()
    {
        base.Reset();

        mIsDone = false;
    }

    /// <summary>
    /// Returns mIsDone, which is true once StartExecution has run.
    /// </summary>
    public override bool IsDone()
    {
        return mIsDone;
    }
}
