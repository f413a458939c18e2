/*
 * Pairs an event model with the sequence run for it, plus a read-only flag; CSCodeRepo uses the
 * empty constructor and then fills the fields.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSEventLinkModel {
  public CSEventModel eventModel;
  public CSSequenceModel sequenceModel;
  public bool isReadOnly;

  public CSEventLinkModel(CSEventModel eventModel, CSSequenceModel sequenceModel) {
    this.eventModel = eventModel;
    this.sequenceModel = sequenceModel;
  }

  public CSEventLinkModel() { }
}
