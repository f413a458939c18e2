using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSShoutModel as its model type.
/// </summary>
public class CSShoutView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSShoutModel);
        }
    }
}
