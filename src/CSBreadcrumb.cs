/*
 * A collectible pickup that spins in place. When a non-glitch Foo touches it while the processor
 * is running, it hides itself, spawns a burst effect and broadcasts CoinCollectedNotification. It
 * also passes a collect-coin event for that Foo to the processor.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CSBreadcrumb : MonoBehaviour
{
	[HideInInspector]
	public bool collected;
	
	protected float mRotateSpeed;

	private void Awake()
	{
		mRotateSpeed = Random.Range(120f, 140f);
	}
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		   
 		// Touches are ignored while the processor is paused, and the collected flag blocks a
 		// second trigger before the object is deactivated.
 		if(CSFacade.Global.processor.paused)
			return;

		if(collected)
			return;

		var fooController = other.gameObject.GetComponent<CSFooController>();
		if(fooController && !fooController.isGlitch)
		{
			Collect(fooController);
		}
	}

	public virtual void Collect(CSScriptableController collector = null)
	{
		collected = true;
		CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.CoinClip);
		GameObject burstFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.PickupCoinFxPrefab, true);
		burstFx.transform.position = transform.position;
		// Deactivating stops Update and triggers; reactivating runs OnEnable, which clears
		// collected so the pickup can be used again.
		gameObject.SetActive(false);

		//notify listeners
		Messenger.Broadcast(CSFacade.CoinCollectedNotification);

		//notify model
		if(collector != null)
		{
			// Calls without a collector still broadcast the notification but send no model event.
			var eventModel = new CSCollectCoinEventModel();
			CSFacade.Global.processor.HandleEvent(collector, eventModel);
		}
	}

	public void OnEnable()
	{
		collected = false;
	}

	void Update()
	{
		transform.Rotate(0f, Time.deltaTime*mRotateSpeed, 0f);
	}
	
	public void BreakAndDestroy()
	{
		GameObject breakFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.PickupCoinFxPrefab, true);
		breakFx.transform.position = transform.position;
		gameObject.SetActive(false);
	}
}
