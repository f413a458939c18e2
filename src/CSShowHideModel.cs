/*
 * Show-hide command whose index picks a flag from the show-hide choices that says whether to show,
 * with index 0 by default.
 */
using System;
using Newtonsoft.Json;



public class CSShowHideModel : CSCommandModel
{
    [JsonIgnore]
    public bool shouldShow;

    public CSShowHideModel() : this(0) { }

    public CSShowHideModel(int showHideIndex)
    {
        // Set before the index is applied so the allowed check uses the show-hide choices.
        parameterType = CSParameterType.ShowHide;

        commandType = CSCommandType.ShowHide;

        SetParameterByIndex(showHideIndex);
    }


    public override string name { get { return "ShowHide"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.ShowHideChoices[parameterIndex].Value;
        }
    }


    public override Type controllerType { get { return typeof(CSShowHideController); } }
    public override Type viewType { get { return typeof(CSShowHideView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads mParameterIndex after the allowed check, so the flag matches the icon.
        shouldShow = CSParameterChoices.ShowHideChoices[mParameterIndex].Key;
    }
}
