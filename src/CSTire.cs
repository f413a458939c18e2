/*
 * Plays the tire sound only when the impact's relative speed exceeds about 6.32 (the square root
 * of 40).
 */
using UnityEngine;

public class CSTire : MonoBehaviour {
    private void OnCollisionEnter(Collision coll) {
        if (coll.relativeVelocity.sqrMagnitude > 40f) {
            GetComponent<AudioSource>().Play();
        }
    }
}
