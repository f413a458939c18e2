/*
 * Base view for a kitchen appliance. It collects the ingredients added to it, and DoCook plays the
 * sound for its appliance type at its position, then fires the "Run" trigger if a child Animator
 * exists. Subclasses can override how ingredients are added, cleared and hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSKitchenApplianceView : MonoBehaviour
{
  [HideInInspector]
  public List<CSKitchenIngredientType> ingredients;
  protected Animator mAnimator;
  public Transform foodPlacement;
  
  [HideInInspector]
  public GameObject foodOrder;
  public CSKitchenApplianceType applianceType;
  
  public Animator animator { get { return mAnimator; } }
  
  public void Awake()
  {
    // The ingredient list is created in Awake, so AddIngredient needs Awake to have run first.
    ingredients = new List<CSKitchenIngredientType>();
    mAnimator = GetComponentInChildren<Animator>();
  }
  
  public virtual void HideIngredients()
  {
  }
  
  public void DoCook()
  {
    PlayCookSound();
    if (animator != null)
    {
      animator.SetTrigger("Run");
    }
  }
  
  private void PlayCookSound()
  {
    string clipPath = null;
    // Appliance types without a case here play no sound, because clipPath stays null.
    switch (applianceType)
    {
      case CSKitchenApplianceType.Blender:
        clipPath = CSFacade.Global.fxSpawner.BlenderWhir;
        break;
      case CSKitchenApplianceType.CookingPan:
        clipPath = CSFacade.Global.fxSpawner.FryingPanSizzle;
        break;
      case CSKitchenApplianceType.CookingPot:
        clipPath = CSFacade.Global.fxSpawner.PotBubble;
        break;
    }
    if (!string.IsNullOrEmpty(clipPath))
    {
      AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(clipPath), transform.position);
    }
  }
  
  public virtual void AddIngredient(CSKitchenIngredientType ingredient)
  {
    ingredients.Add(ingredient);
  }
  
  public virtual void ClearIngredients()
  {
    ingredients.Clear();
  }
}
