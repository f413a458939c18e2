using UnityEngine;

/// <summary>
/// Command view for CSWalkByModel; it sets the walk-stop icon name before the base Awake runs.
/// </summary>
public class CSWalkByView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSWalkByModel);
        }
    }

    protected override void Awake() {
        mIconSpriteName = "button_command_walkStop";
        base.Awake();
    }
}
