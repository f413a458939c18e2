/*
 * Pick-up command whose index picks a prop type from the prop choices, with index 0 by default.
 */
using System;
using Newtonsoft.Json;

public class CSPickupPropModel : CSCommandModel
{
    public CSPropType propType;

    public CSPickupPropModel() : this(0) { }
    public CSPickupPropModel(int propIndex)
    {
        // Set before SetParameterByIndex so the allowed check uses the prop choices; commandType
        // plays no part in that call.
        parameterType = CSParameterType.Prop;
        SetParameterByIndex(propIndex);

        commandType = CSCommandType.PickUp;
    }

    public override string name { get { return "PickupProp"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.PropChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSPickupPropController); } }
    public override Type viewType { get { return typeof(CSPickupPropView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Reads mParameterIndex after the allowed check, so propType matches the icon even if the
        // requested index was refused.
        propType = CSParameterChoices.PropChoices[mParameterIndex].Key;
    }

}
