/*
 * Switches a customer slot between two exclusive looks: the silhouette with its food sprite, or
 * the single hidden placeholder image.
 */
using UnityEngine;

public class CSKitchenCustomerSilhouette : MonoBehaviour
{
    public UISprite foodSprite;
    public UITexture silhouette;
    public UITexture hidden;
    public void SetHidden(bool isHidden)
    {
        if (isHidden)
        {
            silhouette.gameObject.SetActive(false);
            foodSprite.gameObject.SetActive(false);
            hidden.gameObject.SetActive(true);
        }
        else
        {
            silhouette.gameObject.SetActive(true);
            foodSprite.gameObject.SetActive(true);
            hidden.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Only the sprite name changes; the visible state is left as it is.
    /// </summary>
    public void SetFoodSprite(string value)
    {
        foodSprite.spriteName = value;
    }
}
