using UnityEngine;

/// <summary>
/// Command view for CSWalkRandomModel; it sets the walk-stop icon name before the base Awake runs.
/// </summary>
public class CSWalkRandomView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSWalkRandomModel);
        }
    }

    protected override void Awake() {
        mIconSpriteName = "button_command_walkStop";
        base.Awake();
    }
}
