/*
 * A breakable crate: BreakAndDestroy plays a wood effect and sound, then deactivates the object
 * instead of destroying it.
 */
using UnityEngine;

public class CSWoodCrate : MonoBehaviour {

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void BreakAndDestroy() {
        GameObject fxGO = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.WoodExplodeFxPrefab, true);
        fxGO.transform.position = transform.position;

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BreakWood);

        gameObject.SetActive(false);
    }
}
