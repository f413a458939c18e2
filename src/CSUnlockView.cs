using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSUnlockModel as its model type.
/// </summary>
public class CSUnlockView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSUnlockModel);
        }
    }
}
