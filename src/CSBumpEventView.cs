/*
 * Command-view subclass whose modelType reports CSBumpEventModel, tying this view to bump-event
 * models.
 */
using UnityEngine;

public class CSBumpEventView : CSEventView {
    public override System.Type modelType {
        get {
            return typeof(CSBumpEventModel);
        }
    }
}
