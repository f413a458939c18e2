/*
 * A selectable choice button. On press-down it reports its index and current sprite to the owning
 * parameter view.
 */
using UnityEngine;

public class CSParameterChoice : MonoBehaviour
{
	protected UISprite mIcon;

	public string iconName { set { mIcon.spriteName = value; } }

	public CSParameterView parameterView;

	/// <summary>
	/// The value stays -1 until the selector assigns the choice's position.
	/// </summary>
	public int choiceIndex = -1;

	protected virtual void Awake ()
	{
		mIcon = transform.Find("ParamIcon").GetComponent<UISprite>();
	}

	public void OnPress(bool isDown)
	{
		// The selector clears parameterView while closing, so presses during the close animation
		// do nothing.
		if (isDown && parameterView != null)
		{	
			parameterView.SelectionCallback(choiceIndex, mIcon.spriteName);
		}
	}
}
