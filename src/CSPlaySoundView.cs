/*
 * Command view whose model type is CSPlaySoundModel.
 */
using System;
using UnityEngine;

public class CSPlaySoundView : CSCommandView
{
    public override Type modelType
    {
        get
        {
            return typeof(CSPlaySoundModel);
        }
    }
}
