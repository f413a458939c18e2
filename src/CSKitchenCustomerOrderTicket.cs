/*
 * Shows one food order by setting its sprite name on foodSprite.
 */
using UnityEngine;

public class CSKitchenCustomerOrderTicket : MonoBehaviour {

	public UISprite foodSprite;

	public void SetSprite(string value) 
	{
		foodSprite.spriteName = value;
	}





}
