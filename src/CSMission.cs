/*
 * Holds the data that defines one mission and one mission's reward. CSMissionModel stores a
 * mission's scene and the single event or command that completes it, optionally limited to one
 * scriptable type. CSMissionRewardModel carries lists of events and commands, a foos dictionary,
 * and loop and conditional flags.
 */
using System.Collections.Generic;

public class CSMissionModel {
  public CSMissionId id;
  public string sceneName;
  public CSScriptableType scriptableType;
  public CSCommandType commandType;
  public CSEventType eventType;
  public CSParameterType parameterType;
  public int quantity;
  public int eventPar;

  public CSMissionModel(CSMissionId id, string sceneName, CSScriptableType scriptableType, CSCommandType commandType, CSEventType eventType, CSParameterType parameterType, int quantity, int eventPar) {
    this.id = id;
    this.sceneName = sceneName;
    this.scriptableType = scriptableType;
    this.commandType = commandType;
    this.eventType = eventType;
    this.parameterType = parameterType;
    this.quantity = quantity;
    this.eventPar = eventPar;
  }

  /// <summary>
  /// True only when this mission has a non-None eventType equal to the given one. A scriptableType
  /// of None on the mission matches any caller type. Example: a mission with (None, CollectStar)
  /// accepts (any type, CollectStar) but rejects (any type, Tap).
  /// </summary>
  public bool IsQualifyingEvent(CSScriptableType scriptableType, CSEventType eventType) {
    if (this.eventType == CSEventType.None) return false;
    if (this.eventType != eventType) return false;
    if (this.scriptableType != CSScriptableType.None && this.scriptableType != scriptableType) return false;
    return true;
  }

  /// <summary>
  /// Same rule as IsQualifyingEvent, applied to commandType. A mission whose commandType is None
  /// never qualifies here, so commands cannot finish an event-based mission.
  /// </summary>
  public bool IsQualifyingCommand(CSScriptableType scriptableType, CSCommandType commandType) {
    if (this.commandType == CSCommandType.None) return false;
    if (this.commandType != commandType) return false;
    if (this.scriptableType != CSScriptableType.None && this.scriptableType != scriptableType) return false;
    return true;
  }
}

public class CSMissionRewardModel {
  public List<CSEventType> events = new List<CSEventType>();
  public List<CSCommandType> commands = new List<CSCommandType>();
  public Dictionary<CSFooType, int> foos = new Dictionary<CSFooType, int>();
  public bool loop;
  public bool conditional;

  /// <summary>
  /// Arguments are assigned directly, so passing null replaces the empty collections from the field
  /// initializers with null.
  /// </summary>
  public CSMissionRewardModel(List<CSEventType> events, List<CSCommandType> commands, Dictionary<CSFooType, int> foos, bool loop = false, bool conditional = false) {
    this.events = events;
    this.commands = commands;
    this.foos = foos;
    this.loop = loop;
    this.conditional = conditional;
  }
}
