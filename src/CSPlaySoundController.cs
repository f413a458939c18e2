using UnityEngine;

public class CSPlaySoundController : CSCommandController {
    
    private bool			mIsDone;
    private CSPlaySoundModel	mModel;
    
    public CSPlaySoundController(CSPlaySoundModel model, CSScriptableView view, CSEventLinkController eventLinkController) :
                                 base(model, view, eventLinkController) {
        mModel = model;
    }
    
    public override CSExecutableModel model {
        get {
            return mModel;
        }
    }
    
    public override void StartExecution () {
        base.StartExecution();
        mIsDone = true;
        CSFacade.Global.PlayOneShot (mModel.soundClip);
		mIsDone = false;
    }

	public override void Reset () {
		base.Reset();
		mIsDone = false;
	}
    
    public override bool IsDone() {
        return !mIsDone;
    }
}
