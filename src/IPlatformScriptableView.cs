/// <summary>
/// Marks the scriptable views that the studio places on its platform grid.
/// </summary>
public interface IPlatformScriptableView
{
}
