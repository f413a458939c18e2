/*
 * Play-sound command whose index picks a sound clip name from the sound choices, with index 0 by
 * default.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSPlaySoundModel : CSCommandModel
{
    /// <summary>
    /// Written to JSON, but rewritten from the choice table each time SetParameterByIndex runs.
    /// </summary>
    public string soundClip;

    public CSPlaySoundModel() : this(0) { }
    public CSPlaySoundModel(int audioIndex)
    {
        // Set before the index is applied so the allowed check uses the sound choices.
        parameterType = CSParameterType.PlaySound;
        commandType = CSCommandType.PlaySound;

        SetParameterByIndex(audioIndex);
    }

    public override string name { get { return "PlaySound"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.PlaySoundChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSPlaySoundController); } }
    public override Type viewType { get { return typeof(CSPlaySoundView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Uses the corrected index, so the clip matches the icon.
        soundClip = CSParameterChoices.PlaySoundChoices[mParameterIndex].Key;
    }
}
