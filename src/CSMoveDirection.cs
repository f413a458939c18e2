/// <summary>
/// Move choice indices (positions in CSParameterChoices.MoveChoices) that level scripts name.
/// </summary>
public static class CSMoveDirection
{
    /// <summary>
    /// Right, the way the chapter 4 levels run.
    /// </summary>
    public const int Forward = 3;
}
