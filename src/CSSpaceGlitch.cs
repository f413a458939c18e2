using UnityEngine;
using DG.Tweening;

/// <summary>
/// Swims a glitch across the space scene.
/// </summary>
public class CSSpaceGlitch : MonoBehaviour
{
	
	
	// Use this for initialization
	void Start ()
	{
		GetComponentInChildren<Animator>().SetBool("swim",true);
		transform.position = new Vector3(-40,10,4);
		transform.rotation = Quaternion.Euler(0,-90,45);
		
		// Covers 80 units in 80 seconds at a linear ease, one unit per second from x -40 to 40.
		transform.DOMove(new Vector3(40,10,4),80f).SetEase(Ease.Linear);
		
		
		
		
	}
}
