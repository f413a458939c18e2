/*
 * A spinning thrown banana that plays impact sound and effects and destroys itself on its first
 * qualifying hit. It ignores collisions with its own thrower. A glitch foo it hits is dazed
 * through a coroutine run on the foo, a wood crate is broken, and a breadcrumb trigger is
 * collected for the thrower.
 */
using UnityEngine;
using System.Collections;

public class CSBanana : MonoBehaviour {
    public CSFooController thrower;
    /// <summary>
    /// Degrees per second about local Z, two full turns each second.
    /// </summary>
    private static float rotateRate = 720f;

    private bool mAlreadyHit;

    private void Start() {
    }

    private void Update() {
        transform.Rotate(new Vector3(0, 0, rotateRate * Time.deltaTime));
    }

    private void HitEffectAndDestroy() {
        GameObject fxGO = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.BananaHitFxPrefab, true);
        fxGO.transform.position = transform.position;

        // remove banana
        Destroy(gameObject);
    }

    private void OnCollisionStay(Collision other) {
        HandleCollision(other);
    }

    private void OnCollisionEnter(Collision other) {
        HandleCollision(other);
    }

    private void HandleCollision(Collision other) {
        // Enter and Stay both call this; the flag makes the impact fire once while contact
        // persists.
        if (mAlreadyHit) return;

        CSFooController foo = other.gameObject.GetComponent<CSFooController>();
        if (foo && foo == thrower) return;

        mAlreadyHit = true;

        // play banana impact sound
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.BananaImpact);

        // Destroy is deferred to the frame's end, so the checks below still run after this call.
        HitEffectAndDestroy();

        if (foo && foo.isGlitch) {
            // The coroutine runs on the foo, so it keeps going after the banana is destroyed; a
            // glitch hit skips the crate check.
            foo.StartCoroutine(HitGlitch(foo));
            return;
        }

        CSWoodCrate woodCrate = other.gameObject.GetComponent<CSWoodCrate>();
        if (woodCrate) {
            woodCrate.BreakAndDestroy();
            return;
        }
    }

    private IEnumerator HitGlitch(CSFooController glitch) {
        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Dazed);

        glitch.FSMEntity.ChangeState(CSFooStateMachine.EmotionalState.Immobilized);

        // The thrower may have been destroyed by now; then the glitch keeps its heading.
        if (thrower != null)
            glitch.view.transform.LookAt(thrower.transform);

        glitch.view.animator.SetTrigger("slip");
        glitch.view.animator.SetBool("slipDazed", true);

        yield return new WaitForSeconds(0.5f);

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.GlitchStatic);

        GameObject hitFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.GlitchHitGroundFxPrefab, true);
        hitFx.transform.position = glitch.view.transform.position;
    }

    private void OnTriggerEnter(Collider other) {
        CSBreadcrumb crumb = other.gameObject.GetComponent<CSBreadcrumb>();
        if (crumb) {
            crumb.Collect(thrower);
            HitEffectAndDestroy();
            return;
        }
    }
}
