/*
 * Fade command: the chosen index picks an alpha value from the alpha choice table, and time
 * defaults to 1.0. The parameterless constructor uses index 0.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSFadeModel : CSCommandModel
{
    [JsonIgnore]
    public float alpha;
    [JsonIgnore]
    public float time;

    public CSFadeModel() : this(0) { }
    public CSFadeModel(int fadeIndex, float time = 1.0f)
    {
        this.time = time;

        // Set before SetParameterByIndex, so the allowed check runs against the alpha choices
        // rather than being skipped.
        parameterType = CSParameterType.Alpha;
        SetParameterByIndex(fadeIndex);

        commandType = CSCommandType.Fade;
    }

    public override string name { get { return "Fade"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.AlphaChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSFadeController); } }
    public override Type viewType { get { return typeof(CSFadeView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads mParameterIndex after the base call may have moved it, so alpha always matches the
        // shown icon.
        alpha = CSParameterChoices.AlphaChoices[mParameterIndex].Key;
    }
}
