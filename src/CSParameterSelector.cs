using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pop-up grid of choice buttons for one parameter view. It scales in on open, and on close it
/// scales out and destroys itself.
/// </summary>
public class CSParameterSelector : MonoBehaviour
{
	public GameObject ParameterViewPrefab;
	
	/** Parameter button is scaled down while animating towards target location. */
	private static Vector3 mSmallScale = new Vector3(0.1f, 0.1f, 0.1f);

	/** Parameter button larger than normal while display options so they are more clearly tappable. */
	private static Vector3 mNormalScale = new Vector3(1.15f, 1.15f, 1.15f);

	private UIGrid mGrid;

	private bool mClosing;

	private CSParameterView mParameterView;

	private List<CSParameterChoice> mChoiceButtons = new List<CSParameterChoice>();

	private void Awake()
	{
		mGrid = GetComponentInChildren<UIGrid>();
	}
	
	/// <summary>
    /// Populate the selection list from the ParameterChoices dictionaries
    /// corresponding to the parameterType via a prefab.  Also center the
	/// display over the selected parameter.
	/// </summary>
	public void DisplayChoices(CSParameterView parameterView, CSParameterType parameterType)
	{
		// animate opening
		Open();
		
		mParameterView = parameterView;

		// make sure the parameter selector gets checked for a 'touch-off' on the first click after display
		UICamera.selectedObject = gameObject;
		// first fill up main list with all possible icon names
		List<string> allChoices;
		// Disallowed choices are kept as empty entries so that list positions keep matching the
		// choice indexes the model expects.
		if (parameterType == CSParameterType.ConditionalCategory)
		{
			allChoices = new List<string>();
			List<KeyValuePair<CSConditionalCategoryType, string>> conditionalCategoryChoices = CSParameterChoices.ConditionalCategoryChoices;
			foreach (KeyValuePair<CSConditionalCategoryType, string> pair in conditionalCategoryChoices)
			{
				//don't list a category if there are no items in it that we are allowed to use
				if (CSFacade.Global.processor.scene.IsConditionalCategoryAllowed(pair.Key))
				{
					allChoices.Add(pair.Value);
				}
				else
				{
					allChoices.Add(string.Empty);
				}
			}
		}
		else
		{
			allChoices = new List<string>();
			List<string> choiceIconNames = CSParameterChoices.GetChoiceIconNames(parameterType);
			foreach (string iconName in choiceIconNames)
			{
				if (CSFacade.Global.processor.scene.IsParameterAllowed(iconName, parameterType))
				{
					allChoices.Add(iconName);
				}
				else
				{
					allChoices.Add(string.Empty);
				}
			}
		}

		// find total choices that will actually be displayed
		int totalChoices = 0;
		foreach (string choice in allChoices)
		{
			if (!string.IsNullOrEmpty(choice))
			{
				totalChoices++;
			}
		}

		// set max # per line
		if (totalChoices <= 4)
		{
			mGrid.maxPerLine = totalChoices;
		}
		else if (totalChoices <= 10)
		{
			mGrid.maxPerLine = Mathf.CeilToInt(totalChoices * 0.5f);
		}
		else
		{
			mGrid.maxPerLine = 5;
		}

		// create button for each possible choice
		int i = 0;
		foreach (string choice in allChoices)
		{
			if (!string.IsNullOrEmpty(choice))
			{
				GameObject newChild = NGUITools.AddChild(mGrid.gameObject, ParameterViewPrefab);
				CSParameterChoice choiceButton = newChild.GetComponent<CSParameterChoice>();
				mChoiceButtons.Add(choiceButton);
				choiceButton.iconName = choice;
				choiceButton.choiceIndex = i;

				choiceButton.parameterView = mParameterView;
			}
			// The counter advances for skipped entries too, so choiceIndex is the index in the
			// full list, not the button's position.
			i++;
		}

		// make sure the parameters lay out centered over the selected view
		float gridWidth = mGrid.maxPerLine * mGrid.cellWidth;

		Vector3 newPosition = mGrid.transform.localPosition;
		// Shifts the grid left by half its width, less half a cell since cells are centered. With
		// 4 per row and 100-wide cells: -200 + 50 = -150.
		newPosition.x = - (gridWidth * 0.5f) + (mGrid.cellWidth * 0.5f);
		newPosition.y = 0f;
		mGrid.transform.localPosition = newPosition;
	}

	/// <summary>
	/// Animate window opening, right out of the parameter view.
	/// </summary>
	private void Open()
	{
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ParameterClip);

		transform.localScale = mSmallScale;
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.2f, "scale", mNormalScale, "easetype", "easeOutBack"));
	}

	public void Close()
	{
		// Guards against a second close restarting the shrink tween and completion.
		if (mClosing) 
		{
			return;
		}

		mClosing = true;

		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ParameterClip);

		//turn off colliders so choice buttons can't be clicked while closing
		foreach (CSParameterChoice parameterButton in mChoiceButtons)
		{
			parameterButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			parameterButton.parameterView = null;
		}

		transform.localScale = mNormalScale;
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.2f, "scale", mSmallScale, "onComplete", "CloseComplete", "easetype", "easeInBack"));
	}

	private void CloseComplete()
	{
		NGUITools.Destroy(gameObject);
	}

	/// <summary>
	/// Losing selection, as from a tap elsewhere, closes the selector unless it is already closing.
	/// </summary>
	void OnSelect(bool isSelected)
	{
		if (!isSelected && !mClosing) 
		{
			mParameterView.CloseSelection();
		}
	}
}
