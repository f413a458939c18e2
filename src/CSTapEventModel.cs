/*
 * Event model for a tap; it sets its event type and names CSTapEventView as its view.
 */
using UnityEngine;

public class CSTapEventModel : CSEventModel {

    public CSTapEventModel() : base() {
        this.eventType = CSEventType.Tap;
    }

    public override System.Type viewType
    {
        get{
            return typeof(CSTapEventView);
        }
    }

}
