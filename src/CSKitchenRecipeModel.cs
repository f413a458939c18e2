using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene component listing the recipes for the level, looked up by ingredient, appliance or food
/// name.
/// </summary>
public class CSKitchenRecipeModel : MonoBehaviour
{
    public List<CSRecipeType> recipes;
    /// <summary>
    /// True when any recipe on this appliance uses the ingredient, so a single item can start a
    /// recipe.
    /// </summary>
    public bool GetIsPartialRecipe(CSKitchenIngredientType ingredient, CSKitchenApplianceType applianceType)
    {
        foreach (var recipe in recipes)
        {
            if (recipe.applianceRequired == applianceType && recipe.ingredients.Contains(ingredient))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Matches on equal count and nothing left of the input once each recipe ingredient has taken
    /// one of its own: order is ignored, duplicates are compared one to one (recipe [A,A] does not
    /// match input [A,B]). Returns null when nothing matches.
    /// </summary>
    public CSRecipeType GetMatchingRecipe(List<CSKitchenIngredientType> ingredients, CSKitchenApplianceType applianceType)
    {
        foreach (var recipe in recipes)
        {
            List<CSKitchenIngredientType> recipeIngredients = recipe.ingredients;
            if (recipeIngredients.Count == ingredients.Count)
            {
                List<CSKitchenIngredientType> uniqueIngredients = ingredients.ToList();
                recipeIngredients.ForEach(ingredient => uniqueIngredients.Remove(ingredient));
                if (uniqueIngredients.Count == 0 && recipe.applianceRequired == applianceType)
                {
                    return recipe;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first recipe with this food name, or null.
    /// </summary>
    public CSRecipeType GetRecipeByFoodName(CSRecipeType.FoodNames foodName)
    {
        foreach (var recipe in recipes)
        {
            if (recipe.foodName == foodName)
            {
                return recipe;
            }
        }
        return null;
    }
}
