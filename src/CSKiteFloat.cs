/*
 * Every frame, overwrites local position with a vertical sine bob and local rotation with slow
 * sway at three unequal rates, so the parent must supply any offset.
 */
using UnityEngine;

public class CSKiteFloat : MonoBehaviour
{
	public float BobAmp = 0.1f;
	public float BobFreq = 1f;
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition = new Vector3(0f, BobAmp*Mathf.Sin(Time.time*BobFreq), 0f);
		transform.localRotation = Quaternion.Euler(5f*Mathf.Sin(Time.time*0.2f),10f*Mathf.Sin(Time.time*0.3f),14f*Mathf.Sin(Time.time*0.4f));
	}
}
