/*
 * Sets mission mode before base Awake runs, then starts playing at Start.
 */
using UnityEngine;

public class MissionEditorController : CSEditorController {
  public override void Awake() {
    isMission = true;
    base.Awake();
  }

  public void Start() {
    Play();
  }
}
