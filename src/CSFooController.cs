/*
 * Scriptable controller for foo characters. Outside sandbox mode, glitch foos can't be edited or
 * dragged, and they skip the stretch and dance animations. When a mission completes, a normal foo
 * lands, turns to -180 degrees about Y and dances. If it was selected, it is deselected and the
 * camera turns to look just above it.
 */
using UnityEngine;

[RequireComponent(typeof(CSFooView))]
public class CSFooController : CSScriptableController {
	public override bool editable {
		get { return CSFacade.Global.editorController.isSandbox || !isGlitch; }
	}
	
	public override bool draggable {
		get { return CSFacade.Global.editorController.isSandbox || !isGlitch; }
	}

	public CSFooType fooType {
		get { return (CSFooType)scriptableType; }
	}

	protected override void Bored() {
		// The base idle behaviour runs only when the model allows boredom.
		if (model.isBoredAllowed) {
			base.Bored();
			if (!isGlitch) {
				view.animator.SetTrigger("stretch");
			}
		}
	}

	public override void Reset() {
		// Restores normal animator speed and stops dancing before the base reset, so a replay
		// starts from a neutral pose.
		view.animator.speed = 1;
		view.animator.SetBool("dancing", false);
		base.Reset();
	}

	protected override void MissionCompleteCallback() {
		base.MissionCompleteCallback();
		if (!isGlitch) {
			SnapToGround();
			transform.rotation = Quaternion.Euler(0, -180, 0);
			view.animator.speed = 1;
			view.animator.SetBool("dancing", true);
			if (CSFacade.Global.editorController.Selected == view) {
				CSFacade.Global.editorController.DeselectScriptable();
				GameObject cameraParent = Camera.main.transform.parent.gameObject;
				// Turns off the camera's centering and spring so neither pulls it back while it
				// rotates toward the foo.
				cameraParent.GetComponent<CenterOnSelected>().enabled = false;
				SpringPosition springPosition = cameraParent.GetComponent<SpringPosition>();
				if (springPosition != null) {
					springPosition.enabled = false;
				}
				
				
				GameObject fallThrough = CSFacade.Global.uiRoot.transform.Find("FallThrough").gameObject;
				fallThrough.SetActive(false);
				// Aims one unit above the foo; the camera rotates there over 0.8 s.
				Vector3 targetPos = transform.position + new Vector3(0, 1, 0);
				Vector3 direction = targetPos - Camera.main.transform.position;
				Vector3 rotation = Quaternion.LookRotation(direction).eulerAngles;
				iTween.RotateTo(Camera.main.gameObject, iTween.Hash("time", 0.8f, "rotation", rotation, "easeType", "easeInOutQuad"));
			}
		}
	}
}
