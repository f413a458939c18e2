/*
 * A spinning collectible star. On start it can swap its model for one of AltPrefabs, chosen from
 * the scene name, and it spins that model every frame. Contact with a non-glitch CSFooController
 * while the processor isn't paused collects it: a pickup effect spawns, the star deactivates, an
 * event goes to the processor and a hit notification is broadcast.
 */
using UnityEngine;

public class CSStar : MonoBehaviour
{
    public Vector3 RotationAxis = new Vector3(0, 150.0f, 0);

	private Transform mStarChild;

    public GameObject[] AltPrefabs;

	void Start ()
	{
        // With no child object, the star rotates its own transform.
        mStarChild = transform.childCount > 0 ? transform.GetChild(0) : transform;

        // Pick an alt prefab.
        if (AltPrefabs.Length > 0)
        {
            int prefabIndex = 0;
            // Uses the last character of the scene name as a digit; a non-digit leaves prefabIndex at
            // 0, the first prefab.
            char levelNameOneChar = Application.loadedLevelName[Application.loadedLevelName.Length - 1];
            int.TryParse(levelNameOneChar.ToString(), out prefabIndex);

            // Example: a scene named Level7 with three prefabs gives index 7 % 3 = 1.
            prefabIndex %= AltPrefabs.Length;

            GameObject newStarPrefab = (GameObject)Instantiate(AltPrefabs[prefabIndex]);
            newStarPrefab.transform.parent = transform;
            newStarPrefab.transform.localPosition = mStarChild.localPosition;
            newStarPrefab.transform.localRotation = mStarChild.localRotation;
            newStarPrefab.transform.localScale = mStarChild.localScale;
			// The new model takes the old one's local transform before the old one is destroyed.
			Destroy(mStarChild.gameObject);
			mStarChild = newStarPrefab.transform;
        }
	}

	// Update is called once per frame
	void Update ()
	{
		mStarChild.Rotate(RotationAxis * Time.deltaTime);
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
        if (CSFacade.Global.processor.paused)
        {
            return;
        }

        var controller = other.gameObject.GetComponent<CSFooController>();
        if (controller != null && !controller.isGlitch)
		{
			Collect(controller);
		}
	}

	public void Collect(CSScriptableController collector = null)
	{
        GameObject fx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.PickupStarFxPrefab, true);
		fx.transform.position = transform.position;
		gameObject.SetActive(false);

		// Without a collector the processor gets no event, but the notification still goes out.
		if (collector != null)
		{
			var evt = new CSCollectStarEventModel();
			//post the event that was collected
			CSFacade.Global.processor.HandleEvent(collector, evt);
		}

        Messenger.Broadcast(CSFacade.PlayerHitStarNotification);
	}
}
