/// <summary>
/// Conditional block categories. Each takes its number from CSParameterType, since a category is
/// cast to the parameter type of its choice list.
/// </summary>
public enum CSConditionalCategoryType
{
    ConditionalScriptable = (int)CSParameterType.ConditionalScriptable,
    ConditionalBumpDirection = (int)CSParameterType.ConditionalBumpDirection,
    ConditionalEat = (int)CSParameterType.ConditionalEat,
}
