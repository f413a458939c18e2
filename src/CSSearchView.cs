using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSSearchModel as its model type.
/// </summary>
public class CSSearchView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSSearchModel);
        }
    }

}
