/*
 * Popup with a settable message label; mAnimated is cleared before the base Start runs.
 */
using UnityEngine;

public class CSWaitingPopup : CSPopupBase {
    private UILabel mLabel;

    public CSWaitingPopup() : base(){
    }

    public void Awake() {
        mLabel = GetComponentInChildren<UILabel>();
    }

    public override void Start() {
        mAnimated = false;
        base.Start();
    }

    /// <summary>
    /// Relies on Awake having found the child label first.
    /// </summary>
    public void SetLabel(string message) {
        mLabel.text = message;
    }
}
