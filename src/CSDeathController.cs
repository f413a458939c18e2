/*
 * Kills the character. It calls the controller's Death, passing true for non-players, and zeroes
 * the model's health. For the player it also broadcasts damage equal to the health removed. mDying
 * stays true for 15/30 s (0.5 s); IsDone waits on it, and GetPercentDone measures progress over
 * the same span.
 */
using UnityEngine;
using System.Collections;

public class CSDeathController : CSCommandController
{
    CSDeathModel mModel;
    bool mDying;
    float mAnimTime = 15 / 30.0f;

    public CSDeathController(CSDeathModel model,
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

    private IEnumerator DeathSequence()
    {
        mDying = true;
        bool isPlayer = mScriptableView.controller.isPlayer;

        mScriptableView.controller.Death(isPlayer == false);
        // Health is read after Death but before zeroing. Example: a player with 3 health gets a
        // broadcast of 3.
        int healthRemoved = mScriptableView.model.Health;
        mScriptableView.model.Health = 0;
        
        if (isPlayer)
        {
            Messenger.Broadcast<int>(CSFacade.PlayerDamageNotification, healthRemoved);
        }

        yield return new WaitForSeconds(mAnimTime);
        
        mDying = false;
    }

    public override void StartExecution()
    {
        base.StartExecution();
        mScriptableView.StartCoroutine(DeathSequence());
    }

    public override void Reset()
    {
        base.Reset();
        mDying = false;
    }

    public override bool IsDone()
    {
        return mDying == false;
    }

    public override float GetPercentDone()
    {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mAnimTime);
    }
}
