/*
 * Spawns barrels in an endless coroutine loop. Each barrel starts at an offset point with
 * spawnVelocity and is parented under the scene. A mission-complete message stops the loop and
 * disables the component; a click honks and switches later spawns to the alternate prefab.
 */
using UnityEngine;
using System.Collections;

public class CSBarrelSpawner : MonoBehaviour {

    public GameObject BarrelPrefab;
    public GameObject AltBarrelPrefab;
    private bool mUseAltPrefab;

    public Vector3 spawnVelocity = new Vector3(-6, 6, 0);
    public Vector3 spawnOffset = new Vector3(0, 2, 0);
    public Vector3 spawnRotation = new Vector3(0, 0, 0);
    public float spawnDelay = 2.0f;
    public float firstSpawnDelay = 7.0f;

    private void Start() {
        // start coroutine
        StartCoroutine(SpawnAndWaitLoop());
        // Removed in OnDestroy so no callback reaches a destroyed spawner.
        Messenger.AddListener(CSFacade.MissionCompleteNotification, MissionCompleteCallback);
    }

    private void OnDestroy() {
        Messenger.RemoveListener(CSFacade.MissionCompleteNotification, MissionCompleteCallback);
    }

    private void MissionCompleteCallback() {
        enabled = false;
        StopAllCoroutines();
    }

    private IEnumerator SpawnAndWaitLoop() {
        // spawn once after 1 second, then proceed with looped sequence
        var first = true;

        yield return new WaitForSeconds(1.0f);

        while (true) {
            Vector3 spawnPos = transform.position + spawnOffset;
            var prefab = mUseAltPrefab ? AltBarrelPrefab : BarrelPrefab;
            var barrelGO = (GameObject)Instantiate(prefab);
            barrelGO.transform.position = spawnPos;
            barrelGO.transform.parent = CSFacade.Global.processor.scene.transform;
            barrelGO.GetComponent<Rigidbody>().velocity = spawnVelocity;

            // With the defaults, barrels appear at 1, 8, 10, 12 seconds and so on: the first gap
            // is 7 s and later gaps are 2 s.
            var delay = first ? firstSpawnDelay : spawnDelay;
            first = false;

            yield return new WaitForSeconds(delay);
        }
    }

    private void OnClick() {
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.TruckHonk);

        // There is no path back to BarrelPrefab here.
        mUseAltPrefab = true;
    }

    private void Update() {
    }
}
