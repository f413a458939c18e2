/// <summary>
/// Which choice list in CSParameterChoices a block's parameter uses; None means no parameter. The
/// conditional categories have the same numbers in CSConditionalCategoryType.
/// </summary>
public enum CSParameterType
{
    None = 0,
    Alpha,
    Angle,
    Bump,
    Color,
    Distance,
    Jump,
    Move,
    Foo,
    Prop,
    Scale,
    Scriptable,
    Shout,
    ShowHide,
    PlaySound,
    Time,
    LoopCount,
    ConditionalCategory,
    ConditionalScriptable,
    ConditionalBumpDirection,
    ConditionalEat,
    KitchenIngredient,
}
