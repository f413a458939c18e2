/*
 * A breakable stone: BreakAndDestroy plays an effect and sound, drops ContainsPrefab half a unit
 * above the stone if it is set, and deactivates the stone rather than destroying it.
 */
using UnityEngine;

public class CSStone : MonoBehaviour {
    public GameObject ContainsPrefab;

    private void Start()
    {
    }

    public void BreakAndDestroy() {
        GameObject fxGO = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.StoneExplodeFxPrefab, true);
        fxGO.transform.position = transform.position;

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BreakStone);

        if (ContainsPrefab != null) {
            Vector3 spawnPos = transform.position + new Vector3(0, 0.5f, 0);
            Instantiate(ContainsPrefab, spawnPos, Quaternion.identity);
        }

        gameObject.SetActive(false);
    }
}
