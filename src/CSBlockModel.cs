/// <summary>
/// Base for executables that contain other executables and must implement removing a given child,
/// returning a flag.
/// </summary>
public abstract class CSBlockModel : CSExecutableModel {
  public abstract bool RemoveChild(CSExecutableModel child);
}
