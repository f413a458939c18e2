/*
 * Rotate command that, when StartTween allows it, tweens the view's object to the model angle over
 * half a second with sine easing. When the tween ends, iTweenOnCompleted is called on the view
 * object with this controller as its argument.
 */
using UnityEngine;

public class CSRotateController : CSCommandController {
    
    private CSRotateModel mModel;
    
    public CSRotateController(CSRotateModel model, CSScriptableView view, CSEventLinkController eventLinkController) : 
                              base(model, view, eventLinkController) {
        mModel = model;
    }
    
    public override CSExecutableModel model {
        get {
            return mModel;
        }
    }
    
    public override void Execute() {
        if (!StartTween()) {
            return;
        }
        
        
		iTween.RotateTo(mScriptableView.gameObject, iTween.Hash("name", mTweenName, 
                                                                "rotation", mModel.angle, 
                                                                "time", 0.5f, 
                                                                "onComplete", "iTweenOnCompleted", 
                                                                "onCompleteTarget", mScriptableView.gameObject, 
                                                                "onCompleteParams", this, 
                                                                "easeType", "easeInOutSine"));
    }
}
