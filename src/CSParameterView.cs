using UnityEngine;

/// <summary>
/// Base class for buttons that let you customize a parameter for a command,
/// such as selecting the picture to spawn, or the which way the car is
/// turning.
/// </summary>
public class CSParameterView : MonoBehaviour
{
	/// <summary>
	/// The read-only look uses a sprite named after the original plus this suffix, which must exist
	/// in the atlas.
	/// </summary>
	private const string mReadOnlySuffix = "-ReadOnly";

	private string mOrigSpriteName;

	protected UISprite mIcon;

	protected CSParameterSelector mSelector;
	
	/// doing this in order to avoid setting it in every prefab
	public GameObject ParameterSelectorPrefab;

	protected bool mReadOnly;
	
	// model gets set by its parent I.E. CSConditionalCategory.InitView
	// set by the parent model (CSConditionalCategory)
	protected IParameterizable mModel;
	
	/// <summary>
	/// Prefabs must have a UISprite and a "ParamIcon" child. Subclasses without that child override
	/// this method.
	/// </summary>
	protected virtual void Awake()
	{
		mOrigSpriteName = GetComponent<UISprite>().spriteName;
		mIcon = transform.Find("ParamIcon").GetComponent<UISprite>();
	}

	public bool readOnly
	{
		get { return mReadOnly; }
		// Read-only views disable their collider and swap to the suffixed sprite. Turning
		// read-only off restores the sprite captured in Awake.
		set 
		{
			mReadOnly = value;
			Collider c = GetComponent<Collider>();
			if (c)
			{
				c.enabled = (mReadOnly)?false:true;
			}
			GetComponent<UISprite>().spriteName = (mReadOnly)?mOrigSpriteName + mReadOnlySuffix:mOrigSpriteName;
		}
	}

	public IParameterizable model 
	{
		get { return mModel; }
		set { mModel = value; }
	}

	public UIScrollView scrollView
	{
		set 
		{ 
			UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>(); 
			dragScrollView.scrollView = value;
		}
	}
	
	public string iconName { set { mIcon.spriteName = value; } }
	
	/// <summary>
	/// OnDragStart is called by NGUI when the user begins dragging the
	/// parameter object.  Forward the drag to the parent executable view.
	/// </summary>
	void OnDragStart() 
	{
		if (mReadOnly)
		{
			return;
		}

		CSExecutableView view = GetComponentInParent<CSExecutableView>();
		if (view)
		{
			view.ForceDragging();
		}
	}
	
	/**
	 * On a click open a parameter selector. If one is open from another view, close that one first.
	 */
	public virtual void OnClick()
	{
		if (mReadOnly)
		{
			return;
		}

		CloseSelection();
		
		Messenger.Broadcast("ParameterSelectorOpen");
		
		GameObject newChild = NGUITools.AddChild(CSFacade.Global.codeEditor.gameObject, ParameterSelectorPrefab);
		newChild.transform.position = transform.position;

		mSelector = newChild.GetComponent(typeof(CSParameterSelector)) as CSParameterSelector;

		// Needs mModel set by the parent beforehand.
		mSelector.DisplayChoices(this, mModel.parameterType);
	}
	
	/// <summary>
	/// Only one selector per view. Close is animated, so the old selector may still be on screen
	/// briefly.
	/// </summary>
	public void CloseSelection()
	{
		if (mSelector)
		{
			mSelector.Close();
			mSelector = null;
		}
	}
	
	public virtual void SelectionCallback(int selectionChoice, string iconName)
	{
		// Any parameter change marks the scene dirty and checks the running code before the model
		// changes.
		CSFacade.Global.processor.scene.IsDirty = true;
		CSFacade.Global.codeEditor.CheckRunningCodeChanged();
		
		Messenger.Broadcast("ParameterSelected");
		
		CloseSelection();

		mModel.SetParameterByIndex(selectionChoice);
		
		this.iconName = iconName;
		
		gameObject.SetActive(true);
	}
}
