/*
 * Command view reporting CSRotateModel as its type, with a public rotateModel field.
 */
using Discover;
using System;
using UnityEngine;

public class CSRotateView : CSCommandView
{
    public CSRotateModel rotateModel;

    public override Type modelType
    {
        get
        {
            return typeof(CSRotateModel);
        }
    }
}
