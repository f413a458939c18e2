using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSUseApplianceModel as its model type.
/// </summary>
public class CSUseApplianceView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSUseApplianceModel);
        }
    }
}
