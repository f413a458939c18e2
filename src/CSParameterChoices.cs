/*
 * Ordered tables of parameter choices, each pairing a value with an icon name, where a choice is
 * identified by its position in the table. Event models store that position as parameterIndex and
 * read the value (Key) and icon (Value) back by index. GetChoiceIconNames returns just the icons
 * for a parameter type. KeyValueList keeps insertion order and allows duplicate keys or icons,
 * which a dictionary would not.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of pairs rather than a dictionary: lookups are by position, insertion order is kept, and
/// neither keys nor values need to be unique.
/// </summary>
public class KeyValueList<TKey, TValue> : List<KeyValuePair<TKey, TValue>> {

    public KeyValueList() : base() {
    }

    /// <summary>
    /// This two-argument overload is what lets the tables below use collection-initializer syntax
    /// {key, value}; each pair is appended to the end.
    /// </summary>
    public void Add(TKey key, TValue value) {
        this.Add(new KeyValuePair<TKey, TValue>(key, value));
    }

    /// <summary>
    /// Builds a fresh list on every call, in table order, so editing the result does not change the
    /// table.
    /// </summary>
    public List<TKey> Keys() {
        List<TKey> keys = new List<TKey>();
        foreach(KeyValuePair<TKey,TValue> kvp in this) {
            keys.Add(kvp.Key);
        }
        return keys;
    }

    /// <summary>
    /// Works like Keys but collects values; GetChoiceIconNames relies on this to return icon names
    /// in index order.
    /// </summary>
    public List<TValue> Values() {
        List<TValue> values = new List<TValue>();
        foreach(KeyValuePair<TKey,TValue> kvp in this) {
            values.Add(kvp.Value);
        }
        return values;
    }
}

/// <summary>
/// Every table is a public, mutable static shared by all callers. Inserting or reordering entries
/// changes which choice an already stored index points to.
/// </summary>
public class CSParameterChoices{

	public CSParameterChoices(){

	}

    /// <summary>
    /// Searched by CSEventModel.GetParameterIndex. Keys are unique here, so each type maps to one
    /// index: Any 0, AnyFoo 1, Glitch 2. Several types share an icon name, so icons alone cannot
    /// tell them apart.
    /// </summary>
    public static KeyValueList<CSScriptableType, string> ScriptableChoices = new KeyValueList<CSScriptableType, string>() {
        {CSScriptableType.Any, "button_parameter_random"},
        {CSScriptableType.AnyFoo, "button_parameter_random_foo"},
        {CSScriptableType.Glitch, "button_parameter_glitch"},
        {CSScriptableType.Construction, "button_parameter_foo06"},
        {CSScriptableType.Police, "button_parameter_foo06"},
        {CSScriptableType.Chef, "button_parameter_foo06"},
        {CSScriptableType.Doctor, "button_parameter_foo06"},
        {CSScriptableType.Ninja, "button_parameter_foo06"},
        {CSScriptableType.Astronaut, "button_parameter_foo06"},
        {CSScriptableType.AnyProp, "button_parameter_food_random_food"},
        {CSScriptableType.TrashCan, "button_parameter_food_trashcan"},
        {CSScriptableType.Apple, "button_parameter_food_apple"},
        {CSScriptableType.HotDog, "button_parameter_food_hotdog"},
        {CSScriptableType.CheeseBurger, "button_parameter_food_cheeseburger"},
        {CSScriptableType.Popsicle, "button_parameter_food_popsicle"},
        {CSScriptableType.Bomb, "button_parameter_bomb"},
        {CSScriptableType.Barrel, "button_parameter_barrel"},
        {CSScriptableType.Crate, "button_parameter_woodCrate"},
        {CSScriptableType.WoodCrate, "button_parameter_woodCrate"},
        {CSScriptableType.MetalCrate, "button_parameter_metalCrate"},
        {CSScriptableType.Alien, "button_parameter_metalCrate"},
        {CSScriptableType.AsteroidBelt, "button_parameter_metalCrate"},
        {CSScriptableType.SpaceCrate, "button_parameter_metalCrate"},
    };

    /// <summary>
    /// Indexed by the bump and see event models. There are 14 entries, so valid indices are 0–13: 0
    /// is Any, 1 Glitch, 2 AnyFoo and 3 AnyProp.
    /// </summary>
    public static KeyValueList<CSScriptableType, string> BumpChoices = new KeyValueList<CSScriptableType, string>() {
        {CSScriptableType.Any, "button_parameter_random"},
        {CSScriptableType.Glitch, "button_parameter_glitch"},
        {CSScriptableType.AnyFoo, "button_parameter_foo06"},
        {CSScriptableType.AnyProp, "button_parameter_food_random_food"},
        {CSScriptableType.Coin, "button_parameter_coin"},
        {CSScriptableType.FSWoodCrate, "button_parameter_woodCrate"},
        {CSScriptableType.FSMetalCrate, "button_parameter_metalCrate"},
        {CSScriptableType.FSCoinBox, "button_parameter_coinBox"},
        {CSScriptableType.Barrel, "button_parameter_barrel"},
        {CSScriptableType.TreasureChest, "button_parameter_treasure"},
        {CSScriptableType.FSMushroom, "button_parameter_mushroom"},
        {CSScriptableType.FSPipe, "button_parameter_pipe"},
        {CSScriptableType.Bomb, "button_parameter_bomb"},
        {CSScriptableType.SpaceCrate, "button_parameter_metalCrate"},
    };

    /// <summary>
    /// Eight entries with Any at index 0; the six entries from Construction to Astronaut share one
    /// icon name.
    /// </summary>
    public static KeyValueList<CSFooType, string> FooChoices = new KeyValueList<CSFooType, string>(){
        {CSFooType.Any, "button_parameter_random_foo"},
        {CSFooType.Glitch, "button_parameter_glitch"},
        {CSFooType.Construction, "button_parameter_foo06"},
        {CSFooType.Police, "button_parameter_foo06"},
        {CSFooType.Chef, "button_parameter_foo06"},
        {CSFooType.Doctor, "button_parameter_foo06"},
        {CSFooType.Ninja, "button_parameter_foo06"},
        {CSFooType.Astronaut, "button_parameter_foo06"},
    };


    /// <summary>
    /// Seven entries with Any at index 0.
    /// </summary>
    public static KeyValueList<CSPropType, string> PropChoices = new KeyValueList<CSPropType, string>(){
        {CSPropType.Any, "button_parameter_food_random_food"},
        {CSPropType.TrashCan, "button_parameter_food_trashcan"},
        {CSPropType.Apple, "button_parameter_food_apple"},
        {CSPropType.HotDog, "button_parameter_food_hotdog"},
        {CSPropType.CheeseBurger, "button_parameter_food_cheeseburger"},
        {CSPropType.Popsicle, "button_parameter_food_popsicle"},
        {CSPropType.Coin, "button_parameter_coin"},
    };

    /// <summary>
    /// Index 0 is Hungry, the default for CSShoutEventModel. There is no wildcard entry.
    /// </summary>
    public static KeyValueList<CSShoutType, string> ShoutChoices = new KeyValueList<CSShoutType, string>(){
        {CSShoutType.Hungry, "button_parameter_shout_hungry"},
        {CSShoutType.Fire, "button_parameter_shout_fire"},
        {CSShoutType.Glitch, "button_parameter_glitch"},
        {CSShoutType.Help, "button_parameter_shout_attention"},
        {CSShoutType.Ouch, "button_parameter_shout_ouch"},
        {CSShoutType.Sad, "button_parameter_shout_crying"},
        {CSShoutType.Touch, "button_parameter_shout_touch"},
    };

    /// <summary>
    /// Keys are Unity Color structs; for example, index 1 yields Color.gray.
    /// </summary>
    public static KeyValueList<Color, string> ColorChoices = new KeyValueList<Color, string>(){
        {Color.blue, "button_parameter_colorChip_blue"},
        {Color.gray, "button_parameter_colorChip01"},
        {Color.red, "button_parameter_colorChip_red"},
        {Color.green, "button_parameter_colorChip_green"},
    };

    /// <summary>
    /// Index 0 gives 1f, index 1 gives 5f and index 2 gives 10f.
    /// </summary>
    public static KeyValueList<float, string> TimeChoices = new KeyValueList<float, string>(){
        {1f, "button_parameter_waitTime_1second"},
        {5f, "button_parameter_waitTime_5second"},
        {10f, "button_parameter_waitTime_10second"},
    };

    /// <summary>
    /// Four angles in 90-degree steps that all share one icon name, so every icon returned for
    /// Angle is identical.
    /// </summary>
    public static KeyValueList<float, string> AngleChoices = new KeyValueList<float, string>(){
        {0f, "button_parameter_colorChip01"},
        {90f, "button_parameter_colorChip01"},
        {180f, "button_parameter_colorChip01"},
        {270f, "button_parameter_colorChip01"},
    };

    /// <summary>
    /// Index 0 is fully transparent (0f), 1 is half (0.5f) and 2 is opaque (1f).
    /// </summary>
    public static KeyValueList<float, string> AlphaChoices = new KeyValueList<float, string>(){
        {0f, "button_parameter_colorChip_alpha0"},
        {0.5f, "button_parameter_colorChip_alpha50"},
        {1f, "button_parameter_colorChip_alpha100"},
    };

    /// <summary>
    /// Index 1 holds 1f, with 0.4f before it and 2.4f after it.
    /// </summary>
    public static KeyValueList<float, string> ScaleChoices = new KeyValueList<float, string>(){
        {0.4f, "button_parameter_grow_small"},
        {1f, "button_parameter_grow_medium"},
        {2.4f, "button_parameter_grow_large"},
    };

    /// <summary>
    /// Only the sign differs: index 0 is -1f and index 1 is 1f.
    /// </summary>
    public static KeyValueList<float, string> DistanceChoices = new KeyValueList<float, string>(){
        {-1f, "button_parameter_arrow04"},
        {1f, "button_parameter_arrow01"}
    };

    /// <summary>
    /// All entries are unit vectors. The middle entry points along negative z, while the other two
    /// lie on the x axis.
    /// </summary>
    public static KeyValueList<Vector3, string> JumpChoices = new KeyValueList<Vector3, string>(){
        {new Vector3(-1f, 0, 0), "button_parameter_arrow04"},
        {new Vector3(0, 0, -1f), "button_parameter_arrow03"},
        {new Vector3(1f, 0, 0), "button_parameter_arrow01"}
    };

    /// <summary>
    /// Uses the same left and right vectors as JumpChoices plus up and down on the y axis, in the
    /// order left, up, down, right.
    /// </summary>
    public static KeyValueList<Vector3, string> MoveChoices = new KeyValueList<Vector3, string>(){
        {new Vector3(-1f, 0, 0), "button_parameter_arrow04"},
        {new Vector3(0, 1f, 0), "button_parameter_arrow03"},
        {new Vector3(0, -1f, 0), "button_parameter_arrow02"},
        {new Vector3(1f, 0, 0), "button_parameter_arrow01"}
    };

    /// <summary>
    /// 0 is stored last, so index 5 yields a count of 0 and index 0 yields 1; the position is not
    /// the count.
    /// </summary>
    public static KeyValueList<int, string> LoopCountChoices = new KeyValueList<int, string>(){
        {1, "button_parameter_loop_1"},
        {2, "button_parameter_loop_2"},
        {3, "button_parameter_loop_3"},
        {4, "button_parameter_loop_4"},
        {5, "button_parameter_loop_5"},
        {0, "button_parameter_loop_0"},
    };

    /// <summary>
    /// false sits at index 0 and true at index 1, so the index equals the boolean read as 0 or 1.
    /// </summary>
    public static KeyValueList<bool, string> ShowHideChoices = new KeyValueList<bool, string>(){
        {false, "button_parameter_colorChip_alpha0"},
        {true, "button_parameter_colorChip_alpha100"}
    };

    /// <summary>
    /// These keys are read from CSFacade.Global.fxSpawner while the class's static fields are
    /// initialised, which happens on the first access to any member of CSParameterChoices. That
    /// object must be reachable by then or type initialisation fails. The last two sounds share an
    /// icon.
    /// </summary>
    public static KeyValueList<string, string> PlaySoundChoices = new KeyValueList<string, string>() {
        {CSFacade.Global.fxSpawner.BreakWood, "button_parameter_woodCrate"},
        {CSFacade.Global.fxSpawner.ChestOpen, "button_parameter_metalCrate"},
        {CSFacade.Global.fxSpawner.CoinClip, "button_parameter_coin"}, 
        {CSFacade.Global.fxSpawner.GetStarClip, "button_parameter_coin"}, 
        
    };

    /// <summary>
    /// The first four entries are specific objects; index 4 is AnyFoo and index 5 is Glitch.
    /// </summary>
    public static KeyValueList<CSScriptableType, string> ConditionalScriptableChoices = new KeyValueList<CSScriptableType, string>() {
        {CSScriptableType.WoodCrate, "button_parameter_woodCrate"},
        {CSScriptableType.MetalCrate, "button_parameter_metalCrate"},
        {CSScriptableType.Barrel, "button_parameter_barrel"},
        {CSScriptableType.TreasureChest, "button_parameter_treasure"},
        {CSScriptableType.AnyFoo, "button_parameter_foo06"},
        {CSScriptableType.Glitch, "button_parameter_glitch"},
    };

    /// <summary>
    /// Same order as MoveChoices (left, up, down, right), so a given index means the same direction
    /// in both tables.
    /// </summary>
    public static KeyValueList<Vector3, string> ConditionalBumpDirectionChoices = new KeyValueList<Vector3, string>() {
        {Vector3.left, "button_parameter_arrow04_bump"},
        {Vector3.up, "button_parameter_arrow03_bump"},
        {Vector3.down, "button_parameter_arrow02_bump"},
        {Vector3.right, "button_parameter_arrow01_bump"},
    };    

    /// <summary>
    /// The positions 0–5 of these six foods equal their FoodNames values, so index and enum value
    /// coincide here.
    /// </summary>
    public static KeyValueList<CSRecipeType.FoodNames, string> ConditionalEatChoices = new KeyValueList<CSRecipeType.FoodNames, string>() {
        {CSRecipeType.FoodNames.Spaghetti, "button_parameter_kitchen_hear_spaghetti"},
        {CSRecipeType.FoodNames.SpaghettiWithSauce, "button_parameter_kitchen_hear_spaghetti2"},
        {CSRecipeType.FoodNames.Smoothie, "button_parameter_kitchen_hear_smoothie"},
        {CSRecipeType.FoodNames.FriedEgg, "button_parameter_kitchen_hear_egg"},
        {CSRecipeType.FoodNames.GrilledCheese, "button_parameter_kitchen_hear_grilledcheese"},
        {CSRecipeType.FoodNames.EggInAHole, "button_parameter_kitchen_hear_egg2"},
    };

    /// <summary>
    /// Icon names match CSRecipeType.ingredientImageByIngredientName entry for entry.
    /// </summary>
    public static KeyValueList<CSKitchenIngredientType, string> KitchenIngredientChoices = new KeyValueList<CSKitchenIngredientType, string>() {
        {CSKitchenIngredientType.Spaghetti, "button_parameters_kitchen_spaghetti"},
        {CSKitchenIngredientType.Tomato, "button_parameters_kitchen_tomato"},
        {CSKitchenIngredientType.Bread, "button_parameters_kitchen_bread"},
        {CSKitchenIngredientType.Cheese, "button_parameters_kitchen_cheese"},
        {CSKitchenIngredientType.IceCream, "button_parameters_kitchen_ice_cream"},
        {CSKitchenIngredientType.Egg, "button_parameters_kitchen_egg"},        
    };

    /// <summary>
    /// Order mirrors the case order in GetConditionalParameterIconName: scriptable, bump direction,
    /// eat.
    /// </summary>
    public static KeyValueList<CSConditionalCategoryType, string> ConditionalCategoryChoices = new KeyValueList<CSConditionalCategoryType, string>() {
        {CSConditionalCategoryType.ConditionalScriptable, "button_parameter_foo06"},
        {CSConditionalCategoryType.ConditionalBumpDirection, "button_parameter_direction"},
        {CSConditionalCategoryType.ConditionalEat, "button_parameter_eat"},
    };

    /// <summary>
    /// Returns a new list of icon names in index order, so position i holds the icon for parameter
    /// index i; Bump, for example, yields 14 names. A type with no case, such as None used by
    /// CSGiftModel, logs an error and returns an empty list.
    /// </summary>
    public static List<string> GetChoiceIconNames(CSParameterType parameterType){

        switch(parameterType){
        case CSParameterType.Alpha:
            return AlphaChoices.Values();
        case CSParameterType.Angle:
            return AngleChoices.Values();
        case CSParameterType.Bump:
            return BumpChoices.Values();
        case CSParameterType.Color:
            return ColorChoices.Values();
        case CSParameterType.Distance:
            return DistanceChoices.Values();
        case CSParameterType.Jump:
            return JumpChoices.Values();
        case CSParameterType.Move:
            return MoveChoices.Values();
        case CSParameterType.Foo:
            return FooChoices.Values();
        case CSParameterType.Prop:
            return PropChoices.Values();
        case CSParameterType.Scale:
            return ScaleChoices.Values();
        case CSParameterType.Scriptable:
            return ScriptableChoices.Values();
        case CSParameterType.Shout:
            return ShoutChoices.Values();
        case CSParameterType.ShowHide:
            return ShowHideChoices.Values();
        case CSParameterType.PlaySound:
            return PlaySoundChoices.Values();
        case CSParameterType.Time:
            return TimeChoices.Values();
        case CSParameterType.LoopCount:
            return LoopCountChoices.Values();
        case CSParameterType.ConditionalCategory:
            return ConditionalCategoryChoices.Values();
        case CSParameterType.ConditionalScriptable:
            return ConditionalScriptableChoices.Values();
        case CSParameterType.ConditionalBumpDirection:
            return ConditionalBumpDirectionChoices.Values();
        case CSParameterType.ConditionalEat:
            return ConditionalEatChoices.Values();
        case CSParameterType.KitchenIngredient:
            return KitchenIngredientChoices.Values();
        default:
            Debug.LogError("Parameter type not defined: " + parameterType);
            return new List<string>();
        }
    }

    /// <summary>
    /// Looks the index up in the list for the given category; for example,
    /// (ConditionalBumpDirection, 1) returns "button_parameter_arrow03_bump". The index must be
    /// within that list or the list indexer throws. A category with no case returns string.Empty.
    /// </summary>
    public static string GetConditionalParameterIconName(CSConditionalCategoryType categoryType, int parameterIndex)
    {
        string iconName = string.Empty;
        
        switch(categoryType){
        case CSConditionalCategoryType.ConditionalScriptable:
            iconName = ConditionalScriptableChoices[parameterIndex].Value;
            break;
        case CSConditionalCategoryType.ConditionalBumpDirection:
            iconName = ConditionalBumpDirectionChoices[parameterIndex].Value;
            break;
        case CSConditionalCategoryType.ConditionalEat:
            iconName = ConditionalEatChoices[parameterIndex].Value;
            break;
        }

        return iconName;
    }
}
