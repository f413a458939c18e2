/*
 * Plants a bomb: the character plays a dynamite animation, and a bomb prop spawns beside it with
 * the character recorded as the prop's planter. The command stays not done until WaitMinimumTime
 * clears mBombing after mAnimTime, 48/30 s (1.6 s). GetPercentDone measures progress over that
 * same span.
 */
using UnityEngine;
using System.Collections;

public class CSBombController : CSCommandController
{
    CSBombModel mModel;
    bool mBombing;
    float mAnimTime = 48.0f / 30.0f;

    public CSBombController(CSBombModel model,
                            CSScriptableView view,
                            CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
        mModel = model;
    }

    /// <summary>
    /// Loads the Props/Bomb prefab from Resources and parents the new instance under the current
    /// scene's object.
    /// </summary>
    public static GameObject InstantiateProp(Vector3 location)
    {
        GameObject propObj = (GameObject)GameObject.Instantiate(Resources.Load("Props/Bomb", typeof(GameObject)), location, Quaternion.identity);
        propObj.transform.parent = CSFacade.Global.processor.scene.gameObject.transform;
        return propObj;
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
        mBombing = true;

        // The character turns to a fixed heading, 180 degrees about Y, before planting.
        mScriptableView.transform.rotation = Quaternion.Euler( 0, 180, 0 );

        if (mScriptableView.animator)
        {
            mScriptableView.animator.SetTrigger("dynamite");
        }

        StartManagedCoroutine(WaitMinimumTime());

        // The offset puts the bomb 0.4 along +X, 0.2 up and 0.4 along -Z from the character.
        GameObject propObj = InstantiateProp( mScriptableView.transform.position + new Vector3(0.40f, 0.20f, -0.40f) );
        CSBomb bombProp = propObj.GetComponent<CSBomb>();
        bombProp.planter = mScriptableView.gameObject;
    }

    public override void Reset()
    {
        mBombing = false;
        base.Reset();
    }

    private IEnumerator WaitMinimumTime()
    {
        yield return new WaitForSeconds(mAnimTime);
        mBombing = false;
    }

    public override bool IsDone()
    {
        return mBombing == false;
    }

    public override float GetPercentDone()
    {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mAnimTime);
    }
}
