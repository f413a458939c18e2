/*
 * Spawns an inflating balloon under the scene on each click, at most once per 1.5 simTime units.
 */
using UnityEngine;

public class CSBalloonSpawner : MonoBehaviour {
    private const float SpawnDelay = 1.5f;

    public GameObject BalloonPrefab;

    private float mLastSpawnTime;

    private void Start() {
    }

    private void Update() {

    }

    private void OnClick()
    {
        // E.g. with the last spawn at 10.0, a click at 11.2 is ignored and one at 11.6 spawns.
        if (CSProcessor.simTime - mLastSpawnTime < SpawnDelay)
            return;

        mLastSpawnTime = CSProcessor.simTime;

        Vector3 spawnPos = transform.position;
        spawnPos.y = 1.6f;
        GameObject go = Instantiate(BalloonPrefab, spawnPos, Quaternion.Euler(0, 180, 0)) as GameObject;
        go.transform.parent = CSFacade.Global.processor.scene.transform;
        CSBalloon balloon = go.GetComponent<CSBalloon>();
        balloon.Inflate();
    }
}
