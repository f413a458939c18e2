/*
 * Throw command with no parameter. Type None makes the base skip the allowed check, and its icon
 * name is empty.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSThrowModel : CSCommandModel
{
    public CSThrowModel()
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.Throw;
    }

    public override string name { get { return "Throw"; } }
    public override string parameterIconName { get { return string.Empty; } }

    public override Type controllerType { get { return typeof(CSThrowController); } }
    public override Type viewType { get { return typeof(CSThrowView); } }
}
