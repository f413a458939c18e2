using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSWalkModel as its model type.
/// </summary>
public class CSWalkView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSWalkModel);
        }
    }
}
