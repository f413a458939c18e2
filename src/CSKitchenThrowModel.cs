/*
 * Kitchen throw command with no parameter. It carries two runtime references, the current
 * appliance and the recipe being carried, and neither is written to JSON.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSKitchenThrowModel : CSCommandModel
{
    /// <summary>
    /// This model never assigns it, so it stays null until other code sets it.
    /// </summary>
    [JsonIgnore]
    public CSKitchenApplianceView currentAppliance;

    [JsonIgnore] // keep track of current food object
    public CSRecipeType recipe;

    public CSKitchenThrowModel()
    {
        parameterType = CSParameterType.None;
        commandType = CSCommandType.KitchenThrow;
    }

    public override string name { get { return "KitchenThrow"; } }
    public override string parameterIconName { get { return string.Empty; } }

    public override Type controllerType { get { return typeof(CSKitchenThrowController); } }
    public override Type viewType { get { return typeof(CSKitchenThrowView); } }
}
