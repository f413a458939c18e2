/*
 * Command controller that plays the model's sound clip once through the global facade when
 * execution starts; because the playing flag is cleared within the same call, IsDone reports
 * finished as soon as StartExecution returns.
 */
using UnityEngine;

public class CSPlaySoundController : CSCommandController {
    
    private bool			mPlaying;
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
        mPlaying = true;
        CSFacade.Global.PlayOneShot (mModel.soundClip);
		mPlaying = false;
    }

	public override void Reset () {
		base.Reset();
		mPlaying = false;
	}
    
    public override bool IsDone() {
        return !mPlaying;
    }
}
