/*
 * Strikes lightning at the spawner's X position on a timer: after initialDelay, then every
 * repeatDelay, it plays thunder and raycasts straight down for a target. It knocks back any foo it
 * hits and instantiates the lightning effect at the hit point or at ground level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSLightningSpawner : MonoBehaviour {
    private const float mExplosionForce = 10f;
    private const float mExplosionRadius = 0.75f;

    public float initialDelay = 1.0f;
    public float repeatDelay = 2.0f;

    private Vector3 mOrigin = new Vector3(0, 20, 0);
    private Vector3 mGroundPos = new Vector3(0, 0, 0);
    private static Vector3 mKnockbackForce = new Vector3(0, 2, -8f);

    private int mHitMask;

    private void Start()
    {
        // Only colliders on the PropCollide and Foo layers can stop the ray.
        mHitMask = (1 << LayerMask.NameToLayer("PropCollide")) | (1 << LayerMask.NameToLayer("Foo"));

        StartCoroutine(ShootLightning());
    }

    private IEnumerator ShootLightning() {
        yield return new WaitForSeconds(initialDelay);

        while (true) {
            CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Thunder);

            // check for things in the way
            var hitPoint = CheckForVictims();

            GameObject lightning = Instantiate(CSFacade.Global.fxSpawner.LightningFxPrefab)as GameObject;
            lightning.transform.position = hitPoint;

            yield return new WaitForSeconds(repeatDelay);
        }
    }

    private Vector3 CheckForVictims() {
        mOrigin.x = transform.position.x;

        RaycastHit hit;
        // The ray starts at y 20 and runs 20 units, so it reaches y 0 at most; z stays 0.
        if (Physics.Raycast(mOrigin, Vector3.down, out hit, 20f, mHitMask)) {
            // get foo controller
            CSFooController foo = hit.collider.gameObject.GetComponent<CSFooController>();
            if (foo) {
                // The force is in the foo's local space and ignores mass.
                foo.GetComponent<Rigidbody>().AddRelativeForce(mKnockbackForce, ForceMode.VelocityChange);
            }

            return hit.point;
        }
        mGroundPos.x = transform.position.x;
        return mGroundPos;
    }
}
