using UnityEngine;

/// <summary>
/// Studio play camera: keeps the camera at targetOffset from its target, after the target has
/// moved each frame.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform target;

	/// <summary>
	/// Camera position relative to the followed point.
	/// </summary>
	public Vector3 targetOffset = new Vector3(0.0f, 2.0f, -15.0f);

	/// <summary>
	/// The point a camera follows for this target, before targetOffset is added; that is the
	/// target's own position, whatever the camera.
	/// </summary>
	public static Vector3 GetFollowPosition(Transform camera, Transform target)
	{
		return target.position;
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		transform.position = GetFollowPosition(transform, target) + targetOffset;
	}
}
