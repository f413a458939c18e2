/*
 * Command view that reports CSPushModel as its model type.
 */
using Discover;
using System;
using UnityEngine;

public class CSPushView : CSCommandView
{
    public override Type modelType
    {
        get
        {
            return typeof(CSPushModel);
        }
    }
}
