/*
 * Typed view of the Parse ShopOffer class. Only item is writable, which lets the shop swap in
 * cached ItemModels, and finalCost picks the sale price whenever one is set.
 */
using Parse;

[ParseClassName("ShopOffer")]
public class ShopOfferModel : ParseObject
{
	[ParseFieldName("item")]
	public ItemModel item
	{
		get
		{
			return GetProperty<ItemModel>("item");
		}
		set
		{
			SetProperty<ItemModel>(value, "item");
		}
	}

	[ParseFieldName("isAvailable")]
	public bool isAvailable
	{
		get
		{
			return GetProperty<bool>("isAvailable");
		}
	}

	[ParseFieldName("cost")]
	public int cost
	{
		get
		{
			return GetProperty<int>("cost");
		}
	}

	[ParseFieldName("saleCost")]
	public int saleCost
	{
		get
		{
			return GetProperty<int>("saleCost");
		}
	}

	public bool isOnSale
	{
		get
		{
			// Any saleCost above zero counts as a sale. Cost 50 with saleCost 30 gives finalCost
			// 30; with saleCost 0 it gives 50.
			return saleCost > 0;
		}
	}

	public int finalCost
	{
		get
		{
			return isOnSale ? saleCost : cost;
		}
	}

	[ParseFieldName("unlockTrophies")]
	public int unlockTrophies
	{
		get
		{
			return GetProperty<int>("unlockTrophies");
		}
	}

	[ParseFieldName("unlockStars")]
	public int unlockStars
	{
		get
		{
			return GetProperty<int>("unlockStars");
		}
	}
}
