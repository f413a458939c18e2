/*
 * Command view whose model type is reported as CSBuildCrateModel.
 */
using System;

public class CSBuildCrateView : CSCommandView {
	public override Type modelType {
		get {
			return typeof(CSBuildCrateModel);
		}
	}
}
