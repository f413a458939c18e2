/// <summary>
/// Base for commands, adding a command type field that the command constructors set.
/// </summary>
public abstract class CSCommandModel : CSExecutableModel {
  public CSCommandType commandType;
}
