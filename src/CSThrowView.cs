using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSThrowModel as its model type.
/// </summary>
public class CSThrowView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSThrowModel);
        }
    }
}
