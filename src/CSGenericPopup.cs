/*
 * A popup with a title, a description and an optional confirm callback. Accepting runs the
 * callback, if there is one, and then closes the popup through the base class.
 */
using UnityEngine;

public class CSGenericPopup : CSPopupBase
{
  private Callback mConfirmCallback;
  
	public override void Start()
	{
    base.Start();
	}
	
  public void Setup(string title, string description, Callback confirmCallback = null)
  {
    transform.Find("Panel/TitleLabel").GetComponent<UILabel>().text = title;
    transform.Find("Panel/DescriptionLabel").GetComponent<UILabel>().text = description;
    mConfirmCallback = confirmCallback;
  }
  
  public void AcceptButtonCallback()
  {
    if (mConfirmCallback != null)
    {
      mConfirmCallback();
    }
    CloseButtonCallback();
  }
}
