/*
 * Event model for collecting a coin; it sets only its event type and supplies no view type.
 */
using UnityEngine;

public class CSCollectCoinEventModel : CSEventModel {
    
    public CSCollectCoinEventModel() : base(){

        this.eventType = CSEventType.CollectCoin;
    }

    public override System.Type viewType
    {
        get{
            return null;
        }
    }
}
