/*
 * Command view that reports CSPickupPropModel as its model type.
 */
using System;
using UnityEngine;

public class CSPickupPropView : CSCommandView
{
    public override Type modelType
    {
        get
        {
            return typeof(CSPickupPropModel);
        }
    }
}
