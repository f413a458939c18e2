/*
 * Bobs its first child on a sine wave with a random phase, and punch-rotates it about Z with a
 * sound when BumpReaction is called.
 */
using UnityEngine;
using DG.Tweening;

public class CSSpaceCrate : MonoBehaviour
{
	private const float mAmp = 0.1f;
	private const float mFreq = 1f;
	private static Vector3 mBumpForce = new Vector3(0f,0f,10f);

	private Transform geom;
	private Vector3 mOrigPos;
	private float mOffset;
	/// <summary>
	/// Reused every frame; only y is written, so x and z stay zero.
	/// </summary>
	private Vector3 mUpdateVector = Vector3.zero;

	private void Awake()
	{
		geom = transform.GetChild(0);
		mOrigPos = geom.transform.localPosition;
		mOffset = Random.Range(0f, 2f*Mathf.PI);
	}
	
	void Update ()
	{
		mUpdateVector.y = mAmp*Mathf.Sin(mOffset + Time.time*mFreq);
		geom.localPosition = mOrigPos + mUpdateVector;
	}

	public void BumpReaction()
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.SpaceBoxBump), transform.position);
		geom.DOPunchRotation(mBumpForce, 0.8f, 4, 1f);
	}
}
