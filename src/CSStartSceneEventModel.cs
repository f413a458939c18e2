/*
 * Event model fired at scene start; it sets its event type and names CSStartSceneEventView as its
 * view.
 */
using UnityEngine;

public class CSStartSceneEventModel : CSEventModel {

    public CSStartSceneEventModel() : base() {
        this.eventType = CSEventType.SceneStart;
    }

    public override System.Type viewType
    {
        get{
            return typeof(CSStartSceneEventView);
        }
    }

}
