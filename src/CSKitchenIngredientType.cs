/// <summary>
/// Kitchen ingredients; scene data (recipes) holds the numbers.
/// </summary>
public enum CSKitchenIngredientType
{
    Bread = 0,
    Cheese,
    Egg,
    IceCream,
    Spaghetti,
    Strawberry,
    Tomato,
}
