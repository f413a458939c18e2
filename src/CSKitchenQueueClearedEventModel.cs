/*
 * Event model for the kitchen queue being cleared; it sets only its event type and supplies no
 * view type.
 */
using UnityEngine;

public class CSKitchenQueueClearedEventModel : CSEventModel {

	public CSKitchenQueueClearedEventModel() : base() {
		this.eventType = CSEventType.KitchenClearQueue;
	}

	public override System.Type viewType {
		get {
			return null;
		}
	}
}
