/*
 * A physics balloon that drifts on a simulated wind, carries at most one foo, and pops on click.
 * FixedUpdate pushes its rigidbody each step. OnTriggerEnter latches the first touching foo into
 * mFoo; Pop detaches that foo and OnDestroy destroys it. Inflate blocks attachment until its scale
 * tween calls InflateComplete.
 */
using UnityEngine;

public class CSBalloon : MonoBehaviour {
    private static Vector3 BalloonScale = new Vector3(0.8f, 0.8f, 0.8f);

    private CSFooView mFoo;

    private static Vector3 RightWind = new Vector3(0.25f, 0, 0);
    private static Vector3 LeftWind = new Vector3(-0.25f, 0, 0);

    /// <summary>
    /// Vector3 is a struct, so this is a copy; the Set call in FixedUpdate changes only this field,
    /// not the static winds.
    /// </summary>
    private Vector3 mCurrentWind = RightWind;

    /// <summary>
    /// Starts true so a balloon placed without Inflate accepts a foo at once; Inflate clears it
    /// until InflateComplete runs.
    /// </summary>
    private bool mInflated = true;

    private void Start() {
        CSFacade.Global.processor.scene.AddProp(gameObject);
    }

    private void FixedUpdate() {
        // switch winds when touching screen boundaries
        if (transform.position.x < CSTouchControl.ClampBounds.min.x) {
            mCurrentWind = RightWind;
        } else if (transform.position.x > CSTouchControl.ClampBounds.max.x) {
            mCurrentWind = LeftWind;
        }

        // simulate up and down winds
        mCurrentWind.Set(mCurrentWind.x, Mathf.Sin(CSProcessor.simTime * 0.25f) * 0.1f, 0);

        // The vertical wind set above ranges from -0.1 to 0.1; near simTime 6.28 it peaks at 0.1.
        // Between the bounds the horizontal wind keeps its last direction.
        GetComponent<Rigidbody>().AddForce(mCurrentWind, ForceMode.Force);
    }

    private void OnCollisionEnter(Collision other) {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.BalloonManipulate), transform.position);
    }

    private void OnTriggerEnter(Collider other) {
        // Only the first foo attaches; later touches are ignored until Pop or FooRemovedExternally
        // clears mFoo.
        if (mFoo) return;
        if (!mInflated) return; // ignore collisions until it has inflated

        CSFooController foo = other.gameObject.GetComponent<CSFooController>();
        if (foo) {
            if (foo.view.dragging) {
                foo.view.CancelDrag();
            }

            mFoo = foo.view as CSFooView;
            mFoo.AttachToBalloon(this);
        }
    }

    private void OnDragStart() {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.BalloonManipulate), transform.position);
    }

    private void OnClick() {
        Pop();
    }

    public void Inflate() {
        mInflated = false;

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.BalloonInflate), transform.position);

        // Z position stays free during the tween; InflateComplete adds FreezePositionZ.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX
            | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        // Over 1 second the balloon grows from 0.1 to 0.8 and rises to y 1.6, keeping its x;
        // iTween then calls InflateComplete by name.
        iTween.ScaleTo(gameObject, iTween.Hash("time", 1.0f, "scale", BalloonScale,
                                               "easetype", "easeInOutQuad", "onComplete", "InflateComplete"));
        Vector3 pos = new Vector3(transform.position.x, 1.6f, 0);
        iTween.MoveTo(gameObject, iTween.Hash("time", 1.0f, "position", pos,
                                              "easetype", "easeInOutQuad"));
    }

    private void InflateComplete() {
        mInflated = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX
            | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    }

    public void Pop() {
        GameObject fxGO = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.DeleteFxPrefab, true);
        fxGO.transform.position = transform.position;

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.BalloonPop), transform.position);

        if (mFoo) {
            mFoo.DetachFromBalloon(this);
            // Clearing mFoo before Destroy keeps OnDestroy from destroying the foo just detached.
            mFoo = null;
        }
        Destroy(gameObject);
    }

    private void OnDestroy() {
        if (mFoo) {
            Destroy(mFoo.gameObject);
            mFoo = null;
        }
    }

    public void FooRemovedExternally() {
        // Drops the reference so OnDestroy will not destroy that foo and a new foo may attach.
        mFoo = null;
    }
}
