/*
 * Push command with no parameter choices and an empty icon. distVector and time are never assigned
 * here and stay zero until other code sets them.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSPushModel : CSCommandModel
{
    [JsonIgnore]
    public Vector3 distVector;
    [JsonIgnore]
    public float time;

    public CSPushModel()
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.Push;
    }

    public override string name { get { return "Push"; } }
    public override string parameterIconName { get { return string.Empty; } }

    public override Type controllerType { get { return typeof(CSPushController); } }
    public override Type viewType { get { return typeof(CSPushView); } }

}
