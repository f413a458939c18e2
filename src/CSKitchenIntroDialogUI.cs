/*
 * Fills the kitchen intro dialog. Distinct food orders become icons placed in fixed vertical
 * layouts, which fade in one after another before the play button starts pulsing. A separate pass
 * shows one customer silhouette per order, up to the number of customer slots. When there are more
 * orders than slots, the fourth slot becomes the hidden placeholder.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using System;
public class CSKitchenIntroDialogUI : MonoBehaviour
{
	public UISprite playButton;
	
	public CSKitchenCustomerSilhouette[] customers;

	public CSKitchenDialogFoodIcon[] foodOrders;

	/// <summary>
	/// Maps how many distinct foods are shown (0 to 3) to the local positions of their icons, so
	/// each count is centered vertically in the dialog.
	/// </summary>
	private Dictionary<int, Vector3[]> iconPositions;

	/// <summary>
	/// Each layout shares x = 148 and spreads the icons down the dialog. For example, two foods sit
	/// at y 158 and 59.
	/// </summary>
	private void Awake()
	{
		iconPositions = new Dictionary<int, Vector3[]>();
		iconPositions.Add(0, new Vector3[0]);
		iconPositions.Add(1, new Vector3[] { new Vector3(148,125,0f) });
		iconPositions.Add(2, new Vector3[] { new Vector3(148,158,0f), new Vector3(148,59,0f) });
		iconPositions.Add(3, new Vector3[] { new Vector3(148,191,0f), new Vector3(148,110,0f), new Vector3(148,26,0f) });
	}

	public void SetFoodOrders(List<CSRecipeType> orders)
	{
		List<CSKitchenDialogFoodIcon> foodsToFadein = new List<CSKitchenDialogFoodIcon>();
		// Every slot is switched off first, so icons left over from an earlier call do not stay
		// visible.
		for (int i = 0; i < foodOrders.Length; i++)
		{
			foodOrders[i].gameObject.SetActive(false);
		}
		
		// The HashSet drops repeated recipes, so three orders of the same food show one icon.
		// HashSet enumeration order is not specified, so the icon order may differ from the list
		// order.
		HashSet<CSRecipeType> filteredFoods = new HashSet<CSRecipeType>(orders);
		
		int displayedFoodOrders = 0;
		// This count is capped at the number of icon slots, but iconPositions only has keys 0 to
		// 3, so more than three slots finds no entry here.
		int numFoodsToDisplay = Math.Min(filteredFoods.Count, foodOrders.Length);
		// The layout is chosen by the capped count. The displayed counter below never exceeds it,
		// so it always indexes inside this array.
		Vector3[] iconPositionsToUse = iconPositions[numFoodsToDisplay];
		foreach (CSRecipeType orderFood in filteredFoods)
		{
			if (displayedFoodOrders < foodOrders.Length)
			{
				CSKitchenDialogFoodIcon emptyOrderSlotForFood = foodOrders[displayedFoodOrders];
				emptyOrderSlotForFood.SetFood(orderFood);
				emptyOrderSlotForFood.gameObject.SetActive(true);
				Vector3 foodPositionInDialog = iconPositionsToUse[displayedFoodOrders];
				emptyOrderSlotForFood.transform.localPosition = foodPositionInDialog;
				foodsToFadein.Add(emptyOrderSlotForFood);
				displayedFoodOrders++;
			}
		}
		
		// A new coroutine starts on every call.
		StartCoroutine(FadeInAndPlaySequence(foodsToFadein));
	}

    /// <summary>
    /// After a 0.5 s pause, each icon animates 1.5 s apart. With three icons, the fades start at
    /// 0.5, 2.0 and 3.5 s, and the pulse starts at 5.0 s.
    /// </summary>
    private IEnumerator FadeInAndPlaySequence(List<CSKitchenDialogFoodIcon> foodsToFadein)
    {
        yield return new WaitForSeconds(.5f);
        int foodCount = foodsToFadein.Count;
        for (int i = 0; i < foodCount; i++)
        {
            CSKitchenDialogFoodIcon foodIcon = foodsToFadein[i];
            foodIcon.DoFadeAndPunchScale();
            yield return new WaitForSeconds(1.5f);
        }
        // The play button grows to 1.1 over 0.5 s and back again, looping forever (-1).
        playButton.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), .5f).SetLoops(-1, LoopType.Yoyo);
    }

	/// <summary>
	/// SetHidden(false) restores the silhouette and food and removes the placeholder. The whole
	/// slot is then turned off, so the next use starts from the normal look.
	/// </summary>
	private void HideCustomerImages()
	{
		for (int i = 0; i < customers.Length; i++)
		{
			customers[i].SetHidden(false);
			customers [i].gameObject.SetActive (false);
		}
	}

	public void SetCustomers(List<CSRecipeType.FoodNames> foodOrders) 
	{	
		HideCustomerImages();
		int totalFoodsToDisplay = foodOrders.Count;
		for (int i = 0; i < totalFoodsToDisplay; i++)
		{
			// Orders beyond the number of slots get no silhouette.
			if (i < customers.Length)
			{
				CSKitchenCustomerSilhouette customer = customers[i];
				customer.SetFoodSprite(CSRecipeType.foodImagesByFoodName[foodOrders[i]]);
				customer.gameObject.SetActive(true);
			}
		}
		//insert the hidden image when the limit is reached
	    if (foodOrders.Count > customers.Length)
	    {
			// The placeholder always goes in slot index 3, whatever the slot count.
			customers[3].SetHidden(true);
	    }
	}
	
	/// <summary>
	/// The overload with no orders only clears every slot.
	/// </summary>
	public void SetCustomers()
	{
		HideCustomerImages();
	}
	
}
