/*
 * Recipe icon for the kitchen dialog. SetFood fills one ingredient slot per recipe ingredient plus
 * the food sprite, all starting at zero alpha. DoFadeAndPunchScale then reveals the ingredients,
 * the arrow and the food one after another with fades and punch-scale tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CSKitchenDialogFoodIcon : MonoBehaviour
{
  public UISprite arrowSprite;
  public UISprite foodSprite;
  public UISprite[] ingredientSprites;
  
  private IEnumerator FadeAndPunch()
  {
    // Goes through the slots from last to first. Because SetFood reverses the list, this reveals
    // the ingredients in recipe order. Each visible slot adds 0.35 seconds, so three ingredients
    // take about 1.05 seconds, and the arrow and food add 0.7 seconds more.
    int n = ingredientSprites.Length;
    for (int i = n-1; i >= 0; i--)
    {
      var ingredient = ingredientSprites[i];
      if (ingredient.gameObject.activeSelf)
      {
        DOTween.To(() => ingredient.alpha, x => ingredient.alpha=x, 1, 0.35f);
        ingredient.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 3, 0);
        yield return new WaitForSeconds(0.35f);
      }
    }
    
    DOTween.To(() => arrowSprite.alpha, x => arrowSprite.alpha=x, 1, 0.35f);
    arrowSprite.transform.DOPunchScale(new Vector3(0.65f, 0.65f, 0.65f), 0.35f, 3, 0);
    yield return new WaitForSeconds(0.35f);
    
    DOTween.To(() => foodSprite.alpha, x => foodSprite.alpha=x, 1, 0.35f);
    foodSprite.transform.DOPunchScale(new Vector3(0.65f, 0.65f, 0.65f), 0.35f, 3, 0);
    yield return new WaitForSeconds(0.35f);
  }
  
  public void DoFadeAndPunchScale()
  {
    StartCoroutine(FadeAndPunch());
  }
  
  public void SetFood(CSRecipeType food)
  {
    arrowSprite.alpha = 0f;
    
    string foodImageName = CSRecipeType.foodImagesByFoodName[food.foodName];
    foodSprite.spriteName = foodImageName;
    foodSprite.alpha = 0f;
    // Punch tweens bounce around this enlarged scale.
    foodSprite.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
    
    foreach (var ingredient in ingredientSprites)
    {
      ingredient.gameObject.SetActive(false);
    }
    
    List<CSKitchenIngredientType> ingredientList = new List<CSKitchenIngredientType>(food.ingredients);
    ingredientList.Reverse();
    int n = ingredientList.Count;
    // The recipe must not have more ingredients than there are slots. Slot i gets the i-th
    // ingredient counted from the end of the recipe.
    for (int i = 0; i < n; i++)
    {
      var ui = ingredientSprites[i];
      CSKitchenIngredientType ingredient = ingredientList[i];
      string ingredientImageName = CSRecipeType.ingredientImageByIngredientName[ingredient];
      ui.spriteName = ingredientImageName;
      ui.gameObject.SetActive(true);
      ui.alpha = 0f;
      ui.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
    }
  }
}
