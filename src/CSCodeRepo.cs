/*
 * Stores, for each scriptable type, the list of event links that tie an event to a code sequence.
 * AddEventLink creates the list on first use and can hand back an existing link instead of adding
 * a duplicate. The Has methods then report whether those sequences hold any executables.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CSCodeRepo {
  public Dictionary<CSScriptableType, List<CSEventLinkModel>> code = new Dictionary<CSScriptableType, List<CSEventLinkModel>>();

  /// <summary>
  /// Returns null, not an empty list, when the type has no entry yet.
  /// </summary>
  public List<CSEventLinkModel> GetEventLinkModels(CSScriptableType scriptableType) {
    List<CSEventLinkModel> linkModels = null;
    code.TryGetValue(scriptableType, out linkModels);
    return linkModels;
  }

  public CSEventLinkModel AddEventLink(CSScriptableType scriptableType, CSEventType eventType, bool avoidDuplicate) {
    List<CSEventLinkModel> linkModels = null;

    // Make sure we have an entry in the data structure to hold the list of event links
    if ( !code.TryGetValue(scriptableType, out linkModels) ) {
      linkModels = new List<CSEventLinkModel>();
      code[scriptableType] = linkModels;
    }

    // With avoidDuplicate set, the first link with the same event type is returned unchanged;
    // without it, a second link for the same event can be added.
    if (avoidDuplicate) {
      foreach (var linkModel in linkModels) {
        if (linkModel.eventModel.eventType == eventType) {
          return linkModel;
        }
      }
    }

    // Create the event link
    CSEventLinkModel eventLink = new CSEventLinkModel();
    // A new link gets an event model built from the event type and a fresh sequence.
    eventLink.eventModel = CSEventModel.CreateModelFromType(eventType);
    eventLink.sequenceModel = new CSSequenceModel();

    linkModels.Add(eventLink);

    return eventLink;
  }

  public bool HasAnyCode(CSScriptableType scriptableType) {
    List<CSEventLinkModel> linkModels = GetEventLinkModels(scriptableType);

    if ( linkModels == null ) {
      return false;
    }

    foreach ( CSEventLinkModel linkModel in linkModels) {
      if (linkModel.sequenceModel.executables.Count > 0) {
        return true;
      }
    }

    return false;
  }

  public bool HasCodeForEvent(CSScriptableType scriptableType, CSEventType eventType) {
    List<CSEventLinkModel> linkModels = GetEventLinkModels(scriptableType);

    if (linkModels == null) {
      return false;
    }

    // Only the first link matching the event type decides the result; any later link for the same
    // event is not checked.
    foreach (CSEventLinkModel linkModel in linkModels) {
      if (linkModel.eventModel.eventType == eventType) {
        return linkModel.sequenceModel.executables.Count > 0;
      }
    }

    return false;
  }

  public void Clear() {
    code.Clear();
  }
}
