/*
 * Command tile view bound to the cook command model type.
 */
using System;

public class CSCookView : CSCommandView {
    public override Type modelType { get { return typeof(CSCookModel); } }
}
