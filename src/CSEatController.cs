/*
 * Eats a prop: the one the character holds, else the nearest prop of any type within 4 units. With
 * neither, it logs and finishes at once. EatSequence triggers the eat animation and munch sound
 * and hides the prop after 0.5 s. After 85/30 s more it plays a burp or fart. It then waits out
 * the rest of mAnimTime, 110/30 s, before clearing mEating.
 */
using UnityEngine;
using System.Collections;

public class CSEatController : CSCommandController
{
    CSEatModel mModel;
    bool mEating;
    float mAnimTime = 110 / 30.0f;

    public CSEatController(CSEatModel model, 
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
        mEating = true;

        CSPropController propToEat = mScriptableView.controller.holdingProp;

        if (mScriptableView.controller.holdingProp == null)
        {
            propToEat = CSFacade.Global.processor.scene.closestProp(mScriptableView.controller, CSPropType.Any, 4.0f);
            if (propToEat == null) {
                Debug.Log("No Prop available to eat");
                mEating = false;
                return;
            }
        }

        mScriptableView.StartCoroutine(EatSequence(propToEat));
    }

    private IEnumerator EatSequence(CSPropController propToEat)
    {
        if (mScriptableView.animator != null)
        {
            mScriptableView.animator.SetTrigger("eat");
        }

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.MunchClip);

        float disappearTime = 0.5f;
        yield return new WaitForSeconds(disappearTime);
        propToEat.gameObject.SetActive(false);

        float burpTime = 85 / 30.0f;
        yield return new WaitForSeconds(burpTime);

        // There is a 60% chance of the burp and a 40% chance of the fart.
        string sfx = (Random.Range(0.0f, 1.0f) < 0.6f) ? CSFacade.Global.fxSpawner.BurpClip : CSFacade.Global.fxSpawner.FartClip;
        CSFacade.Global.PlayOneShot(sfx);

        // The remaining wait is 110/30 − 85/30 − 0.5 ≈ 0.33 s, so the whole sequence lasts
        // mAnimTime.
        yield return new WaitForSeconds( mAnimTime - burpTime - disappearTime );
        mEating = false;
    }

    public override void Reset()
    {
        base.Reset();
        mEating = false;
    }

    public override bool IsDone()
    {
        return mEating == false;
    }

    public override float GetPercentDone()
    {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mAnimTime);
    }
}
