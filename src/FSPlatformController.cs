/*
 * Platform editor controller that sets gravity before the base Awake runs.
 */
using UnityEngine;

public class FSPlatformController : FSSceneController {

	protected override void Awake() {
		Gravity = new Vector3(0, -32, 0);
		base.Awake();	
	}
}
