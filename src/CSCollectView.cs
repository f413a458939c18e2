/*
 * Command tile view bound to the collect command model type.
 */
using System;

public class CSCollectView : CSCommandView {
    public override Type modelType { get { return typeof(CSCollectModel); } }
}
