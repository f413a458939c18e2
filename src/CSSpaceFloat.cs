/*
 * Every frame, overwrites local position with a 0.1-unit vertical bob and local rotation with slow
 * sine sway around a 180-degree yaw.
 */
using UnityEngine;

public class CSSpaceFloat : MonoBehaviour
{
	private const float mAmp = 0.1f;
	private const float mFreq = 1f;
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition = new Vector3(0f, mAmp*Mathf.Sin(Time.time*mFreq), 0f);
		transform.localRotation = Quaternion.Euler(20f*Mathf.Sin(Time.time*0.2f),180f + 30f*Mathf.Sin(Time.time*0.3f),40f*Mathf.Sin(Time.time*0.4f));
	}
}
