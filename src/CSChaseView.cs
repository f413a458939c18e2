/*
 * Command view whose model type is reported as CSChaseModel.
 */
using System;

public class CSChaseView : CSCommandView {
	public override Type modelType {
		get {
			return typeof(CSChaseModel);
		}
	}
}
