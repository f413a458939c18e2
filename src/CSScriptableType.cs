/// <summary>
/// The kind of every character (foo) and prop. Level JSON stores the names, and shop item ids are
/// parsed as names. Every foo kind has the same number here as in CSFooType, and every prop kind
/// the same number as in CSPropType (those enums take their numbers from here), since kinds are
/// cast between the enums by value.
/// </summary>
public enum CSScriptableType
{
    None = 0,
    Any,
    AnyFoo,
    AnyProp,

    // foos
    Glitch,
    Construction,
    Pirate,
    Police,
    Snowman,
    Chef,
    Ninja,
    Doctor,
    Astronaut,

    // props
    TrashCan,
    Apple,
    HotDog,
    CheeseBurger,
    Popsicle,
    Bomb,
    Barrel,
    Crate,
    WoodCrate,
    MetalCrate,
    Balloon,
    Tire,
    Banana,
    TreasureChest,
    BeachBall,
    Stone,
    Alien,
    AsteroidBelt,
    SpaceCrate,
    Breadcrumb,

    // fs props
    Coin,
    FSCoinBox,
    FSStar,
    FSMushroom,
    FSPipe,
    FSBrick,
    FSBrownBrick,
    FSMetalCrate,
    FSWoodCrate,
    FSLava,
    FSSpikes,
    FSBoulder,
    FSCoin = Coin,
}
