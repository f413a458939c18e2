/*
 * View for a conditional block whose code grid holds child commands. Assigning a model sets the
 * category and parameter icons and subscribes to show/hide state messages keyed by the model id,
 * which OnDestroy removes. A true or false result tints the block and shows the matching icon with
 * a punch, and a false result also tints the child commands and parameters red. While running,
 * Update moves the parent event link's timer head across the block according to the controller's
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DG.Tweening;

public class CSConditionalView : CSSequenceView {
    protected CSParameterView mParameterView;
    protected CSConditionalCategoryView mCategoryView;
    private UISprite mViewSprite;
    private Transform mTrueIcon;
    private Transform mFalseIcon;

    public override Type modelType { get { return typeof(CSConditionalModel); } }

    public override CSExecutableModel model { 
        set { 
            base.model = value;
            if (mCategoryView != null) {
                mCategoryView.iconName = ((CSConditionalModel)mModel).categoryIconName;
            }

            if (mParameterView != null) {
                mParameterView.iconName = mModel.parameterIconName;
            }

            // Including the model id in the message names makes each conditional react only to its
            // own result.
            Messenger.AddListener<bool>("ShowConditionalState-" + mModel.id, ShowConditionalState);
            Messenger.AddListener("HideConditionalState-" + mModel.id, HideConditionalState);
        } 
    }

    protected override void OnDestroy () {
        // Guarded because the listeners exist only once a model has been assigned.
        if (mModel != null) {
            Messenger.RemoveListener<bool>("ShowConditionalState-" + mModel.id, ShowConditionalState);
            Messenger.RemoveListener("HideConditionalState-" + mModel.id, HideConditionalState);
        }
        base.OnDestroy ();
    }

    /// <summary>
    /// Builds the model through its parameterless constructor, then selects the first category the
    /// scene allows.
    /// </summary>
    public override CSExecutableModel CreateDefaultModel(){
        ConstructorInfo constructor = modelType.GetConstructor (Type.EmptyTypes);
        object obj = constructor.Invoke (new object[] {} );
        CSConditionalModel conditionalModel = obj as CSConditionalModel;

        SetDefaultAvailableCategory (conditionalModel);
        return conditionalModel;
    }

    /// <summary>
    /// Walks the category choices in order and counts the skipped entries, so index ends as the
    /// position of the first allowed one. For example, if only the third choice is allowed, index
    /// becomes 2 and parameter 0 of that category is selected. If no choice yields a category name,
    /// it logs an error and leaves the model unchanged.
    /// </summary>
    private void SetDefaultAvailableCategory(CSConditionalModel conditionalModel){
        int index = 0;
        string category = null;
        foreach (KeyValuePair<CSConditionalCategoryType, string> c in CSParameterChoices.ConditionalCategoryChoices) {
            if (CSFacade.Global.processor.scene.IsConditionalCategoryAllowed (c.Key)) {
                category = c.Value;
                break;
            } else {
                index++;
            }
        }

        if (string.IsNullOrEmpty (category)) {
            Debug.LogError ("Since you have conditionals enabled, you must enable at least one category in the scene");
            return;
        }

        conditionalModel.SetCategoryByIndex (index);
        conditionalModel.SetParameterByIndex (0);
    }

    protected override void Awake () {
		base.Awake ();
        mParameterView = GetComponentInChildren<CSParameterView> ();
        mCategoryView = GetComponentInChildren<CSConditionalCategoryView> ();
        mViewSprite = GetComponent<UISprite> ();
        // Both result icons start hidden until a result is shown.
        mTrueIcon = transform.Find ("TrueIcon");
        mFalseIcon = transform.Find ("FalseIcon");

        if (mTrueIcon) {
            mTrueIcon.gameObject.SetActive (false);
        }
        if (mFalseIcon) {
            mFalseIcon.gameObject.SetActive (false);
        }
	}

    public override void Resize() {
        // Applies this block's margins (66, 18) before the base resize.
        ResizeWithMargins (66, 18);

        base.Resize ();
    }

	protected override void Update () {
		if (mIsRunning) {
			// The timer head moves only when this view sits under an event link.
			CSEventLinkView linkView = GetComponentInParent<CSEventLinkView> ();
			if (linkView) {
				// Figure out where the view currently is inside the event link
				float xInEventLink = linkView.transform.InverseTransformPoint (transform.position).x;
				float viewWidth = mViewSprite.width;
				float percentDone = controller.GetPercentDone ();
                float xProgress = xInEventLink - (viewWidth * 0.5f) + (viewWidth * percentDone);
                linkView.MoveTimerHeadTo (xProgress);
			}
		}


		base.Update ();
	}

	private static Vector3 mPunchScale = new Vector3 (1.1f,1.1f,1.1f);
	private static Color mFalseColor = new Color(0.8f, 0.2f, 0.2f, 1f);
	private static Color mTrueColor = new Color(0.2f, 1f, 0.2f, 1f);

	public void ShowConditionalState(bool condition){
		UISprite sprite = gameObject.GetComponent<UISprite>();
        sprite.color = condition? mTrueColor : mFalseColor;

		mTrueIcon.gameObject.SetActive (condition);
		mFalseIcon.gameObject.SetActive (!condition);

		// Both icons are punched, including the hidden one: 0.6 s duration, vibrato 2, elasticity
		// 0.1.
		mTrueIcon.DOPunchScale (mPunchScale, .6f, 2, 0.1f);
		mFalseIcon.DOPunchScale (mPunchScale, .6f, 2, 0.1f);

		// If the conditional is false then we can't execute all the child commands
		if (!condition) {
			ColorChildCommands (mFalseColor);
		}
	}

    /// <summary>
    /// Undoes ShowConditionalState by restoring white on the block and on every child command and
    /// parameter view, and by hiding both icons.
    /// </summary>
    public void HideConditionalState(){
        UISprite sprite = gameObject.GetComponent<UISprite>();
        sprite.color = Color.white;
        mTrueIcon.gameObject.SetActive (false);
        mFalseIcon.gameObject.SetActive (false);
        ColorChildCommands (Color.white);

    }

	/// <summary>
	/// GetComponentsInChildren searches all descendants, so views nested inside deeper blocks in
	/// the grid are tinted too.
	/// </summary>
	private void ColorChildCommands(Color color){
		CSCommandView[] commandViews = mCodeGrid.GetComponentsInChildren<CSCommandView> ();
		foreach (CSCommandView view in commandViews) {
			view.GetComponent<UISprite>().color = color;
		}

		CSParameterView[] paramViews = mCodeGrid.GetComponentsInChildren<CSParameterView> ();
		foreach (CSParameterView view in paramViews) {
			view.GetComponent<UISprite>().color = color;
		}
	}
}
