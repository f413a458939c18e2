/*
 * Shows a kitchen order board: SetFoodOrders hides every food icon, then shows one icon per
 * distinct order name, placed by a fixed layout of local positions chosen by how many distinct
 * orders there are.
 */
using System.Collections.Generic;

using UnityEngine;

public class CSKitchenBlackboardUI : MonoBehaviour 
{
	private Dictionary<int, Vector3[] > iconPositions;
	public GameObject[] foods;

	public void Start() 
	{
		// Layouts exist only for one, two or three distinct orders, and Start must have run before
		// SetFoodOrders is called.
		iconPositions = new Dictionary<int, Vector3[]>();

		iconPositions.Add (1, new Vector3[1]{ new Vector3(99.4f, 0f, 2f) });
		iconPositions.Add (2, new Vector3[2]{ new Vector3(37f, 0f, 2f), new Vector3(158.22f, 0f, 2f) });
		iconPositions.Add (3, new Vector3[3]{ new Vector3(0f, 0f, 2f), new Vector3(99.4f, 0f, 2f), new Vector3(201f, 0f, 2f) });
	}

	public void SetFoodOrders(List<string> orders) 
	{
		foreach(GameObject food in foods)
		{
			food.SetActive(false);
		}

		// get # of unique
		HashSet<string> uniqueOrders = new HashSet<string>(orders);

		int uniqueCount = uniqueOrders.Count;

		// index of food
		int foodIndex = 0;
		
		Vector3[] positions = iconPositions[uniqueCount];


		foreach (string order in uniqueOrders)
		{
			if (foodIndex < foods.Length)
			{
				// get food
				GameObject foodObject = foods[foodIndex];
				
				// set sprite
				UISprite sprite = foodObject.GetComponent<UISprite>();
				sprite.spriteName = order;

				// set pos
				foodObject.SetActive(true);

				Vector3 pos = positions[foodIndex];
				foodObject.transform.localPosition = pos;
				
				// increment foodIndex
				foodIndex++;
			}
		}
		
	}

}
