/*
 * Command tile view bound to the color command model type.
 */
using System;

public class CSColorView : CSCommandView {
    public override Type modelType { get { return typeof(CSColorModel); } }
}
