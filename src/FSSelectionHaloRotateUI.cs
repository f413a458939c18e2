/*
 * Rotate handle of the selection halo: while it is pressed, each frame turns the selected object
 * about its collider center. The amount is the change in pointer angle around the parent's screen
 * position. On release it refocuses the selection and marks the scene dirty.
 */
using UnityEngine;

public class FSSelectionHaloRotateUI : MonoBehaviour
{
	public FSSelectionHaloUI selectionHaloUI;
	public Transform parentTransform;

	private float mStartAngle;
	private Vector3 mParentPos;
	private bool mIsMouseDown;

	void OnPress (bool isPressed)
	{
		if(isPressed)
		{
			mStartAngle = GetAngle ();
			selectionHaloUI.OnRotate();
		}
		else
		{
			CSFacade.Global.editorController.RefocusOnSelected ();
			CSFacade.Global.processor.scene.IsDirty = true;
		}

		mIsMouseDown = isPressed;
	}

	private float GetAngle()
	{
		Vector3 parentPos = CSFacade.Global.uiCamera.WorldToScreenPoint (parentTransform.position);
		mParentPos = new Vector3 (parentPos.x, parentPos.y, 0);
		Vector3 mousePos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
		// The angle is offset by 40 degrees, wrapped into 0 to 360 and snapped to 5-degree steps:
		// a pointer straight below gives -90 + 40 = -50, which wraps to 310.
		float angle = Mathf.Atan2 ((mousePos.y - mParentPos.y), (mousePos.x - mParentPos.x)) * 180 / Mathf.PI + 40f;
		
		if(angle < 0f)
		{
			angle += 360f;
		}

		float factorRotate = 5f;
		angle = Mathf.Round (angle  / factorRotate) * factorRotate;

		return angle;
	}

	void Update()
	{
		if (mIsMouseDown)
		{
			float angle = GetAngle();

			float diff = angle - mStartAngle;

			Quaternion selectedRot = CSFacade.Global.editorController.Selected.transform.rotation;
			CSScriptableView selected = CSFacade.Global.editorController.Selected;
			selected.transform.RotateAround(selected.GetComponent<Collider>().bounds.center, Vector3.forward, diff);
			selectionHaloUI.transform.rotation = Quaternion.Euler(selectedRot.eulerAngles.x, selectedRot.eulerAngles.y, angle);
			// Storing the new angle makes the next frame's rotation incremental.
			mStartAngle = angle;
		}
	}
}
