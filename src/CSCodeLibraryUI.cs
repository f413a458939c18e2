/*
 * Manages the command library panel that slides up in edit mode. For the edited target it shows
 * only the command, subroutine, loop and conditional tiles the scene allows for its scriptable
 * type, re-lays out both tile tables and resets the scroll. Opening and closing stop any running
 * slide and start the new one at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class CSCodeLibraryUI : MonoBehaviour
{
	private UIScrollView mScrollView;
	private UITable mGenericCommandGrid;
	private UITable mSpecificCommandGrid;
	private CSScriptableController mTarget;

	private GameObject mLoopBlockTile;
	private GameObject mConditionalBlockTile;

	private float mOpenY = 130.0f;
	private float mCloseY = -140.0f;

	void Awake()
	{
		transform.localPosition = new Vector3(0, mCloseY,0f);
		mScrollView = GetComponentInChildren<UIScrollView>();
		mGenericCommandGrid = mScrollView.GetComponentInChildren<UITable>();
		// Child objects are found by these exact names, so the prefab hierarchy must keep them.
		mSpecificCommandGrid = transform.Find("FooSpecificGrid").GetComponent<UITable>();
		mLoopBlockTile = transform.Find("LoopBlockTile").gameObject;
		mConditionalBlockTile = transform.Find("ConditionalBlockTile").gameObject;
	}

	public bool scrollEnabled
	{
		get
		{
			// True when the generic table lists more than 6 tiles.
			return (mGenericCommandGrid.GetChildList().Count > 6);
		}
	}

	public void RefreshInventory()
	{
		// Re-applies the filter for the last edit target; does nothing if none is set.
		if (mTarget == null)
			return;
		RefreshInventory(mTarget.scriptableType);
	}

	public void RefreshInventory(CSScriptableType scriptableType)
	{
		// Inactive tiles are included so tiles hidden by an earlier call can be shown again; a
		// tile with no model gets a default one first so its command type can be read.
		CSCommandView[] commandViews = GetComponentsInChildren<CSCommandView>(true);
		foreach (CSCommandView commandView in commandViews)
		{
			if (commandView.model == null)
			{
				commandView.model = commandView.CreateDefaultModel();
			}
			CSCommandType commandType = ((CSCommandModel)commandView.model).commandType;
			bool allowed = CSFacade.Global.processor.scene.IsCommandAllowed(scriptableType, commandType);
			commandView.gameObject.SetActive(allowed);
		}

		CSSubroutineView[] subroutineViews = GetComponentsInChildren<CSSubroutineView>(true);
		foreach (CSSubroutineView subroutineView in subroutineViews)
		{
			if (subroutineView.model == null)
			{
				subroutineView.model = subroutineView.CreateDefaultModel();
			}
			CSCommandType commandType = ((CSSubroutineModel)subroutineView.model).commandType;
			bool allowed = CSFacade.Global.processor.scene.IsCommandAllowed(scriptableType, commandType);
			subroutineView.gameObject.SetActive(allowed);
		}

		mLoopBlockTile.SetActive(CSFacade.Global.processor.scene.IsLoopAllowed());
		mConditionalBlockTile.SetActive(CSFacade.Global.processor.scene.IsConditionalAllowed());
		mGenericCommandGrid.Reposition();
		mSpecificCommandGrid.Reposition();
		mScrollView.ResetPosition();
	}

	public void SetTarget(CSScriptableView target, bool edit)
	{
		// Only edit mode records the target and opens the library; view mode just closes it,
		// leaving mTarget as it was. A target without a controller logs a warning and changes
		// nothing.
		if (edit)
		{
			CSScriptableController controller = target.GetComponent<CSScriptableController>();
			if (controller == null)
			{
				Debug.LogWarning("target has no controller");
				return;
			}
			mTarget = controller;
            RefreshInventory(controller.scriptableType);
			StartCoroutine(Open());
		}
		else
		{
			StartCoroutine(Close());
		}
	}

	public void ClearTarget()
	{
		mTarget = null;
		StartCoroutine(Close());
	}

	IEnumerator Open()
	{
		iTween.Stop(gameObject);
		yield return new WaitForEndOfFrame();
		iTween.MoveTo(gameObject, iTween.Hash("y", mOpenY, "time", 0.3f, "easeType", "easeInOutQuad", "isLocal", true));
	}

	IEnumerator Close()
	{
		iTween.Stop(gameObject);
		yield return new WaitForEndOfFrame();
		iTween.MoveTo(gameObject, iTween.Hash("y", mCloseY, "time", 0.3f, "easeType", "easeInOutQuad", "isLocal", true));
	}

	void Update()
	{

	}
}
