/*
 * A chest that, when Open is called, animates open and pops a coin out. It credits the coin to the
 * given foo, animates closed and removes itself, taking about 1.8 seconds in all. mOpen makes
 * later calls return without repeating the sequence.
 */
using UnityEngine;
using System.Collections;

public class CSTreasureChest : MonoBehaviour {
    public GameObject CoinPrefab;

    private bool mOpen;

    private Animation mAnimation;

    private void Start() {
        // Open relies on Start having cached this Animation from the first child.
        mAnimation = transform.GetChild(0).GetComponent<Animation>();
    }

    private void Update() {
    }

    public void Open(CSFooController foo) {
        StartCoroutine(OpenSequence(foo));
    }

    private IEnumerator OpenSequence(CSFooController foo) {
        if (mOpen)
            yield break;
        mOpen = true;

        mAnimation["Open"].speed = 1.5f;
        mAnimation.Play();

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ChestOpen);

        yield return new WaitForSeconds(0.3f);

        // jump out a coin
        var coinGO = (GameObject)Instantiate(CoinPrefab);
        coinGO.transform.position = transform.position + new Vector3(0, 0.25f, 0);
        var coin = coinGO.GetComponent<CSBreadcrumb>();
        coin.collected = true; // prevent it from being collected before showing
        // Moves the coin up 1.6 and back 0.5 in local space over 0.3 s.
        iTween.MoveBy(coinGO, iTween.Hash("time", 0.3f, "islocal", true, "easeType", "easeOutQuad",
                                          "amount", new Vector3(0, 1.6f, -0.5f)));

        yield return new WaitForSeconds(1.0f);

        coin.Collect(foo); // actually give the coin

        // Starting at the clip's end with speed -1.5 plays Open backwards, closing the chest.
        mAnimation["Open"].time = mAnimation["Open"].length;
        mAnimation["Open"].speed = -1.5f;
        mAnimation.Play();

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ChestOpen);

        yield return new WaitForSeconds(0.5f);

        GameObject deleteFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.DeleteFxPrefab, true);
        deleteFx.transform.position = transform.position;

        Destroy(gameObject);
    }
}
