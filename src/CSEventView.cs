/*
 * Drives one event tile in the code editor: assigning a model sets the tile's icon, its color and
 * whether its parameter view shows. The tile can also bounce when highlighted, show a timed tap
 * tutorial on click, and build a fresh model of its subclass's type by reflection. Awake must run
 * before the model setter, because the setter uses the parameter view that Awake finds among the
 * children. Each subclass only supplies modelType.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public abstract class CSEventView : MonoBehaviour 
{
	/// <summary>
	/// Concrete model class for this tile; CreateDefaultModel needs it to have a public
	/// parameterless constructor, or GetConstructor returns null.
	/// </summary>
	public abstract Type modelType { get; }
	
	private static string NormalSpriteName = "EventTile";
	private static string HighlightSpriteName = "EventTileHighlight";
	
	protected string mIconSpriteName = "button_event_play";
	
	public static Dictionary<CSEventType, string> EventIcons = 
		new Dictionary<CSEventType, string>() 
	{
		{ CSEventType.SceneStart, "button_event_play" },
		{ CSEventType.Tap, "button_event_tap_foo" },
		{ CSEventType.SeeObject, "button_event_see" },
		{ CSEventType.BumpObject, "button_event_bump" },
		{ CSEventType.ShoutEvent, "button_event_hearShout" },
		{ CSEventType.CollectStar, "" },
		{ CSEventType.CollectCoin, "" },		
		{ CSEventType.KitchenClearQueue, "" },
	};
	
	private const float mHighlightScale = 1.2f;
	
	public CSParameterView ParameterView { get { return mParameterView; } }
	
	protected CSParameterView mParameterView = null;
	
	private CSDragTutorial mShowingTapTutorial = null;
	
	protected CSEventModel mModel;
	public CSEventModel model 
	{
		get { return mModel; }
		set {
			mModel = value;
			// Both this lookup and the color lookup below need an entry for the event type,
			// otherwise the dictionary indexer throws KeyNotFoundException.
			mIconSpriteName = EventIcons[mModel.eventType];
			
			Color eventColor = CSCodeEditorUI.EventColors[mModel.eventType];
			
			UIButton button = gameObject.GetComponent<UIButton>();
			// Default, hover and pressed all get the same color, so the tile keeps its event color
			// through hover and press.
			button.defaultColor = eventColor;
			button.hover = eventColor;
			button.pressed = eventColor;
			
			UpdateIcon();
			
			if(mModel.parameterType == CSParameterType.None)
			{
				mParameterView.gameObject.SetActive(false);
			}
			else if(!CSFacade.Global.processor.scene.AnyParametersAllowed(mModel.parameterType))
			{
				// If there are no entities/tiles in the game which can use
				// this parameter type, hide the parameter entirely
				mParameterView.gameObject.SetActive(false);
			}
			else
			{
				mParameterView.iconName = mModel.parameterIconName;
			}
		}
	}
	
	protected CSCodeEditorUI mEditor;
	public CSCodeEditorUI editor {
		get { return mEditor; }
		set { mEditor = value; }
	}

	/// <summary>
	/// Puts the same name on the Icon child's sprite and on its animation's frame prefix, so either
	/// kind of icon shows the event's image; a child named Icon must exist for Find to return it.
	/// </summary>
	void UpdateIcon()
	{
		// Change sprite in button view
		UISprite sprite = transform.Find("Icon").GetComponent<UISprite>();
		if(sprite)
		{
			sprite.spriteName = mIconSpriteName;	
		}

		// Change sprite in animation
		UISpriteAnimation animation = transform.Find("Icon").GetComponent<UISpriteAnimation>();
		if(animation)
		{
			animation.namePrefix = mIconSpriteName;	
		}
	}
	
	#region Unity Methods

	protected virtual void Awake()
	{
		mParameterView = GetComponentInChildren<CSParameterView>();
	}
	
	public UIScrollView scrollView {
		set {
			// Forwards the scroll view to this tile's UIDragScrollView, so drags that start on the
			// tile move that list.
			UIDragScrollView dsv = GetComponent<UIDragScrollView>();
			dsv.scrollView = value;
		}
	}

	#endregion
	
	#region Tutorial

	// Drag tutorial
	void OnClick()
	{
		StartCoroutine(ShowTapTutorialWithTimeout(2f));
	}

	private IEnumerator ShowTapTutorialWithTimeout(float timeout)
	{
		// Only one tap tutorial is kept alive; a click while it shows starts a coroutine that
		// exits at once.
		if(mShowingTapTutorial != null)
		{
			yield break;
		}
		
		CSScriptableView selected = CSFacade.Global.editorController.Selected;
		if(selected != null && mModel.eventType == CSEventType.Tap)
		{
			mShowingTapTutorial = CSDragTutorial.TapWorld(selected.gameObject,
															Vector3.zero, 
															"HandleTapEvent");
			// After the timeout the tutorial is removed, unless OnDestroy has already destroyed
			// and cleared it.
			yield return new WaitForSeconds(timeout);
			
			if(mShowingTapTutorial != null)
			{
				mShowingTapTutorial.Destroy();
				mShowingTapTutorial = null;
			}
		}
	}

	#endregion
	
	#region Maintenance

	public void Highlight(bool value) 
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		sprite.spriteName = value ? HighlightSpriteName : NormalSpriteName;
		// Highlighting starts at scale 1 and grows to 1.2; unhighlighting starts at 1.2 and
		// shrinks to 1, so both directions bounce over 0.2 seconds.
		Vector3 targetScale = value ? Vector3.one*mHighlightScale : Vector3.one;
		Vector3 scale = value ? Vector3.one : Vector3.one*mHighlightScale;
		
		// Stop current tween, if any
		iTween.Stop(gameObject);
		// Set our scale to where the bounce will start
		transform.localScale = scale;
		Hashtable tweenParams = iTween.Hash(
			"time", 0.2f,
			"scale",  targetScale,
			"easetype", "easeInOutQuad"
		);
		iTween.ScaleTo(gameObject, tweenParams);
	}

	void OnDestroy()
	{
		// Stop any animation
		iTween.Stop(gameObject);
		
		if(mShowingTapTutorial != null)
		{
			mShowingTapTutorial.Destroy();
			mShowingTapTutorial = null;
		}
	}

	public CSEventModel CreateDefaultModel()
	{
		// Type.EmptyTypes selects the public parameterless constructor; the as-cast yields null if
		// the created object is not a CSEventModel.
		ConstructorInfo ctor = modelType.GetConstructor(Type.EmptyTypes);
		object instance = ctor.Invoke(new object[] {});
		return instance as CSEventModel;
	}
	
	#endregion
}
