/*
 * Rotate command whose index picks an angle from the angle choices and stores it as a rotation
 * about the y axis, with index 0 by default.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSRotateModel : CSCommandModel
{
    [JsonIgnore]
    public Vector3 angle;

    public CSRotateModel() : this(0) { }
    public CSRotateModel(int angleIndex)
    {
        // Set before the index is applied so the allowed check uses the angle choices.
        parameterType = CSParameterType.Angle;
        SetParameterByIndex(angleIndex);
    }

    public override string name { get { return "Rotate"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.AngleChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSRotateController); } }
    public override Type viewType { get { return typeof(CSRotateView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Only y is set; for example, a choice key of 90 gives (0, 90, 0).
        angle = new Vector3(0, CSParameterChoices.AngleChoices[mParameterIndex].Key, 0);
    }


}
