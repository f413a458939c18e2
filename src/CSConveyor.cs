/*
 * A conveyor surface that sets the X velocity of touching rigidbodies to -0.5 and scrolls its
 * texture to match.
 */
using UnityEngine;

public class CSConveyor : MonoBehaviour {
    private Vector3 mVel = new Vector3(-0.5f, 0, 0);

    // offset scale
    private Vector2 mTexOffset = new Vector2(0, 0);

    private void Start()
    {
    }

    private void OnCollisionStay(Collision coll) {
        if (coll.rigidbody) {
            var vel = coll.rigidbody.velocity;
            vel.x = mVel.x;
            coll.rigidbody.velocity = vel;
        }
    }

    private void Update() {
        // move the material
        mTexOffset += new Vector2(mVel.x * 2.5f, 0)*Time.deltaTime;

        // Offset x moves -1.25 per second, reaching -2.5 after 2 s.
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", mTexOffset);
    }
}
