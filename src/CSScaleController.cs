/*
 * Scale command that, when StartTween allows it, runs a coroutine on the first object under the
 * view that has an Animator. The coroutine tweens that object's uniform scale to the model value
 * and resizes the view's capsule or box collider partway through. It plays a grow or shrink sound,
 * and at the end sets BreaksCrates to whether the target scale exceeds 1.
 */
using UnityEngine;
using System.Collections;

public class CSScaleController : CSCommandController {
    
    private CSScaleModel mModel;
    
    public CSScaleController(CSScaleModel model, CSScriptableView view, CSEventLinkController eventLinkController) : 
                             base(model, view, eventLinkController) {
        mModel = model;
    }
    
    public override CSExecutableModel model {
        get {
            return mModel;
        }
    }
    
    IEnumerator ScaleSequence() {
        GameObject geomNode = mScriptableView.transform.GetComponentInChildren<Animator>().gameObject;
        float currentScale = geomNode.transform.localScale.y;
        // Ratio applied to the collider; for example, growing from 1 to 2 gives 2, doubling the
        // collider's size.
        float scaleFactor = mModel.scale / currentScale;
        
        // Already at the target scale, so it waits half a second and calls the completion callback
        // directly, letting the command still end.
        if (mModel.scale == currentScale) {
            yield return new WaitForSeconds(0.5f);
            iTweenOnCompleted();
            yield break;
        }
        
        if (mScriptableView.animator != null) {
            mScriptableView.animator.SetTrigger("grow");
        }
        
        iTween.ScaleTo(geomNode, iTween.Hash("name", mTweenName, 
                                             "scale", new Vector3(mModel.scale, mModel.scale, mModel.scale), 
                                             "time", mModel.time, 
                                             "onComplete", "iTweenOnCompleted", 
                                             "onCompleteTarget", mScriptableView.gameObject, 
                                             "onCompleteParams", this, 
                                             "easeType", "easeInOutSine"));
        
        string scaleSfx = (mModel.scale > currentScale) ? CSFacade.Global.fxSpawner.Grow : CSFacade.Global.fxSpawner.Shrink;
        
        yield return new WaitForSeconds(0.55f);
        
        CapsuleCollider capsule = mScriptableView.GetComponent<Collider>() as CapsuleCollider;
        if (capsule) {
            capsule.radius = capsule.radius * scaleFactor;
            capsule.height = capsule.height * scaleFactor;
            // The centre moves to half the new height so the capsule's bottom stays at the
            // object's origin; for example, height 2 scaled by 2 gives centre y of 2.
            capsule.center = new Vector3(0.0f, capsule.height * 0.5f, 0.0f);
        }
        
        BoxCollider box = mScriptableView.GetComponent<Collider>() as BoxCollider;
        if (box) {
            box.size = box.size * scaleFactor;
            box.center = new Vector3(0.0f, box.size.y * 0.5f, 0.0f);
        }
        
        mScriptableView.GetComponent<Rigidbody>().WakeUp();
        
        CSFacade.Global.PlayOneShot(scaleSfx);
        
        // Together with the earlier 0.55-second wait this adds up to the model's tween time; for
        // example, a time of 1.0 leaves 0.45 here.
        yield return new WaitForSeconds(mModel.time - 0.55f);
        mScriptableView.model.BreaksCrates = mModel.scale > 1.0f;
        
        mScriptableView.GetComponent<Rigidbody>().WakeUp();
    }
    
    public override void Execute() {
        if (!StartTween()) {
            return;
        }
        
        StartManagedCoroutine(ScaleSequence());
    }
    
     public override float GetPercentDone() {
        return Mathf.Clamp01((CSProcessor.simTime - mStartTime) / mModel.time);
    }
}
