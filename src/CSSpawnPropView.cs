using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSSpawnPropModel as its model type.
/// </summary>
public class CSSpawnPropView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSSpawnPropModel);
        }
    }
}
