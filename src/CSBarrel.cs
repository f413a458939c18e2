/*
 * A barrel that spins itself by adding local Y torque each physics step and destroys itself 20
 * seconds after Start.
 */
using UnityEngine;

public class CSBarrel : MonoBehaviour {

    private Vector3 vel = new Vector3(0, 1, 0);
    private float speed = 100f;
    private float lifeDuration = 20f;

    private void Start()
    {
        Destroy(gameObject, lifeDuration);
    }

    private void FixedUpdate() {
        GetComponent<Rigidbody>().AddRelativeTorque(vel * Time.fixedDeltaTime * speed);
    }
}
