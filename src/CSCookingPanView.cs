/*
 * Cooking pan appliance view holding bread, cheese and egg models. It hides all three at Start and
 * on HideIngredients, and clearing defers to the base appliance view.
 */
using UnityEngine;

public class CSCookingPanView : CSKitchenApplianceView {
	
	public GameObject cheeseMdl;
	public GameObject breadMdl;
	public GameObject eggMdl;

	private void Start() {
		HideIngredients();
	}

	public override void HideIngredients() {
		breadMdl.SetActive(false);
		cheeseMdl.SetActive(false);
		eggMdl.SetActive(false);
	}

	public override void ClearIngredients() {
		base.ClearIngredients();
	}
}
