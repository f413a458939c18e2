/*
 * Describes the Color command, whose parameter index picks both an icon name and a color from the
 * same choice list.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSColorModel : CSCommandModel {
  /// <summary>
  /// Time and color are skipped when serialized; the color is rebuilt whenever the parameter index
  /// is set.
  /// </summary>
  [JsonIgnore]
  public float time;
  [JsonIgnore]
  public Color color;

  public CSColorModel() : this(0, 1.0f) { }

  public CSColorModel(int colorIndex, float time = 1.0f) {
    this.time = time;

    parameterType = CSParameterType.Color;
    SetParameterByIndex(colorIndex);

    commandType = CSCommandType.Color;
  }

  public override string name {
    get { return "Color"; }
  }

  public override string parameterIconName {
    get { return CSParameterChoices.ColorChoices[parameterIndex].Value; }
  }

  /// <summary>
  /// Overrides the base so the color stays in step with the index; for example, index 2 takes the
  /// color from choice 2.
  /// </summary>
  public override void SetParameterByIndex(int index) {
    base.SetParameterByIndex(index);

    color = CSParameterChoices.ColorChoices[mParameterIndex].Key;
  }

  public override System.Type controllerType {
    get { return typeof(CSColorController); }
  }

  public override System.Type viewType {
    get { return typeof(CSColorView); }
  }
}
