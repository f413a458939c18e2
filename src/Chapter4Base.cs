/*
 * Chapter 4 mission scene with zero gravity and a scripted astronaut intro. Awake stops every
 * portal. Start runs a coroutine that moves the astronaut from the ship's port into the ship's
 * portal and shrinks it. A "CutsceneComplete" message starts a second coroutine, which opens the
 * portals and emits the astronaut. The mAstronautLeftShip flag links the two, so the emission
 * waits for the ship sequence to end even if the cutscene finishes first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Chapter4Base : MissionSceneController
{
    public GameObject AstronautFoo;

    public override int chapter
    {
        get
        {
            return 4;
        }
    }

    public CSSpaceShip SpaceShip;
    public CSSpacePortal AstronautPortal;
    public CSSpacePortal[] LevelPortals;

    private bool mAstronautLeftShip = false;

    protected override void Awake()
    {
        this.Gravity = Vector3.zero;

        base.Awake();

        AstronautPortal.StopPortal();
        AstronautPortal.DisableCollider();
        foreach (var portal in LevelPortals)
        {
            portal.StopPortal();
        }
    }

    protected override Bounds GetClampBounds()
    {
        // The clamp area is centred at (0, 2, 0) with size 60 by 12, so x spans -30 to 30 and y
        // spans -4 to 8.
        return new Bounds(new Vector3(0f, 2f, 0f), new Vector3(60f, 12f, 0f));
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(AstronautFromShipToPortal());
        Messenger.AddListener("CutsceneComplete", AstronautEnterLevel);
    }

    void AstronautEnterLevel()
    {
        StartCoroutine(AstronautEnterLevelSequence());
    }

    IEnumerator AstronautFromShipToPortal()
    {
        // Waiting until the end of the first frame places the astronaut after that frame's other
        // updates have run.
        yield return new WaitForEndOfFrame();
        AstronautFoo.transform.position = SpaceShip.port.transform.position;
        yield return new WaitForSeconds(0.4f);
        SpaceShip.OpenWindow();
        yield return new WaitForSeconds(0.4f);
        // Each wait matches the tween it follows (1.5 s for the move, 0.8 s for the shrink), so
        // every step starts as the previous tween ends.
        AstronautFoo.transform.DOMove(SpaceShip.portal.transform.position, 1.5f);
        yield return new WaitForSeconds(1.5f);
        SpaceShip.CloseWindow();
        AstronautFoo.transform.DOScale(new Vector3(0.001f, 0.001f, 0.001f), 0.8f);
        yield return new WaitForSeconds(0.8f);
        mAstronautLeftShip = true;
    }

    IEnumerator AstronautEnterLevelSequence()
    {
        // Polls once per frame until the ship sequence sets the flag.
        while(!mAstronautLeftShip)
        {
            yield return null;
        }

        AstronautPortal.OpenPortal();
        foreach (var portal in LevelPortals)
        {
            portal.OpenPortal();
        }
        yield return new WaitForSeconds(0.2f);
        AstronautPortal.EmitObject(AstronautFoo.gameObject);
        yield return new WaitForSeconds(0.5f);
        AstronautPortal.ClosePortal();
    }
}
