using UnityEngine;

/// <summary>
/// Sequence view marked non-editable before the base Awake runs its setup.
/// </summary>
public class CSSequenceRootView : CSSequenceView {
    protected override void Awake() {
        editable = false;
        base.Awake();
    }
}
