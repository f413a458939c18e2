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
    /// Matches on equal count and no recipe ingredient missing from the input. Order is ignored,
    /// but duplicates are not compared one to one: with recipe [A,B] and input [A,A], B is missing,
    /// so it does not match. Returns null when nothing matches.
    /// </summary>
    public CSRecipeType GetMatchingRecipe(List<CSKitchenIngredientType> ingredients, CSKitchenApplianceType applianceType)
    {
        foreach (var recipe in recipes)
        {
            List<CSKitchenIngredientType> recipeIngredients = recipe.ingredients;
            if (recipeIngredients.Count == ingredients.Count)
            {
                List<CSKitchenIngredientType> uniqueIngredients = recipeIngredients.Except(ingredients).ToList();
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
