/*
 * Shout command whose index picks a shout type from the shout choices, with index 0 by default.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSShoutModel : CSCommandModel
{
    public CSShoutType shoutType;

    public CSShoutModel() : this(0) { }
    public CSShoutModel(int shoutIndex)
    {
        // Set before the index is applied so the allowed check uses the shout choices.
        parameterType = CSParameterType.Shout;

        commandType = CSCommandType.Shout;

        SetParameterByIndex(shoutIndex);
    }

    public override string name { get { return "Shout"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.ShoutChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSShoutController); } }
    public override Type viewType { get { return typeof(CSShoutView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Uses the corrected index, so shoutType matches the icon.
        shoutType = CSParameterChoices.ShoutChoices[mParameterIndex].Key;
    }
}
