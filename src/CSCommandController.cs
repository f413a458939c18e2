/// <summary>
/// Shared base: tracks one named iTween per command, and broadcasts an executed notification when a
/// command finishes successfully.
/// </summary>
public abstract class CSCommandController : CSExecutableController
{
    protected enum TweenState
    {
        NeverRun,
        Running,
        Completed
    }

    protected TweenState mTweenState;
    protected string mTweenName;
    public static float MinimumRuntime = 0.5f;

    public CSCommandController(CSCommandModel model, 
                               CSScriptableView view, 
                               CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
        // The name includes the model id, so StopByName only affects this command's tween.
        mTweenName = "CSCommandControllerTween-" + model.id;
    }

    public override void StartExecution()
    {
        base.StartExecution();

        if (model is CSCommandModel)
        {
            CSCommandModel cmdModel = model as CSCommandModel;
            CSAnalytics.CommandExecuted(cmdModel.commandType);
        }
    }

    protected virtual bool SuccessfulExecuted()
    {
        return true;
    }

    public override void FinishExecution()
    {
        base.FinishExecution();

        if (SuccessfulExecuted())
        {
            // Skipped when SuccessfulExecuted returns false.
            Messenger.Broadcast<CSScriptableType, CSCommandType>(CSFacade.CommandExecutedNotification,
                                                                 mScriptableView.controller.model.scriptableType,
                                                                 (model as CSCommandModel).commandType);
        }
    }

    public override void Reset()
    {
        // Coroutines started with StartCoroutine directly on a view are not stopped here.
        StopManagedCoroutines();
        base.Reset();
        if (mTweenState == TweenState.Running)
        {
            iTween.StopByName(mTweenName);
        }
        // Lets StartTween run again after a reset.
        mTweenState = TweenState.NeverRun;
    }

    public override void Destroy()
    {
        if (mTweenState == TweenState.Running)
        {
            // Kills a tween if it's running so it doesn't hang out after scene cleanup (for example)
            iTween.StopByName(mTweenName);
        }
        base.Destroy();
    }

    // NeverRun doesn't mean not done, just not using iTween to know when its done
    public override bool IsDone()
    {
        return mTweenState == TweenState.Completed;
    }

    /// <summary>
    /// Public so the iTween onComplete callback can reach it.
    /// </summary>
    public virtual void iTweenOnCompleted()
    {
        mTweenState = TweenState.Completed;
    }

    // Helper: Starts tween if there was no tween before, sets the tween state
    // to start.
    protected bool StartTween()
    {
        // Indicates a concurrency error
        if (mTweenState == TweenState.Running)
        {
            return false;
        }

        // A Completed tween returns false, so a tween runs at most once per reset.
        if (mTweenState == TweenState.NeverRun)
        {
            mTweenState = TweenState.Running;
            return true;
        }
        else
        {
            return false;
        }
    }
}
