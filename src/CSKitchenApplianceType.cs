/// <summary>
/// Kitchen appliances; scene data (recipes, appliance views) holds the numbers.
/// </summary>
public enum CSKitchenApplianceType
{
    Blender = 0,
    CookingPan,
    CookingPot,
}
