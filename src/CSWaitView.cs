using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSWaitModel as its model type.
/// </summary>
public class CSWaitView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSWaitModel);
        }
    }
}
