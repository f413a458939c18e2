using UnityEngine;

/// <summary>
/// Command-view subclass whose modelType reports CSWinGameModel as its model type.
/// </summary>
public class CSWinGameView : CSCommandView {
    public override System.Type modelType {
        get {
            return typeof(CSWinGameModel);
        }
    }

}
