/*
 * Serializable recipe description (resulting food, sprite name, ingredients, prefab and required
 * appliance) plus static tables that map foods and ingredients to image names.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSRecipeType {

	/// <summary>
	/// The values are explicit, so reordering names leaves their numbers unchanged.
	/// ConditionalEatChoices lists its six foods at positions equal to these values.
	/// </summary>
	public enum FoodNames
	{
		Spaghetti = 0,
		SpaghettiWithSauce = 1,
		Smoothie = 2,
		FriedEgg = 3,
		GrilledCheese = 4,
		EggInAHole = 5,
		RandomFood = 6,
        TomatoSoup = 7, 
        Toast = 8, 
        Cheese = 9,
	}

	public FoodNames foodName;
	public string spriteName;
	public List<CSKitchenIngredientType> ingredients;
	public GameObject prefab;

	public CSKitchenApplianceType applianceRequired;

    /// <summary>
    /// Covers seven of the ten foods. TomatoSoup, Toast and Cheese have no entry, so indexing with
    /// them throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<FoodNames, string> foodImagesByFoodName = new Dictionary<FoodNames, string>() {
        {FoodNames.Spaghetti, "kitchen_food_spaghetti"},
        {FoodNames.SpaghettiWithSauce, "kitchen_food_spaghetti2"},
        {FoodNames.Smoothie, "kitchen_food_smoothie"},
        {FoodNames.FriedEgg, "kitchen_food_fried_egg"},
        {FoodNames.EggInAHole, "kitchen_food_egg_in_hole"},
        {FoodNames.GrilledCheese, "kitchen_food_grilled_cheese"},
        {FoodNames.RandomFood, "kitchen_food_random"}
    };

    /// <summary>
    /// Uses the same icon names as CSParameterChoices.KitchenIngredientChoices for all six
    /// ingredients.
    /// </summary>
    public static Dictionary<CSKitchenIngredientType, string> ingredientImageByIngredientName = new Dictionary<CSKitchenIngredientType, string>() {
        {CSKitchenIngredientType.Bread, "button_parameters_kitchen_bread"},
        {CSKitchenIngredientType.Cheese, "button_parameters_kitchen_cheese"},
        {CSKitchenIngredientType.Egg, "button_parameters_kitchen_egg"},
        {CSKitchenIngredientType.IceCream, "button_parameters_kitchen_ice_cream"},
        {CSKitchenIngredientType.Spaghetti, "button_parameters_kitchen_spaghetti"},
        {CSKitchenIngredientType.Tomato, "button_parameters_kitchen_tomato"},
    };
}
