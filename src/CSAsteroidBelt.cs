/*
 * Spins every rendered child rock about its own random Euler rate each frame, and plays a bump
 * sound when BumpReaction is called.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CSAsteroidBelt : MonoBehaviour
{
	private const float mSpeed = 10f;

	private List<GameObject> mRocks = new List<GameObject>();
	private List<Vector3> mRotations = new List<Vector3>();

	private void Awake()
	{
		Renderer[] meshes = GetComponentsInChildren<Renderer>();
		foreach (var mesh in meshes)
		{
			mRocks.Add(mesh.gameObject);
			// Same index as mRocks, so each rock keeps its own rate: this unit vector times
			// mSpeed, in degrees per second.
			mRotations.Add(Random.onUnitSphere);
		}
	}

	void Update ()
	{
		for (int i = 0; i < mRocks.Count; ++i)
		{
			mRocks[i].transform.Rotate(mRotations[i]*Time.deltaTime*mSpeed);
		}
	}

	public void BumpReaction()
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.AsteroidBump), transform.position);
	}
}
