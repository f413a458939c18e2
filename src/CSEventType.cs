/// <summary>
/// Trigger event kinds. None marks "no event". Names are part of Messenger event names and object
/// names ("PanelScrolledEvent" + type, "EventLink(" + type + ")"); saved inventories and programs
/// hold the numbers.
/// </summary>
public enum CSEventType
{
    None = 0,
    SceneStart,
    Tap,
    BumpObject,
    SeeObject,
    ShoutEvent,
    CollectStar,
    CollectCoin,
    KitchenClearQueue,
}
