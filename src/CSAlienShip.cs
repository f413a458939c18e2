/*
 * Drives an alien ship prop whose child mesh bobs on a sine wave every frame. A looping coroutine
 * spawns junk pieces at random intervals; each piece is pulled up to the ship and then destroyed.
 * Any CSFooController entering the trigger is reeled in by tweens while the editor is paused, and
 * the editor reloads afterwards. BombReaction and BumpReaction play a sound, fire the alien's
 * "bumped" trigger and shake the mesh, then tween it back to the rotation captured in Awake. Awake
 * must run before Update and the reactions, because it finds the mesh child and the Animator they
 * use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CSAlienShip : MonoBehaviour
{
	private const float mAmp = 0.1f;
	private const float mFreq = 1f;
	/// <summary>
	/// Local position and Euler rotation, relative to the bobbing mesh, where a captured Foo comes
	/// to rest.
	/// </summary>
	private static Vector3 mCollectPos = new Vector3(-0.37f, -0.6f, 0);
	private static Vector3 mCollectRot = new Vector3(20f,0,-90);
	/// <summary>
	/// Punch strengths in degrees about Z; the bomb one is multiplied by the caller's intensity.
	/// </summary>
	private static Vector3 mBombForce = new Vector3(0f,0f,20f);
	private static Vector3 mBumpForce = new Vector3(0f,0f,8f);

	private Transform geom;
	private Animator mAlienAnimator;
	/// <summary>
	/// Random phase in [0, 2π) so that several ships don't bob in step.
	/// </summary>
	private float mOffset;
	private Vector3 mOrigPos;
	private Quaternion mOrigRot;

	public GameObject SpaceJunkPrefab;

	/// <summary>
	/// Junk starts 7 units below the ship and takes 5 seconds to rise, a speed of 1.4 units per
	/// second; CollectFoo reuses this rate.
	/// </summary>
	private const float mJunkStartY = -7f;
	private const float mJunkCollectTime = 5f;

	private void Awake()
	{
		geom = transform.Find("AlienSpaceship_001");
		mOrigPos = geom.transform.localPosition;
		mOrigRot = geom.transform.localRotation;
		mOffset = Random.Range(0, 2f * Mathf.PI);

		mAlienAnimator = geom.transform.Find("FooPetAlien").GetComponent<Animator>();
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(CollectJunkLoop());
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only Y changes: with amplitude 0.1 and frequency 1, the mesh swings ±0.1 around its
		// starting local position with a period of about 6.28 seconds.
		geom.localPosition = mOrigPos + new Vector3(0f, mAmp*Mathf.Sin(mOffset + Time.time*mFreq), 0f);
	}

	IEnumerator CollectJunkLoop()
	{
		while(true)
		{
			var spaceJunk = Instantiate(SpaceJunkPrefab) as GameObject;
			StartCoroutine(CollectGameObject(spaceJunk));
			// Runs for as long as the coroutine lives, spawning one junk piece every 1 to 2
			// seconds.
			yield return new WaitForSeconds(Random.Range(1f, 2f));
		}
	}

	IEnumerator CollectGameObject(GameObject go)
	{
		// Parented to the ship root rather than the bobbing mesh, so the junk rises to the root's
		// local origin whatever the bob is doing.
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(0f, mJunkStartY, 0f);
		go.transform.DOLocalMoveY(0f, mJunkCollectTime).SetEase(Ease.Linear);
		go.transform.DOLocalRotate(Random.onUnitSphere * 360, mJunkCollectTime);
		go.transform.DOScale(new Vector3(0.4f,0.4f,0.4f), mJunkCollectTime).SetEase(Ease.OutQuad);
		yield return new WaitForSeconds(mJunkCollectTime);

		Destroy(go);
	}

	IEnumerator CollectFoo(CSFooController foo)
	{
		// The editor is deselected and paused and the camera is switched to cutscene before the
		// Foo is reparented to the bobbing mesh, so the Foo follows the bob while it is reeled in.
		CSFacade.Global.editorController.DeselectScriptable();
		CSFacade.Global.editorController.Pause();
		Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.Cutscene;
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.TractorBeamStuck), transform.position);
		foo.view.animator.SetBool("captured", true);
		foo.transform.parent = geom.transform;
		// The time scales with the Foo's local height, so it rises at the junk speed: a Foo at
		// local y -3.5 gets -3.5*5/-7 = 2.5 seconds, and one at y 0 gets 0.
		float collectTime = foo.transform.localPosition.y*mJunkCollectTime/mJunkStartY;
		foo.transform.DOLocalMove(mCollectPos, collectTime).SetEase(Ease.Linear);
		foo.transform.DOLocalRotate(mCollectRot, collectTime);
		yield return new WaitForSeconds(collectTime);
		// An extra two-second hold after arrival before the editor reloads.
		yield return new WaitForSeconds(2f);
		CSFacade.Global.editorController.Reload();
	}

	void OnTriggerEnter(Collider other)
	{
		var foo = other.gameObject.GetComponent<CSFooController>();
		if(foo != null)
		{
			StartCoroutine(CollectFoo(foo));
		}
	}

	public void BombReaction(float intensity)
	{
		mAlienAnimator.SetTrigger("bumped");
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.AlienBump), transform.position);
		var sequence = DOTween.Sequence();
		// Shake, then settle: the second tween restores the Awake rotation, so a shake that began
		// from a tilted pose still ends upright.
		sequence.Append(geom.DOPunchRotation(mBombForce*intensity, 2f, 8, 1f));
		sequence.Append(geom.DOLocalRotate(mOrigRot.eulerAngles, 0.5f));
	}

	public void BumpReaction()
	{
		mAlienAnimator.SetTrigger("bumped");
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.AlienBump), transform.position);
		geom.DOPunchRotation(mBumpForce, 0.8f, 2, 1f);
		var sequence = DOTween.Sequence();
		sequence.Append(geom.DOPunchRotation(mBumpForce, 0.8f, 2, 1f));
		sequence.Append(geom.DOLocalRotate(mOrigRot.eulerAngles, 0.5f));
	}
}
