using UnityEngine;

/// <summary>
/// Parameter view that picks a conditional's category; the paired parameterView then shows the
/// parameter within it.
/// </summary>
public class CSConditionalCategoryView : CSParameterView
{
	//must remain public so we can set it in the inspector
	public CSParameterView parameterView;

	protected override void Awake()
	{
		// The new designs have no "ParamIcon" child object, so the icon is our main sprite.
		mIcon = GetComponent<UISprite>();
	}
	
	protected void Start()
	{
	}
	
	/// <summary>
	/// Unlike the base class, this ignores readOnly and always opens the category list.
	/// </summary>
	public override void OnClick()
	{	
		CloseSelection();
		
		Messenger.Broadcast("CategorySelectorOpen");

		GameObject newChild = NGUITools.AddChild(CSFacade.Global.codeEditor.gameObject, ParameterSelectorPrefab);
		newChild.transform.position = transform.position;

		mSelector = newChild.GetComponent(typeof(CSParameterSelector)) as CSParameterSelector;

		mSelector.DisplayChoices(this, CSParameterType.ConditionalCategory);
	}
	
	/// <summary>
	/// The parameter index is reset to 0 before its icon is looked up, so the lookup stays within
	/// the new category's icon list.
	/// </summary>
	public override void SelectionCallback(int selectionChoice, string iconName)
	{
		Messenger.Broadcast("CategorySelected");
		CloseSelection();

		CSConditionalModel model = mModel as CSConditionalModel;
		model.SetCategoryByIndex(selectionChoice);

		//always reset the parameter index as they are two separate enums and we cant be sure they will line up
		const int mostBasicIndex = 0;

		parameterView.model.SetParameterByIndex(mostBasicIndex);

		string iconAssetName = CSParameterChoices.GetChoiceIconNames(model.parameterType)[parameterView.model.parameterIndex];
		parameterView.iconName = iconAssetName;

		this.iconName = iconName;

		gameObject.SetActive(true);
	}
}
