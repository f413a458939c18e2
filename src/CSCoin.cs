/*
 * A breadcrumb that also adds one coin to the inventory after the base collection steps.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CSCoin : CSBreadcrumb
{
	public override void Collect(CSScriptableController collector = null)
	{
		base.Collect(collector);
		CSFacade.inventoryController.CoinCollected(1);
	}
}
