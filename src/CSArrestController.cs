/*
 * Runs an arrest command: it picks a suspect, freezes it, turns the guard and suspect to face each
 * other, and plays timed animations, sounds and effects. StartExecution chooses the suspect
 * through findSuspect. With no suspect it starts NoSuspect, which clears mArresting after a fixed
 * wait. Otherwise it starts ShowBarrel, which clears mArresting at its end. IsDone reads
 * mArresting, and SuccessfulExecuted reports ArrestSuccess, which only the found-suspect path sets
 * to true. Reset clears both flags and undoes the suspect's arrested animator state, so the next
 * run starts from scratch.
 */
using System.Collections;
using UnityEngine;

public class CSArrestController : CSCommandController
{
    CSArrestModel mModel;
    bool mArresting;
    bool ArrestSuccess;
    CSScriptableController mSuspect;
    /// <summary>
    /// This is 140 frames at 30 fps, about 4.67 s. GetPercentDone divides elapsed sim time by it.
    /// </summary>
    float mAnimTime = 140.0f / 30.0f;
    /// <summary>
    /// This search radius is used only by the last fallback in findSuspect.
    /// </summary>
    const float mArrestRadius = 2.5f;
    const float mSpeed = 1.5f;

    public CSArrestController(CSArrestModel model,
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

    /// <summary>
    /// The suspect is chosen in priority order: the model's explicit suspect, then the event
    /// context's target, then the closest Glitch within mArrestRadius. It is null when none of
    /// these applies.
    /// </summary>
    CSScriptableController findSuspect()
    {
        if (mModel.suspect != null)
        {
            return mModel.suspect;
        }

        if (eventLinkController.context.target != null)
        {
            return eventLinkController.context.target;
        }

        var closestGlitch = mScriptableView.controller.closestFoo(CSFooType.Glitch, mArrestRadius);
        if (closestGlitch != null)
        {
            return closestGlitch;
        }

        return null;
    }

    public override void StartExecution()
    {
        base.StartExecution();
        // mArresting is set before the suspect search, so IsDone reports false on both paths until
        // one of the coroutines clears it.
        mArresting = true;

        CSScriptableController suspect = findSuspect();
        if (suspect == null)
        {
            StartManagedCoroutine(NoSuspect());
            return;
        }

        ArrestSuccess = true;
        // The suspect is kept so that Reset can clear its arrested flag and animator speed later.
        mSuspect = suspect;
        CSScriptableView suspectView = suspect.GetComponent<CSScriptableView>();

        // immobilize the suspect to stop him from moving toward guard
        suspect.FSMEntity.ChangeState(CSFooStateMachine.EmotionalState.Immobilized);
        
        // The suspect's own y is kept so it turns toward the guard without tilting.
        Vector3 look = new Vector3(mScriptableView.transform.position.x, suspectView.transform.position.y, mScriptableView.transform.position.z);
        suspectView.transform.LookAt(look);

        look = new Vector3(suspectView.transform.position.x, mScriptableView.transform.position.y, suspectView.transform.position.z);
        mScriptableView.transform.LookAt(look);

        // Both animators run at mSpeed (1.5) during the arrest. ShowBarrel's end puts the guard
        // back to 1, and Reset restores both.
        suspectView.animator.speed = mSpeed;
        suspectView.animator.SetTrigger("glitchArrestStart");
        suspectView.animator.SetBool("glitchArrested", true);
        // A managed coroutine, so Reset stops it before it can end a later run.
        StartManagedCoroutine(ShowBarrel(suspectView.transform));

        mScriptableView.animator.speed = mSpeed;
        mScriptableView.animator.SetTrigger("arrested");

        // The arrest effect comes from the spawn system's pool and is placed at the suspect's
        // position.
        var arrestFX = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.ArrestFxPrefab, true);
        arrestFX.transform.position = suspect.transform.position;
    }

    private IEnumerator NoSuspect()
    {
        mScriptableView.animator.SetTrigger("confused");

        // This fixed wait keeps the command not done while the confused animation plays.
        yield return new WaitForSeconds(4.3333335f);
        mArresting = false;
    }

    /// <summary>
    /// The steps are timed to the arrest animation: the bump sound plays, the barrel appears after
    /// 80/30 s, the wood break sounds 26/30 s later, and 34/30 s after that the fight effect spawns
    /// and the floor star hides. That gives 80 + 26 + 34 = 140 frames in total, matching mAnimTime.
    /// </summary>
    private IEnumerator ShowBarrel( Transform suspect )
    {
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Bump);
        yield return new WaitForSeconds( (80.0f / 30.0f) );

        var barrel = suspect.Find( "Glitch/BarrelGeo" );
        if (barrel)
        {
            barrel.gameObject.SetActive( true );
        }

        yield return new WaitForSeconds( (26.0f / 30.0f) );
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BreakWood);

        yield return new WaitForSeconds( (34.0f / 30.0f) );
        var fightFx = CFX_SpawnSystem.GetNextObject( CSFacade.Global.fxSpawner.FightFxPrefab, true );
        var barrelJoint = suspect.transform.Find( "Glitch/BarrelJoint" );
        fightFx.transform.position = barrelJoint.position;

        var floorStar = suspect.Find( "Glitch/GlitchChar_Hips/FloorStar" );
        if (floorStar) {
            floorStar.gameObject.SetActive(false);
        }

        mArresting = false;
        mScriptableView.animator.speed = 1.0f;
    }

    protected override bool SuccessfulExecuted()
    {
        return ArrestSuccess;
    }

    public override void Reset()
    {
        base.Reset();
        mArresting = false;
        ArrestSuccess = false;

        // The suspect that StartExecution arrested, if any.
        CSScriptableController suspect = mSuspect;
        // The field is cleared so a later Reset does not touch a suspect from an earlier run. The
        // local copy still drives the restore below.
        mSuspect = null;
        // This test is false when no suspect was arrested, for example after the NoSuspect path.
        if (suspect)
        {
            CSScriptableView suspectView = suspect.GetComponent<CSScriptableView>();
            suspectView.animator.SetBool("glitchArrested", false);
            suspectView.animator.speed = 1.0f;
        }

        mScriptableView.animator.ResetTrigger("arrested");
        mScriptableView.animator.speed = 1.0f;
    }

    public override bool IsDone()
    {
        return mArresting == false;
    }

    /// <summary>
    /// Example: 2.33 s after the start gives 2.33 / 4.67 ≈ 0.5. The result is clamped to the range
    /// 0 to 1.
    /// </summary>
    public override float GetPercentDone()
    {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mAnimTime);
    }
}
