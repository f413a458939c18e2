/*
 * Event model for collecting a star; it sets only its event type and supplies no view type.
 */
using UnityEngine;

public class CSCollectStarEventModel : CSEventModel {
    public CSCollectStarEventModel() : base(){
        this.eventType = CSEventType.CollectStar;
    }

    public override System.Type viewType
    {
        get{
            return null;
        }
    }
}
