/*
 * Command tile view bound to the death command model type.
 */
using System;

public class CSDeathView : CSCommandView {
    public override Type modelType { get { return typeof(CSDeathModel); } }
}
