/*
 * Command tile view bound to the damage command model type.
 */
using System;

public class CSDamageView : CSCommandView {
    public override Type modelType { get { return typeof(CSDamageModel); } }
}
