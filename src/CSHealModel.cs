/*
 * Heal command with no parameter. Type None makes the base skip the allowed-parameter check, and
 * its icon name is empty.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSHealModel : CSCommandModel
{
    public CSHealModel()

    {
        // With no choice list, parameterIndex stays 0 unless set.
        parameterType = CSParameterType.None;
        commandType = CSCommandType.Heal;
    }

    public override string name { get { return "Heal"; } }
    public override string parameterIconName { get { return string.Empty; } }
    public override Type controllerType { get { return typeof(CSHealController); } }
    public override Type viewType { get { return typeof(CSHealView); } }
}
