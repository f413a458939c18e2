/*
 * Scene view of a foo character. On start it picks the animation style for its type, smooths
 * physics with interpolation and starts a blink loop. It can hang below a balloon as a kinematic
 * child and drops free when dragged. On bumps it shows hit effects, and astronauts also bounce and
 * show an event popup.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CSFooView : CSScriptableView 
{
    protected const float mBumpBounceStrength = 0.5f;

    CSBalloon mHoldingBalloon;
    static Vector3 mBalloonOffset = new Vector3(0, -2.5f, 0);

    [SerializeField]
    SkinnedMeshRenderer mFaceRenderer;

    static Vector2 mBlinkOffset = new Vector2(0.375f, 0);
    static float mBlinkDelay = 1.0f/6.0f;

    protected override void Start()
    {
        base.Start();

        // The model's scriptable type is cast to CSFooType to index the per-type data.
        CSFooType fooType = (CSFooType)model.scriptableType;

        animator.SetFloat( "characterType", CSFooConsts.fooData[fooType].animStyle );

        // Interpolation smooths rendered motion between physics steps.
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

        // HAX for playtest
        if( CSFacade.Global && CSFacade.Global.editorController && CSFacade.Global.editorController.isSandbox )
        {
            Collider c = GetComponent<Collider>();
            c.material.dynamicFriction = 0.5f;
            c.material.staticFriction = 0.5f;
            c.material.frictionCombine = PhysicMaterialCombine.Average;
        }

        StartCoroutine(BlinkLoop());
    }

    IEnumerator BlinkLoop()
    {
        // Blinking needs a face renderer with at least two materials; the last two are the ones
        // swapped.
        if (mFaceRenderer == null) yield break;

        int numMaterials = mFaceRenderer.materials.Length;
        if (numMaterials < 2) yield break;

        // The original offsets are captured once so that each blink can restore them.
        Vector2 origEyeOffset1 = mFaceRenderer.materials[numMaterials-1].mainTextureOffset;
        Vector2 origEyeOffset2 = mFaceRenderer.materials[numMaterials-2].mainTextureOffset;
        while(true)
        {
            // Each cycle waits 3 to 5 seconds, then moves both offsets to the blink frame for one
            // sixth of a second (about 0.167 s), then restores them. The loop runs until the
            // coroutine is stopped or the object goes away.
            yield return new WaitForSeconds(Random.Range(3.0f, 5.0f));
            mFaceRenderer.materials[numMaterials-1].mainTextureOffset = mBlinkOffset;
            mFaceRenderer.materials[numMaterials-2].mainTextureOffset = mBlinkOffset;

            yield return new WaitForSeconds(mBlinkDelay);
            mFaceRenderer.materials[numMaterials-1].mainTextureOffset = origEyeOffset1;
            mFaceRenderer.materials[numMaterials-2].mainTextureOffset = origEyeOffset2;
        }
    }

    public bool isGlitch { get { return model.scriptableType == CSScriptableType.Glitch; } }

    public void AttachToBalloon(CSBalloon balloon)
    {
        mHoldingBalloon = balloon;

        // Velocities are cleared before switching to kinematic, so no motion carries over from
        // before the attach.
        if (!GetComponent<Rigidbody>().isKinematic)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().isKinematic = true;
        }

        // Parenting to the balloon makes the foo follow it, hanging 2.5 units below the balloon's
        // origin with its rotation reset.
        transform.parent = balloon.transform;
        transform.localPosition = mBalloonOffset;
        transform.localRotation = Quaternion.identity;

        animator.SetBool("dragging", true);
    }

    public void DetachFromBalloon(CSBalloon balloon)
    {
        mHoldingBalloon = null;

        transform.parent = CSFacade.Global.processor.scene.transform;
        animator.SetBool("dragging", false);

        // Going back to non-kinematic hands the foo to physics again at its current position under
        // the scene root.
        GetComponent<Rigidbody>().isKinematic = false;
    }

    protected override void OnDragStart()
    {
        // A foo held by a balloon is first released from it, with the balloon told, so the drag
        // starts from a free body.
        if (mHoldingBalloon)
        {
            mHoldingBalloon.FooRemovedExternally();
            DetachFromBalloon(mHoldingBalloon);
        }

        base.OnDragStart();
    }

    public override void ShowBumpEffect(Vector3 collisionPosition, Vector3 relativeVelocity, bool eventHandled)
    {
        // spawn POW for all bumps
        if(relativeVelocity.sqrMagnitude > 1.4f)
        {
            // Only bumps with a squared relative speed above 1.4, about 1.18 units per second, get
            // the effect and sound; for example, (1, 1, 0) has 2 and qualifies.
            GameObject fx = CFX_SpawnSystem.GetNextObject( CSFacade.Global.fxSpawner.BumpFxPrefab, true );
            fx.transform.position = collisionPosition;
            CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.Bump);
        }

        // this is where we handle unique character reactions to bumps
        if (model.scriptableType == CSScriptableType.Astronaut)
        {
            animator.SetTrigger("bumped");

            Rigidbody bumpedRigidBody = GetComponent<Rigidbody>();

            // A fixed velocity change of 0.5 along the normalized relative velocity bounces the
            // astronaut regardless of impact strength; a zero relative velocity normalizes to zero
            // and gives no bounce.
            Vector3 bumpVelocity = relativeVelocity.normalized * mBumpBounceStrength;

            bumpedRigidBody.AddForce(bumpVelocity, ForceMode.VelocityChange);

            // pup up event notification
            if(eventHandled)
            {
                // The popup appears only when the bump was handled as an event.
                StartCoroutine( SpawnEventPopup( CSEventType.BumpObject, collisionPosition ) );
            }
        }

        // pass it along; I would make this a function but unity messes up stack traces for virtual methods
        base.ShowBumpEffect(collisionPosition, relativeVelocity, eventHandled);
    }

    private IEnumerator SpawnEventPopup( CSEventType eventType, Vector3 position )
    {
        // The popup prefab is loaded from Resources by path on each call.
        GameObject eventTile = Instantiate<GameObject>( Resources.Load<GameObject>( "GUI/EventTilePopup" ) );
        GameObject icon = eventTile.transform.Find( "Icon" ).gameObject;
        UISprite iconSprite = icon.GetComponent<UISprite>();
        if( iconSprite )
        {
            iconSprite.spriteName = CSEventView.EventIcons[eventType];
        }

        UISpriteAnimation iconAnim = icon.GetComponent<UISpriteAnimation>();
        if( iconAnim )
        {
            iconAnim.namePrefix = CSEventView.EventIcons[eventType];
        }

        eventTile.transform.position = position;
        // Rises 100 units in local y over 0.4 s while punching its scale.
        eventTile.transform.DOLocalMoveY( 100, 0.4f ).SetEase( Ease.OutQuad );
        eventTile.transform.DOPunchScale( new Vector3( 0.2f, 0.2f, 0.2f ), 0.6f, 0, 0.5f );

        UISprite eventSprite = eventTile.GetComponent<UISprite>();
        eventSprite.color = CSCodeEditorUI.EventColors[eventType];
        eventSprite.alpha = 0;

        // sequence: fade in, wait, fade out
        var fadeSequence = DOTween.Sequence();
        // Alpha starts at 0, fades in over 0.5 s, holds for 1.5 s and fades out over 0.5 s, 2.5 s
        // in all, so the popup is already invisible when it is destroyed at 3 s.
        fadeSequence.Append( DOTween.To( () => eventSprite.alpha, x => eventSprite.alpha = x, 1, 0.5f ) );
        fadeSequence.Append( DOTween.To( () => eventSprite.alpha, x => eventSprite.alpha = x, 0, 0.5f ).SetDelay( 1.5f ) );

        yield return new WaitForSeconds( 3.0f );
        Destroy( eventTile );
    }
}
