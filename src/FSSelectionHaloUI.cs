/*
 * Controls the selection halo over the selected object: SetTarget fades it in and syncs the scale
 * slider, and Update keeps it over the object's collider center across the main and UI cameras.
 * Its erase, scale and rotate handlers edit the selection. Scaling and rotating hide the editor UI
 * while in progress and restore it when the drag or rotation finishes, which also marks the scene
 * dirty.
 */
using UnityEngine;

using DG.Tweening;

[RequireComponent (typeof(UIPanel))]
public class FSSelectionHaloUI : MonoBehaviour 
{
	private static float mSelectedMinScale = .5f;
	private static float mSelectedMaxScale = 3f;

	private bool mDidSetScaleValue = false;
	private bool mDidHideUI = false;

	private UIPanel panel;

	public StudioEditorController studioEditorController;
	public UISprite eraseButton;
	public UISprite paintButton;
	public UISprite rotateButton;
	public UISlider scaleScroller;

	private CSScriptableView targetView = null;
	private Tween scaleTween;
		
	void Awake()
	{
		mDidSetScaleValue = false;
		scaleScroller.onDragFinished += OnDragFinished;
		
		panel = GetComponentInChildren<UIPanel>();
		// The halo starts fully transparent until SetTarget fades it in over half a second.
		panel.alpha = 0;
		
		paintButton.gameObject.SetActive(false);
	}
	
	public void SetTarget(CSScriptableView view)
	{
		if (view != null)
		{
			targetView = view;

			// set rotation to 0
			transform.rotation = Quaternion.identity;
			
			mDidSetScaleValue = false;
			mDidHideUI = false;
			
			Vector3 scale = targetView.transform.localScale;
			// The slider value is the scale divided by 3, so a scale of 1.5 sets 0.5.
			scaleScroller.value = scale.x / mSelectedMaxScale;
			
			// The player's own view cannot be erased from the halo.
			eraseButton.gameObject.GetComponent<UIButton>().isEnabled = !view.controller.isPlayer;
	
			DOTween.To(SetPanelAlpha, 0, 1f, .5f);
		}
	}

	private void SetPanelAlpha(float value)
	{
		panel.alpha = value;
	}
	

	void Update () {

		if (targetView != null)
		{
			// Move the selection halo to be over the target object
			Vector3 wp = Camera.main.WorldToViewportPoint(targetView.GetComponent<Collider>().bounds.center);
			Vector3 pos = CSFacade.Global.uiCamera.ViewportToWorldPoint(wp);
			
			transform.position = new Vector3(pos.x, pos.y, transform.position.z);
		}
	}

	private void ShowPanels()
	{
		CSFacade.Global.editorController.RefocusOnSelected();
		mDidHideUI = false;
	}

	private void HidePanels()
	{
		studioEditorController.HideUI();
	}

	public void OnErase()
	{
		// Only platform props are erased; any other selection leaves the halo as it is.
		if (CSFacade.Global.editorController.Selected is FSPlatformPropView)
		{
			FSPlatformPropView platformPropView = (CSFacade.Global.editorController.Selected as FSPlatformPropView);
			platformPropView.Erase();
			
			CSFacade.Global.editorController.DeselectScriptable();
			
			gameObject.SetActive(false);
		}
	}

	void OnDragFinished ()
	{
		CSFacade.Global.processor.scene.IsDirty = true;
		ShowPanels();
	}

	/**
	 * Uses a slider to get the target scale
	 */
	public void OnScale()
	{
		if (CSFacade.Global.editorController.Selected != null)
		{
			if (mDidSetScaleValue)
			{
				// The first OnScale after SetTarget only sets the flag; later calls hide the UI
				// once, until ShowPanels clears mDidHideUI.
				if (!mDidHideUI)
				{
					mDidHideUI = true;
					HidePanels();
				}
			}
			else
			{
				mDidSetScaleValue = true;
			}

			float scaleAmt = scaleScroller.value * mSelectedMaxScale;
			// The result is clamped to at least 0.5: slider 0.1 gives 0.3, which is raised to 0.5,
			// and slider 1 gives 3.
			if(scaleAmt < mSelectedMinScale)
				scaleAmt = mSelectedMinScale;

			CSFacade.Global.editorController.Selected.transform.localScale = new Vector3(scaleAmt, scaleAmt, scaleAmt);
		}
	}

	public void OnRotateFinished()
	{
		CSFacade.Global.processor.scene.IsDirty = true;
		ShowPanels();
	}

	public void OnRotate()
	{
		HidePanels();
	}
	
	void OnDestroy()
	{
		scaleScroller.onDragFinished -= OnDragFinished;
	}
}
