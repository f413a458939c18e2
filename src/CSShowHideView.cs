using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSShowHideModel as its model type.
/// </summary>
public class CSShowHideView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSShowHideModel);
        }
    }

}
