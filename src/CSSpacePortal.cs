/*
 * Pulls any object entering the trigger into the portal, shrinking and spinning it, then closes
 * this portal. The object is then handed to DestinationPortal, which grows it back out of its own
 * centre; with no destination the object is just deactivated. If the receiving portal has a
 * DestinationShip, the object is carried to the ship's port between OpenWindow and CloseWindow.
 * After that, a Foo causes an editor reload and anything else is destroyed. Each portal disables
 * its collider on its first absorb or emit, so later entries go undetected.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Random = UnityEngine.Random;

public class CSSpacePortal : MonoBehaviour
{
	public CSSpacePortal DestinationPortal;
	public CSSpaceShip DestinationShip;

	private static Vector3 mTinyScale = new Vector3(0.001f,0.001f,0.001f);

	void OnTriggerEnter(Collider other)
	{
		var foo = other.gameObject.GetComponent<CSFooController>();
		// The processor is stopped only when a Foo enters and the trip ends at a ship; the object
		// is absorbed either way.
		if(foo != null && DestinationPortal != null && DestinationPortal.DestinationShip != null)
		{
			CSFacade.Global.processor.Stop();
		}

		StartCoroutine(AbsorbObject(other.gameObject));
	}

	public void DisableCollider()
	{
		Collider myCollider = GetComponent<Collider>();
		myCollider.enabled = false;
	}

	public void StopPortal()
	{
		var particleSys = GetComponentsInChildren<ParticleSystem>();
		foreach (var emitter in particleSys)
		{
			emitter.Stop();
		}
	}

	public void OpenPortal()
	{
		var particleSys = GetComponentsInChildren<ParticleSystem>();
		foreach (var emitter in particleSys)
		{
			emitter.enableEmission = true;
			emitter.Play();
		}
	}

	public void ClosePortal()
	{
		StartCoroutine(ClosePortalSequence());
	}

	IEnumerator ClosePortalSequence()
	{
		var particleSys = GetComponentsInChildren<ParticleSystem>();
		foreach (var emitter in particleSys)
		{
			emitter.enableEmission = false;
		}
		yield return new WaitForSeconds(1.5f);
		gameObject.SetActive(false);
	}
	
	IEnumerator AbsorbObject(GameObject other)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.SpacePortal), transform.position);
		DisableCollider();

		// Kinematic, gravity-free and non-colliding, so the tweens move the body without physics
		// interfering; the receiving portal restores collisions and physics only when no ship
		// follows.
		var rigidbody = other.GetComponent<Rigidbody>();
		if(rigidbody)
		{
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			rigidbody.detectCollisions = false;
		}

		float time = 0.8f;
		other.transform.DOMove(transform.position, time).SetEase(Ease.Linear);
		other.transform.DOScale(mTinyScale, time).SetEase(Ease.Linear);
		other.transform.DOLocalRotate(new Vector3(0f,0f,180f), time).SetEase(Ease.Linear);
		// Halfway through the 0.8-second pull, emission stops. ClosePortalSequence deactivates
		// this portal 1.5 seconds later, after the handoff at 0.8 seconds.
		yield return new WaitForSeconds(time*0.5f);

		ClosePortal();
		
		yield return new WaitForSeconds(time*0.5f);
		
		if(DestinationPortal == null)
		{
			other.SetActive(false);
		}
		else
		{
			DestinationPortal.EmitObject(other);
		}
		yield break;
	}

	public void EmitObject(GameObject other)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.SpacePortal), transform.position);
		DisableCollider();

		// Starts at tiny scale on this portal's centre, so the grow tween looks like the object
		// coming out.
		other.transform.localScale = mTinyScale;
		other.transform.position = transform.position;
		other.transform.rotation = transform.rotation;

		StartCoroutine(EmitObjectSequence(other));
	}

	IEnumerator EmitObjectSequence(GameObject other)
	{
		float time = 0.8f;
		// Objects headed for a ship grow back only to half size.
		Vector3 emitScale = DestinationShip ? new Vector3(0.5f, 0.5f, 0.5f) : Vector3.one;
		
		other.transform.rotation = transform.rotation;
		other.transform.DOMove(transform.position, time).SetEase(Ease.Linear);
		other.transform.DOScale(emitScale, time).SetEase(Ease.Linear);
		yield return new WaitForSeconds(time);

		if(DestinationShip)
		{
			float portTime = 1f;
			DestinationShip.OpenWindow();
			other.transform.DOMove(DestinationShip.port.position, portTime).SetEase(Ease.Linear);
			other.transform.DOLocalRotate(Random.onUnitSphere, portTime).SetEase(Ease.Linear);
			yield return new WaitForSeconds(portTime);
			DestinationShip.CloseWindow();
			var fooController = other.GetComponent<CSFooController>();
			if(fooController != null)
			{
				// After a short wait, a Foo's trip ends in an editor reload instead of being
				// destroyed.
				yield return new WaitForSeconds(0.5f);

				CSFacade.Global.editorController.Reload();
			}
			else
			{
				Destroy(other);
			}
		}
		else
		{
			// Without a ship, the object is handed back to physics but still has no gravity.
			var rigidbody = other.GetComponent<Rigidbody>();
			if(rigidbody)
			{
				rigidbody.isKinematic = false;
				rigidbody.useGravity = false;
				rigidbody.detectCollisions = true;
			}
		}
	}
}
