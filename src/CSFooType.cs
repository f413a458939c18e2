/// <summary>
/// Foo (character) kinds. Each takes its number from CSScriptableType, so a kind casts between the
/// two enums by value; Any is AnyFoo there. "Foo" + name is the kind's sprite and prefab name.
/// </summary>
public enum CSFooType
{
    Any = (int)CSScriptableType.AnyFoo,
    Glitch = (int)CSScriptableType.Glitch,
    Construction = (int)CSScriptableType.Construction,
    Pirate = (int)CSScriptableType.Pirate,
    Police = (int)CSScriptableType.Police,
    Snowman = (int)CSScriptableType.Snowman,
    Chef = (int)CSScriptableType.Chef,
    Ninja = (int)CSScriptableType.Ninja,
    Doctor = (int)CSScriptableType.Doctor,
    Astronaut = (int)CSScriptableType.Astronaut,
}
