/*
 * Places a pet chosen from the last digit of the scene name, with a shiny item attached. When a
 * non-glitch Foo touches it while the processor is running, it plays a star burst, sends a
 * collect-star event and broadcasts PlayerHitStarNotification. It then shows hearts after two
 * seconds and barks after four.
 */
using UnityEngine;
using System.Collections;

public class CSPetStar : MonoBehaviour
{
	public GameObject[] DogPrefabs;
	public GameObject shinyItem2DPrefab;
	public Vector3 shinyItemPosition;
	
	// Use this for initialization
	void Start ()
	{
		int petIndex = 0;
		// The index comes from the last character of the loaded scene's name: a scene ending in 7
		// with 3 prefabs picks 7 % 3 = 1, and a non-digit fails TryParse and leaves 0.
		char last = Application.loadedLevelName[Application.loadedLevelName.Length-1];
		int.TryParse(last.ToString(), out petIndex);
		petIndex = petIndex % DogPrefabs.Length;
		var pet = Instantiate(DogPrefabs[petIndex]) as GameObject;
		pet.transform.parent = transform;
		pet.transform.localPosition = Vector3.zero;
		var shinyItemGO = Instantiate(shinyItem2DPrefab) as GameObject;
		shinyItemGO.transform.parent = pet.transform;
		shinyItemGO.transform.localPosition = shinyItemPosition;
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if(CSFacade.Global.processor.paused)
			return;

		var fooController = other.gameObject.GetComponent<CSFooController>();
		// There is no collected flag, so every new trigger entry starts another Collect sequence.
		if(fooController != null && !fooController.isGlitch)
		{
			StartCoroutine(Collect(fooController));
		}
	}

	IEnumerator Collect(CSScriptableController collector = null)
	{
		GameObject starFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.PickupStarFxPrefab, true);
		starFx.transform.position = transform.position;

		//notify listeners
		if(collector != null)
		{
			var eventModel = new CSCollectStarEventModel();
			CSFacade.Global.processor.HandleEvent(collector, eventModel);
		}
		Messenger.Broadcast(CSFacade.PlayerHitStarNotification);

		yield return new WaitForSeconds(2f);

		GameObject heartFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.HeartFxPrefab, true);
		heartFx.transform.position = transform.position + new Vector3(0f,1f,0f);

		yield return new WaitForSeconds(2f);

		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.DogBark), transform.position);
	}
}
