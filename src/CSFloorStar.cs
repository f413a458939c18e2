using UnityEngine;

public class CSFloorStar : MonoBehaviour
{
	private float mRotateSpeed = 150;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Sets an absolute rotation from the clock every frame, so other rotations of this object
		// are overwritten; 150 degrees per second.
		transform.rotation = Quaternion.Euler(-90, (Time.time*mRotateSpeed)%360, 0);
	}
}
