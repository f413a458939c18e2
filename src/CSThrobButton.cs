using UnityEngine;

/// <summary>
/// Pulses an object's x and y scale on a sine wave above its starting size, leaving z unchanged.
/// </summary>
public class CSThrobButton : MonoBehaviour {
    private Vector3 mAdvanceButtonScale;
    private float baseScale = 1.0f;
    public float amplitude = 0.1f;
    public float frequency = 10.0f;

    private void Start() {
        baseScale = transform.localScale.x;
        mAdvanceButtonScale = transform.localScale;
    }

   private void Update() {
        // Ranges from baseScale to baseScale plus twice the amplitude; with the defaults and a
        // base of 1, from 1.0 to 1.2.
        float scale = baseScale + amplitude + Mathf.Sin(Time.time * frequency) * amplitude;
        mAdvanceButtonScale.x = scale;
        mAdvanceButtonScale.y = scale;
        transform.localScale = mAdvanceButtonScale;
    }

}
