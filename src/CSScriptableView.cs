/*
 * Drives a scene object in the editor or sandbox. It relays clicks and drags to the global facade,
 * the editor controller and its CSScriptableController, and copies Rigidbody motion into the
 * Animator after each frame. OnDragStart records a screen depth and a grab offset and makes the
 * Rigidbody kinematic. Update then calls DragUpdate every frame while mDragging is set, until
 * OnDragEnd or CancelDrag clears it. DisplayShout builds one shout bubble under the UI Root on
 * first use, retweens it on each later call, and OnDestroy removes it. DoBlink and Reset share
 * mBlinkCoroutine so a running blink can be stopped.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class CSScriptableView : MonoBehaviour {
    public CSScriptableModel model;
    public GameObject ShoutPrefab;
    /// <summary>
    /// Shout bubble created on first DisplayShout under "UI Root", reused afterwards, and destroyed
    /// in OnDestroy.
    /// </summary>
    private GameObject mShoutGO; 

    /// <summary>
    /// Screen position of the object when a drag starts; only its z (the depth) is reused, so the
    /// pointer maps back onto the object's plane.
    /// </summary>
    private Vector3 mDragScreenPoint;
    /// <summary>
    /// World offset from the pointer to the object at drag start, so the grabbed point stays under
    /// the pointer instead of the object jumping to it.
    /// </summary>
    private Vector3 mDragOffset;

    /// <summary>
    /// Kept so each new shout can kill the previous fade sequence and scale tween before starting
    /// its own.
    /// </summary>
    private Sequence mShoutColorTween;
    private Tweener mShoutScaleTween;

    /// <summary>
    /// When true, DragUpdate snaps x and y to whole units; set in Start from
    /// editorController.isStudio.
    /// </summary>
    protected bool mGrid = false;

    /// <summary>
    /// Filled in Start; while null, SetRenderers does nothing.
    /// </summary>
    SkinnedMeshRenderer[] childRenderers;
    public bool isInvincible = false;

    private bool mDragging = false;
    protected Animator mAnimator;
    protected CSScriptableController mController;
    [HideInInspector]
    public bool clickEnabled = true;
    public bool dragging {
        get {
            return mDragging;
        }
    }

    public Animator animator {
        get {
            return mAnimator;
        }
    }

    public CSScriptableController controller {
        get {
            return mController;
        }
    }

    /// <summary>
    /// Caches the controller and the first Animator found in children; a Collider must be on this
    /// object, and its contact offset is reduced to 0.001.
    /// </summary>
    protected virtual void Awake() {
        mController = GetComponent<CSScriptableController>();
        mAnimator = GetComponentInChildren<Animator>();
        Collider collider = GetComponent<Collider>();
        collider.contactOffset = 0.001f;
    }

    /// <summary>
    /// Base erase only marks the scene dirty; subclasses can override.
    /// </summary>
    public virtual void Erase() {
        CSFacade.Global.processor.scene.IsDirty = true;
    }

    /// <summary>
    /// Studio click handling picked by editor state: Play sends a tap event to the processor, Move
    /// and Draw play a touch sound and open the object for editing if its controller is editable,
    /// Erase calls Erase, and other states do nothing. The cast assumes the editor controller is a
    /// StudioEditorController.
    /// </summary>
    public virtual void HandleClick() {
        StudioEditorState state = (CSFacade.Global.editorController as StudioEditorController).state;

        switch (state) {
            case StudioEditorState.Play:
                CSFacade.Global.processor.HandleEvent(controller, new CSTapEventModel());
                break;
            case StudioEditorState.Move:
            case StudioEditorState.Draw:
                if (controller.editable) {
                    CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.TouchEventClip);
                    CSFacade.Global.editorController.EditScriptable(this);
                }
                break;
            case StudioEditorState.Erase:
                Erase();
                break;
        }
    }

    private void SetRenderers(bool shouldShow) {
        if (childRenderers == null)
            return;

        for (int i = 0, size = childRenderers.Length; i < size; i++) {
            SkinnedMeshRenderer renderer = childRenderers[i];
            renderer.enabled = shouldShow;
        }
    }

    /// <summary>
    /// Hides, waits 0.2 s, shows, waits 0.2 s, and repeats while time remains, then leaves
    /// renderers shown. The time is checked only at the start of each cycle; with BlinkTime 2 s
    /// that gives about five cycles of 0.4 s.
    /// </summary>
    private IEnumerator Blink(float waitTime) {
        float endTime = Time.time + waitTime;
        while (Time.time < endTime) {
            SetRenderers(false);
            yield return new WaitForSeconds(0.2f);
            SetRenderers(true);
            yield return new WaitForSeconds(0.2f);
        }
        SetRenderers(true);
    }

    /// <summary>
    /// Stops a blink started by DoBlink, cancels the controller's death sequence, reactivates the
    /// object and forces renderers on, so it stays visible even if stopped mid-blink.
    /// </summary>
    public void Reset() {
        if (mBlinkCoroutine != null) {
            StopCoroutine(mBlinkCoroutine);
        }

        controller.CancelDeathSequence();
        gameObject.SetActive(true);
        SetRenderers(true);
    }

    /// <summary>
    /// The coroutine is stored so Reset can stop it; calling again before it ends starts a second
    /// one, and only the latest is kept.
    /// </summary>
    public void DoBlink() {
        mBlinkCoroutine = Blink(BlinkTime);
        StartCoroutine(mBlinkCoroutine);
    }

    protected virtual void Start() {

        // Gathered here rather than in Awake, so blinking before Start has no visible effect.
        childRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        // Grid snapping is on only in the studio; with no global facade it stays off.
        mGrid = CSFacade.Global != null ? CSFacade.Global.editorController.isStudio : false;
        SetRenderers(true);
    }

    void Update() {
        if (mDragging) {
            DragUpdate();
        }
    }

    /// <summary>
    /// Sends the Animator the absolute horizontal speed, the signed vertical speed and the grounded
    /// flag; skipped unless animator, controller and Rigidbody all exist.
    /// </summary>
    void LateUpdate() {
        Rigidbody rb = GetComponent<Rigidbody>();

        float x_velocity = 0.0f;

        if(mAnimator != null && mController != null && rb != null) {
            x_velocity = Mathf.Abs(rb.velocity.x);
            mAnimator.SetFloat("XVelocity", x_velocity);
            mAnimator.SetFloat("YVelocity", rb.velocity.y);
            mAnimator.SetBool("Grounded", mController.IsGrounded());
        }
    }

    /// <summary>
    /// Length in seconds that DoBlink passes to Blink.
    /// </summary>
    private static float BlinkTime = 2.0f;

    private Transform mShoutTransform;

    private IEnumerator mBlinkCoroutine;

    /// <summary>
    /// Shows a bubble whose sprite is chosen by shoutParamIndex, placed above the object and
    /// animated in, then out.
    /// </summary>
    public void DisplayShout(int shoutParamIndex) {
        // This is a hack instead of using a pivot.
        if (mShoutTransform == null) {
            mShoutTransform = new GameObject("ShoutLocator").transform;
            mShoutTransform.parent = transform;
        }

        // The locator is moved to the top-centre of the collider's bounds, at the object's own z.
        Bounds bounds = GetComponent<Collider>().bounds;

        mShoutTransform.position = new Vector3(
            bounds.center.x,
            bounds.max.y,
            transform.position.z
        );

        // Built once; its NGUI anchors follow mShoutTransform, spanning 60 units to each side and
        // 100 units up from the locator.
        if (mShoutGO == null) {
            GameObject uiRoot = GameObject.Find("UI Root");
            mShoutGO = NGUITools.AddChild(uiRoot, ShoutPrefab);

            UISprite sprite = mShoutGO.GetComponent<UISprite>();
            sprite.SetAnchor(mShoutTransform);
            sprite.leftAnchor.absolute = -60;
            sprite.rightAnchor.absolute = 60;
            sprite.bottomAnchor.absolute = 0;
            sprite.topAnchor.absolute = 100;
        }

        CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Shout);

        // The index must be valid for ShoutChoices; its Value becomes the sprite name on the
        // bubble's first child.
        string ShoutMessage = CSParameterChoices.ShoutChoices[shoutParamIndex].Value;

        GameObject child = mShoutGO.transform.GetChild(0).gameObject;
        child.GetComponent<UISprite>().spriteName = ShoutMessage;

        // Killing the old tweens lets a repeated shout restart cleanly rather than compete with a
        // fade still running.
        if (mShoutColorTween != null) {
            mShoutColorTween.Kill();
        }

        if (mShoutScaleTween != null) {
            mShoutScaleTween.Kill();
        }

        UISprite shoutSprite = mShoutGO.GetComponent<UISprite>();
        shoutSprite.alpha = 0;

        float time = 0.3f;

        mShoutColorTween = DOTween.Sequence();
        // Fades in over 0.3 s, then after a 3 s delay fades out over 0.3 s, about 3.6 s in all.
        mShoutColorTween.Append(DOTween.To(() => shoutSprite.alpha, x => shoutSprite.alpha = x, 1f, time));
        mShoutColorTween.Append(DOTween.To(() => shoutSprite.alpha, x => shoutSprite.alpha = x, 0f, time).SetDelay(3f));

        // Scale starts at zero and bounces up to one over the same 0.3 s.
        mShoutGO.transform.localScale = Vector3.zero;

        mShoutScaleTween = mShoutGO.transform.DOScale(Vector3.one, time)
            .SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// The bubble lives under the UI Root, not under this object, so it is removed here; its tweens
    /// are killed first so they stop writing to the sprite.
    /// </summary>
    public virtual void OnDestroy() {
        if (mShoutGO != null) {
            mShoutColorTween.Kill();
            mShoutScaleTween.Kill();

            NGUITools.Destroy(mShoutGO);
        }
    }

    /// <summary>
    /// Decides whether drags act on this object. In the studio the selected object may always be
    /// dragged, and any object may in Draw state. Outside the studio it needs sandbox mode and a
    /// draggable controller. With no global facade the answer is false.
    /// </summary>
    protected virtual bool interactionAllowed() {
        if (CSFacade.Global == null)
            return false;

        if (CSFacade.Global.editorController.isStudio) {
            if (CSFacade.Global.editorController.Selected != null && CSFacade.Global.editorController.Selected.gameObject == gameObject) {
                return true;
            } else {
                StudioEditorState state = (CSFacade.Global.editorController as StudioEditorController).state;
                return state == StudioEditorState.Draw;
            }
        } else {
            return CSFacade.Global && CSFacade.Global.editorController.isSandbox && controller.draggable;
        }
    }

    /// <summary>
    /// NGUI click entry. In the studio it defers to HandleClick. Elsewhere an editable object sends
    /// a tap event if it is already selected and becomes selected otherwise. A non-editable glitch
    /// object plays a static sound, triggers "zap" and spawns a ground-hit effect at its position.
    /// </summary>
    protected virtual void OnClick() {
        if (CSFacade.Global == null)
            return;

        if (!clickEnabled)
            return;

        if (CSFacade.Global.editorController.isStudio) {
            HandleClick();
        } else {
            if (controller.editable) {
                if (CSFacade.Global.editorController.Selected == this) {
                    CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.TouchEventClip);
                    CSFacade.Global.processor.HandleEvent(controller, new CSTapEventModel());
                } else {
                    CSFacade.Global.editorController.EditScriptable(this);
                }
            } else if (controller.isGlitch) {
                CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.GlitchStatic);
                animator.SetTrigger("zap");
                GameObject fx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.GlitchHitGroundFxPrefab);
                fx.transform.position = this.transform.position;

            }
        }
    }

    /// <summary>
    /// Starts a drag only when interactionAllowed holds. The offset is computed at the object's
    /// saved screen depth, so DragUpdate keeps the grab point under the pointer. A non-kinematic
    /// Rigidbody is stopped and made kinematic so physics does not fight the drag.
    /// </summary>
    protected virtual void OnDragStart() {
        if (interactionAllowed()) {
            CSFacade.Global.processor.scene.IsDirty = true;
            controller.NotBored();

            mDragging = true;
            CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.TouchEventClip);
            mDragScreenPoint = Camera.main.WorldToScreenPoint(transform.position);
            mDragOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, mDragScreenPoint.z));

            if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().isKinematic) {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().angularVelocity = Vector3.zero;            
                GetComponent<Rigidbody>().isKinematic = true;
            }

            if (animator) {
                animator.SetBool("dragging", true);
            }
        }   
    }

    /// <summary>
    /// Maps the pointer to world space at the saved depth and adds the grab offset. It snaps to
    /// whole units in grid mode, keeps y at 0 or above, sets z to 0, and clamps to CSTouchControl's
    /// bounds. For example, (2.6, -0.4) in grid mode becomes (3, 0) before clamping.
    /// </summary>
    void DragUpdate() {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, mDragScreenPoint.z);
        Vector3 curWorldPos = Camera.main.ScreenToWorldPoint(curScreenPoint);
        Vector3 curPosition = curWorldPos + mDragOffset;

        if (mGrid) {
            curPosition.x = Mathf.RoundToInt(curPosition.x);
            curPosition.y = Mathf.RoundToInt(curPosition.y);
        }

        curPosition.y = Mathf.Max(0, curPosition.y);
        curPosition.z = 0;

        CSTouchControl.clampMaxOffset(ref curPosition);
    
        // Outside the studio a Rigidbody is moved through MovePosition; in the studio, or with no
        // Rigidbody, the transform is set directly.
        if (GetComponent<Rigidbody>()) {
            if (CSFacade.Global && !CSFacade.Global.editorController.isStudio) {
                GetComponent<Rigidbody>().MovePosition(curPosition);
            } else {
                transform.position = curPosition;
            }
        } else {
            transform.position = curPosition;
        }
    }

    /// <summary>
    /// Ends a drag with no delete check and sets any Rigidbody to non-kinematic.
    /// </summary>
    public void CancelDrag() {
        mDragging = false;

        if (animator) {
            animator.SetBool("dragging", false);
        }

        if (GetComponent<Rigidbody>()) {
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    /// <summary>
    /// Does nothing unless a drag is active. If interaction is still allowed, it stops the drag. A
    /// downward flick near the floor then deselects the object and deletes it with an effect and a
    /// sound; otherwise, outside the studio, physics resumes.
    /// </summary>
    private void OnDragEnd() {
        if (!mDragging)
            return;

        if (interactionAllowed()) {
            controller.NotBored();

            CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.DeleteCode);

            mDragging = false;

            if (animator) {
                animator.SetBool("dragging", false);
            }

            if (DragDeleteDetected()) {
                CSFacade.Global.editorController.DeselectScriptable();

                GameObject fx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.DeleteFxPrefab);
                fx.transform.position = transform.position;
                CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.DeleteCode);
                // Deactivated first so it vanishes at once, since Destroy only takes effect at the
                // end of the frame.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }  else if (CSFacade.Global && !CSFacade.Global.editorController.isStudio && GetComponent<Rigidbody>()) {
                GetComponent<Rigidbody>().isKinematic = false;
            }
        }
    }

    /// <summary>
    /// Applies only in sandbox mode outside the studio. The touch's total drag must go more than
    /// 100 downward and be more vertical than horizontal, and the object must sit at y 0.5 or
    /// lower. For example, a delta of (30, -150) at y 0.2 deletes, but (120, -110) does not.
    /// </summary>
    private bool DragDeleteDetected() {
        if (!CSFacade.Global.editorController.isSandbox)
            return false;

        if (CSFacade.Global.editorController.isStudio)
            return false;

        
        Vector2 dragDelta = UICamera.currentTouch.totalDelta;
        bool dragDown = dragDelta.y < -100.0f 
            && Mathf.Abs(dragDelta.x) < Mathf.Abs(dragDelta.y);
        bool bottomHalf = transform.position.y <= 0.5f;

        return dragDown && bottomHalf;
    }

    /// <summary>
    /// Empty hook; subclasses override it to show an effect at the collision.
    /// </summary>
    public virtual void ShowBumpEffect(Vector3 collisionPosition, Vector3 relativeVelocity, bool eventHandled) {

    }

    /// <summary>
    /// Passes an iTween completion callback on to the given command controller.
    /// </summary>
    public void iTweenOnCompleted(CSCommandController commandController) {
        commandController.iTweenOnCompleted();
    }

    /// <summary>
    /// Reads nine floats in order (position x, y, z, then Euler angles, then local scale), so the
    /// list needs at least nine entries.
    /// </summary>
    public void ApplyPosHprScale(List<float> posHprScale) {
        this.transform.position = new Vector3(posHprScale[0], posHprScale[1], posHprScale[2]);
        this.transform.eulerAngles = new Vector3(posHprScale[3], posHprScale[4], posHprScale[5]);
        this.transform.localScale = new Vector3(posHprScale[6], posHprScale[7], posHprScale[8]);
    }
}
