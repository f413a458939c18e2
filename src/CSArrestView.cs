/*
 * Command view whose model type is reported as CSArrestModel.
 */
using System;

public class CSArrestView : CSCommandView {
	public override Type modelType {
		get {
			return typeof(CSArrestModel);
		}
	}
}
