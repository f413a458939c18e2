/*
 * Wait command whose index picks a time from the time choices, with index 0 by default.
 */
using System;
using Newtonsoft.Json;

public class CSWaitModel : CSCommandModel
{
    [JsonIgnore]
    public float time;

    public CSWaitModel() : this(0) { }
    public CSWaitModel(int timeIndex)
    {
        // Set before SetParameterByIndex so the allowed check uses the time choices.
        parameterType = CSParameterType.Time;
        SetParameterByIndex(timeIndex);

        commandType = CSCommandType.Wait;
    }

    public override string name { get { return "Wait"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.TimeChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSWaitController); } }
    public override Type viewType { get { return typeof(CSWaitView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads mParameterIndex after the allowed check, so time matches the icon.
        time = CSParameterChoices.TimeChoices[mParameterIndex].Key;
    }
}
