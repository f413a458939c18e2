/*
 * Tracks how many of one foo type the player owns. Only fooType and the raw count _own are
 * serialized; every other member is recomputed on each read from CSFooConsts data, collected stars
 * and the current scene. While the player has too few stars, the foo reads as owning 0 and having
 * 0 available.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class CSFooAvailability {

	public CSFooType fooType;
	[JsonProperty("own")]
	private int _own;

	public CSFooAvailability(CSFooType fooType, int own)
	{
		this.fooType = fooType;
		// This goes through the clamping setter, so a starting count above maxOwn is cut down to
		// it.
		this.own = own;
	}

	[JsonIgnore]
	public CSFooData fooData
	{
		get {
			return CSFooConsts.fooData[fooType];
		}
	}

	[JsonIgnore]
	public int own
	{		
		//set the value of own to the maxFooAvailable
		//of CSFooData if it's greater than that
		get {
			if (unlocked) {
				return _own;
			} else {
				return 0;
			}
		}
		set {
			// The count is clamped to the maximum: with maxFooAvailable 5, setting 8 stores 5.
			if (value > maxOwn) {
				_own = maxOwn; 
			} else {
				_own = value;
			}
		}
	}

	[JsonIgnore]
	public int maxOwn 
	{
		get {
			return fooData.maxFooAvailable;
		}
	}

	[JsonIgnore]
	public string ownAndMaxText
	{
		get {
			return own + " / " + maxOwn;
		}
	}

	[JsonIgnore]
	public bool maximumOwnReached
	{
		get {
			return own >= maxOwn;
		}
	}

	[JsonIgnore]
	public bool canAddMoreFoo
	{
		get {
			return unlocked && !maximumOwnReached;
		}
	}

	[JsonIgnore]
	public int available 
	{
		get {
			if (unlocked) {
				// Owned minus the copies already placed in the scene: owning 4 with 3 placed gives
				// 1.
				return (own - 
				        (CSFacade.Global.processor.scene.FooCount(fooType)));
			} else {
				return 0;
			}
		}
	}

	[JsonIgnore]
	public bool unlocked
	{
		get {
			return CSFacade.inventoryController.StarsCollected >= fooData.starsToUnlock;
		}
	}
	
	[JsonIgnore]
	public string fooSprite {
		get {
			return("Foo" + fooType);
		}
	}

	[JsonIgnore]
	public string spriteName {
		get {
			if (!unlocked){
				return fooSprite + "_Locked";
			}
			if (available == 0){
				return fooSprite + "_Empty";
			} 
			return fooSprite;
		}
	}

	[JsonIgnore]
	public bool isAvailable{
		get {
			return (unlocked && available > 0);
		}
	}
}
