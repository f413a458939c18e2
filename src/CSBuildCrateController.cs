/*
 * Builds crates with hammering animations and treats a run of consecutive BuildCrate commands as
 * one chain. The first crate plays an intro, each crate plays a loop and spawns a crate that
 * scales in, and only the last crate plays the outro. StartExecution reads the controller's
 * previous and next loop command types, both to pick BuildFirstCrate or BuildMiddleCrate and to
 * total mAnimTime for progress. The coroutines clear mBuilding, which IsDone reads. Destroy clears
 * the animator's build trigger and flag.
 */
using UnityEngine;
using System.Collections;

public class CSBuildCrateController : CSCommandController
{
    CSBuildCrateModel mModel;
    bool mBuilding;
    float mAnimTime = 48.0f / 30.0f;
    
    public CSBuildCrateController(CSBuildCrateModel model,
                                 CSScriptableView view,
                                 CSEventLinkController eventLinkController)
        : base(model, view, eventLinkController)
    {
        mModel = model;
    }

    public static GameObject InstantiateProp(Vector3 location)
    {
        GameObject propObj = (GameObject)GameObject.Instantiate(Resources.Load("Props/WoodCrate", typeof(GameObject)), location, Quaternion.identity);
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
        mBuilding = true;

        // mAnimTime is rebuilt from zero on each run. Example: a lone crate gives 87/30 + 79/30 +
        // 42/30 = 208/30 ≈ 6.93 s, and a middle crate in a chain gives 42/30 = 1.4 s.
        mAnimTime = 0;

        CSCommandType previousCommandType = mScriptableView.controller.previousLoopCommandType;
        CSCommandType nextCommandType = mScriptableView.controller.nextLoopCommandType;

        // The 87/30 s added here matches BuildCrateOutro's waits of 25/30 s plus 62/30 s.
        if (nextCommandType != CSCommandType.BuildCrate)
        {
            // add on time for last crate to finish
            mAnimTime += 87.0f / 30.0f;
        }

        if (previousCommandType == CSCommandType.BuildCrate)
        {
            // length of middle crate mini-loop
            mAnimTime += 42.0f / 30.0f;
            // A previous BuildCrate left the character mid-loop, so the intro is skipped.
            StartManagedCoroutine(BuildMiddleCrate());
        }
        else
        {
            // full intro & mini-loop if no crate before
            mAnimTime += 79.0f / 30.0f + 42.0f / 30.0f;
            StartManagedCoroutine(BuildFirstCrate());
        }
    }

    /// <summary>
    /// The intro faces the character -180 degrees about Y and starts the build animation and sound.
    /// After 79/30 s it spawns a crate and loops for 42/30 s, then either ends for the next
    /// BuildCrate or runs the outro.
    /// </summary>
    private IEnumerator BuildFirstCrate()
    {
        mScriptableView.transform.rotation = Quaternion.Euler(0, -180, 0);
        mScriptableView.animator.SetTrigger("startBuildCrate");
        mScriptableView.animator.SetBool("buildingCrate", true);
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BuildCrateOn);
        yield return new WaitForSeconds(79.0f / 30.0f);

        // start prop tween so it's scale-in happens while player keeps hammering
        GameObject prop = InstantiateProp(mScriptableView.transform.position);
        // The crate starts almost flat, 0.001 tall, and its tween grows it to full size over 0.8 s
        // with an overshooting ease. The tween uses the base class's shared tween name.
        prop.transform.localScale = new Vector3(0.60f, 0.001f, 0.60f);
        iTween.ScaleTo(prop, iTween.Hash("name", mTweenName, "time", 0.8f, "easeType", "easeOutBack", "scale", new Vector3(1, 1, 1)));

        // Wakes the character's rigidbody so physics resumes processing it while the crate spawns
        // at the same position.
        mScriptableView.GetComponent<Rigidbody>().WakeUp();
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BuildCrateLoop);
        yield return new WaitForSeconds( (42.0f / 30.0f) );

        // The next command type is read again after the loop wait. If another BuildCrate follows,
        // the command ends with buildingCrate still true, so the next one keeps the loop animation
        // going.
        CSCommandType nextCommandType = mScriptableView.controller.nextLoopCommandType;

        if (nextCommandType == CSCommandType.BuildCrate)
        {
            mBuilding = false;
        }
        else
        {
            yield return StartManagedCoroutine(BuildCrateOutro());
        }
    }

    private IEnumerator BuildMiddleCrate()
    {
        mScriptableView.animator.SetBool("buildingCrate", true);

        // start prop tween so it's scale-in happens while player keeps hammering
        GameObject prop = InstantiateProp(mScriptableView.transform.position);
        prop.transform.localScale = new Vector3(0.60f, 0.001f, 0.60f);
        iTween.ScaleTo(prop, iTween.Hash("name", mTweenName, "time", 0.8f, "easeType", "easeOutBack", "scale", new Vector3(1, 1, 1)));

        mScriptableView.GetComponent<Rigidbody>().WakeUp();
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BuildCrateLoop);
        yield return new WaitForSeconds((42.0f / 30.0f));
        
        CSCommandType nextCommandType = mScriptableView.controller.nextLoopCommandType;        
        if (nextCommandType == CSCommandType.BuildCrate)
        {
            mBuilding = false;
        }
        else
        {
            yield return StartManagedCoroutine(BuildCrateOutro());
        }
    }

    private IEnumerator BuildCrateOutro()
    {
        // player's final crate done buildin', so start outro
        mScriptableView.animator.SetBool("buildingCrate", false);
        // Lowering buildingCrate ends the loop. The off sound plays after 25/30 s, and the command
        // ends 62/30 s later.
        yield return new WaitForSeconds((25.0f / 30.0f));
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BuildCrateOff);

        yield return new WaitForSeconds( (62.0f / 30.0f) );
        mBuilding = false;
    }



    public override void Reset()
    {
        base.Reset();
        mBuilding = false;
    }

    public override bool IsDone()
    {
        return mBuilding == false;
    }

    public override float GetPercentDone()
    {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mAnimTime);
    }

    public override void FinishExecution()
    {
        base.FinishExecution();
    }

    /// <summary>
    /// The trigger is cleared and the flag lowered so a destroyed controller does not leave the
    /// character in the build animation.
    /// </summary>
    public override void Destroy()
    {
        mScriptableView.animator.ResetTrigger("startBuildCrate");
        mScriptableView.animator.SetBool("buildingCrate", false);
        base.Destroy();
    }
}
