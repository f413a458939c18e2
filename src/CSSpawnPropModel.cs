/*
 * Spawn command whose index picks a prop type from the prop choices, with index 0 by default.
 */
using System;
using Newtonsoft.Json;

public class CSSpawnPropModel : CSCommandModel
{
    public CSPropType propType;

    public CSSpawnPropModel() : this(0) { }
    public CSSpawnPropModel(int propIndex)
    {
        // Set before SetParameterByIndex so the allowed check uses the prop choices; commandType
        // plays no part in that call.
        parameterType = CSParameterType.Prop;
        SetParameterByIndex(propIndex);

        commandType = CSCommandType.Spawn;
    }

    public override string name { get { return "SpawnProp"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.PropChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSSpawnPropController); } }
    public override Type viewType { get { return typeof(CSSpawnPropView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads the index after the allowed check, so propType matches the icon.
        propType = CSParameterChoices.PropChoices[mParameterIndex].Key;
    }

}
