/// <summary>
/// Prop kinds. Each takes its number from CSScriptableType, so a kind casts between the two enums
/// by value, and isAnyProp counts a scriptable kind as a prop when its number is defined here; Any
/// is AnyProp there. A kind without a prefab path in CSPropConsts loads "Props/" + name.
/// </summary>
public enum CSPropType
{
    Any = (int)CSScriptableType.AnyProp,
    TrashCan = (int)CSScriptableType.TrashCan,
    Apple = (int)CSScriptableType.Apple,
    HotDog = (int)CSScriptableType.HotDog,
    CheeseBurger = (int)CSScriptableType.CheeseBurger,
    Popsicle = (int)CSScriptableType.Popsicle,
    Bomb = (int)CSScriptableType.Bomb,
    Barrel = (int)CSScriptableType.Barrel,
    Crate = (int)CSScriptableType.Crate,
    WoodCrate = (int)CSScriptableType.WoodCrate,
    MetalCrate = (int)CSScriptableType.MetalCrate,
    Balloon = (int)CSScriptableType.Balloon,
    Tire = (int)CSScriptableType.Tire,
    Banana = (int)CSScriptableType.Banana,
    TreasureChest = (int)CSScriptableType.TreasureChest,
    BeachBall = (int)CSScriptableType.BeachBall,
    Stone = (int)CSScriptableType.Stone,
    Alien = (int)CSScriptableType.Alien,
    AsteroidBelt = (int)CSScriptableType.AsteroidBelt,
    SpaceCrate = (int)CSScriptableType.SpaceCrate,
    Breadcrumb = (int)CSScriptableType.Breadcrumb,
    Coin = (int)CSScriptableType.Coin,
    FSCoinBox = (int)CSScriptableType.FSCoinBox,
    FSStar = (int)CSScriptableType.FSStar,
    FSMushroom = (int)CSScriptableType.FSMushroom,
    FSPipe = (int)CSScriptableType.FSPipe,
    FSBrick = (int)CSScriptableType.FSBrick,
    FSBrownBrick = (int)CSScriptableType.FSBrownBrick,
    FSMetalCrate = (int)CSScriptableType.FSMetalCrate,
    FSWoodCrate = (int)CSScriptableType.FSWoodCrate,
    FSLava = (int)CSScriptableType.FSLava,
    FSSpikes = (int)CSScriptableType.FSSpikes,
    FSBoulder = (int)CSScriptableType.FSBoulder,
}
