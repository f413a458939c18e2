/*
 * Appliance-use command whose index picks an ingredient from the kitchen ingredient choices. It
 * also carries a cooking state, and neither value is written to JSON. The constructor always sets
 * the command type to UseToaster.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class CSUseApplianceModel : CSCommandModel
{
    [JsonIgnore]
    public CookingState currentState;

    /// <summary>
    /// Idle is fixed at 0, so a default value is Idle; the later steps count up from 1 in the order
    /// listed.
    /// </summary>
    public enum CookingState
    {
        Idle = 0,
        WalkToFridge,
        AtFridge,
        WalkToAppliance,
        AtAppliance,
        Cooking,
        CookingDone
    }

    [JsonIgnore]
    public CSKitchenIngredientType ingredient;


    public CSUseApplianceModel() : this(0) { }

    public CSUseApplianceModel(int index)
    {
        parameterType = CSParameterType.KitchenIngredient;

        commandType = CSCommandType.UseToaster;

        // Applied after parameterType is set so the allowed check uses the ingredient choices.
        SetParameterByIndex(index);

        // Set after the index is applied, so every new model starts Idle.
        currentState = CookingState.Idle;
    }

    public override string name { get { return "UseApplianceModel"; } }

    public override string parameterIconName
    {
        get
        {
            return CSParameterChoices.KitchenIngredientChoices[parameterIndex].Value;
        }
    }

    public override Type controllerType { get { return typeof(CSUseApplianceController); } }
    public override Type viewType { get { return typeof(CSUseApplianceView); } }

    public override void SetParameterByIndex(int index)
    {
        base.SetParameterByIndex(index);
        // Uses the corrected index, so the ingredient matches the icon.
        ingredient = CSParameterChoices.KitchenIngredientChoices[mParameterIndex].Key;
    }

}
