/*
 * Loop block: a sequence whose index picks a repeat count from the loop count choices. Index 5 is
 * used when no index is given.
 */
using System;
using Newtonsoft.Json;

public class CSLoopModel : CSSequenceModel
{
    [JsonIgnore]
    public static int DefaultLoopIndex = 5;

    [JsonIgnore]
    public int numLoops;

    public CSLoopModel() : this(DefaultLoopIndex) { }
    public CSLoopModel(int loopIndex)
    {
        // Writes the backing field directly; this has the same effect as the property, whose
        // setter only stores the value.
        mParameterType = CSParameterType.LoopCount;
        SetParameterByIndex(loopIndex);
    }

    public override string name { get { return "Loop"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.LoopCountChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSLoopController); } }
    public override Type viewType { get { return typeof(CSLoopView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // The count follows the corrected index, so it matches the icon.
        numLoops = CSParameterChoices.LoopCountChoices[mParameterIndex].Key;
    }

}
