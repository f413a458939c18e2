/*
 * Scale command whose index picks a scale factor from the scale choices. It defaults to index 2
 * and time 3.0.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSScaleModel : CSCommandModel
{
    [JsonIgnore]
    public float scale;
    [JsonIgnore]
    public float time;

    public CSScaleModel() : this(2) { }
    public CSScaleModel(int scaleIndex, float time = 3.0f)
    {
        this.time = time;

        // Both types are set before SetParameterByIndex so the allowed check uses the scale
        // choices.
        parameterType = CSParameterType.Scale;
        commandType = CSCommandType.Scale;
        SetParameterByIndex(scaleIndex);
    }

    public override string name { get { return "Scale"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.ScaleChoices[parameterIndex].Value;
        }
    }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads the index after the allowed check, so scale matches the icon.
        scale = CSParameterChoices.ScaleChoices[mParameterIndex].Key;
    }

    public override Type controllerType { get { return typeof(CSScaleController); } }
    public override Type viewType { get { return typeof(CSScaleView); } }
}
