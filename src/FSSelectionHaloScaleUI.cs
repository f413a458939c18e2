/*
 * While pressed, grows the selected object's local scale by 0.1 on each axis every frame; on
 * release it marks the scene dirty.
 */
using UnityEngine;

public class FSSelectionHaloScaleUI : MonoBehaviour {
	
	private bool mIsMouseDown;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		if (mIsMouseDown)
		{
			CSFacade.Global.editorController.Selected.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
		}
	}

	void OnPress (bool isPressed)
	{
		mIsMouseDown = isPressed;

		if (!isPressed)
		{
			CSFacade.Global.processor.scene.IsDirty = true;
		}
	}
}
