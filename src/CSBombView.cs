/*
 * Command view whose model type is reported as CSBombModel.
 */
using System;

public class CSBombView : CSCommandView {
	public override Type modelType {
		get {
			return typeof(CSBombModel);
		}
	}
}
