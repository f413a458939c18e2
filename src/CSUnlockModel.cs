using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSUnlockModel : CSCommandModel
{
    /// <summary>
    /// Unlock command with no parameter. Type None makes the base skip the allowed check, and its
    /// icon name is empty.
    /// </summary>
    public CSUnlockModel()
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.Unlock;
    }

    public override string name { get { return "Unlock"; } }
    public override string parameterIconName { get { return string.Empty; } }

    public override Type controllerType { get { return typeof(CSUnlockController); } }
    public override Type viewType { get { return typeof(CSUnlockView); } }
}
