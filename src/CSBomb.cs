/*
 * A bomb that explodes once after its fuse. At Start it plays a sound and waits mFuseDelay. It
 * then pushes and messages each collider within mExplosionRadius except its planter, itself and
 * props that ignore bombs. It breaks those within mKillRadius, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CSBomb : MonoBehaviour {
    private const float mKillRadius = 2.0f;

    public GameObject planter;

    public float mFuseDelay = 0.5f;
    public float mExplosionForce = 15f;
    public float mExplosionRadius = 5f;

    private void Start() {
        StartCoroutine(Explode());
    }

    private IEnumerator Explode() {
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Explode);

        yield return new WaitForSeconds(mFuseDelay);

        GameObject explodeFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.BombExplodeFxPrefab, true);
        explodeFx.transform.position = transform.position;

        Vector3 explosionPos = transform.position;
        var colliders = Physics.OverlapSphere(explosionPos, mExplosionRadius);
        // Each collider is visited, so an object with several colliders gets the force and
        // messages more than once.
        foreach (Collider hit in colliders) {
            if (planter && planter.gameObject == hit.gameObject)
                continue;

            if (hit.gameObject == gameObject) // skip his own collider
                continue;

            var scriptModel = hit.gameObject.GetComponent<CSScriptableModel>();
            if (scriptModel != null && scriptModel.IgnoreBombs) // skip physical props
                continue;

            float distance = Vector3.Distance(this.gameObject.transform.position, hit.gameObject.transform.position);
            Rigidbody body = hit.GetComponent<Rigidbody>();
            if (body != null) {
                // VelocityChange ignores mass, so light and heavy bodies get the same speed
                // change.
                body.AddExplosionForce(mExplosionForce, explosionPos, mExplosionRadius, 1.0f, ForceMode.VelocityChange);
            }

            // Linear falloff by pivot distance: at 1 with radius 5, (5-1)/5 = 0.8; a collider
            // whose pivot lies beyond 5 gives a negative value.
            var intensity = (mExplosionRadius - distance) / mExplosionRadius;

            // send reaction to props
            hit.gameObject.SendMessage("BombReaction", intensity, SendMessageOptions.DontRequireReceiver);

            // destroy if close enough
            if (distance <= mKillRadius) {
                if (scriptModel != null && !scriptModel.DestroyOnBombed) // skip physical props
                    continue;

                hit.gameObject.SendMessage("BreakAndDestroy", SendMessageOptions.DontRequireReceiver);
            }
        }

        Destroy(gameObject);
    }
}
