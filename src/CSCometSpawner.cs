/*
 * Whenever CSTouchControl broadcasts a fall-through click, spawns a comet effect at the world
 * point under the mouse. The comet flies along a fixed offset for six seconds and is then
 * destroyed. The listener is added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CSCometSpawner : MonoBehaviour
{
	private Vector3 mTrajectory = new Vector3(50f, -10f, 10f);
	private float mFlyTime = 6f;

	// Use this for initialization
	void Start ()
	{
		Messenger.AddListener(CSTouchControl.ClickFallThroughEvent, HandleClick);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener(CSTouchControl.ClickFallThroughEvent, HandleClick);
	}
	
	void HandleClick()
	{
		// This object's z is used as the depth; ScreenToWorldPoint reads z as distance from the
		// camera.
		Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);
		var startPos = Camera.main.ScreenToWorldPoint(position);

		StartCoroutine(SpawnComet(startPos));
	}

	IEnumerator SpawnComet(Vector3 startPos)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.Comet), transform.position);
		var cometFx = Instantiate(CSFacade.Global.fxSpawner.CometFxPrefab, startPos, Quaternion.identity) as GameObject;
		cometFx.SetActive(true);
		// The comet ends 50 units along x, -10 along y and 10 along z from where it started, in
		// world space.
		var endPos = startPos + mTrajectory;
		cometFx.transform.DOMove(endPos, mFlyTime).SetEase(Ease.Linear);
		yield return new WaitForSeconds(mFlyTime);
		Destroy(cometFx);
		yield break;
	}

}
