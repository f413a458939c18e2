/*
 * Draggable tile for one foo type that puts a new foo into the world. It does so on a tap, on a
 * BuyFooNotification for the type chosen in the add panel, or when dropped outside the panel.
 * Every path goes through AddToScene, which instantiates the type's prefab under the scene and
 * hands its CSScriptableView to the editor at the end of the frame. Dragging and tap placement are
 * refused while the type isn't available.
 */
using System.Collections;
using UnityEngine;

public class CSFooTemplateUI : UIDragDropItem
{
    [SerializeField]
    private CSFooType mFooType;

    [SerializeField]
    private GameObject mFooPrefab;

    public UISprite sprite
    {
        get
        {
            return gameObject.GetComponent<UISprite>();
        }
    }

    public CSFooType fooType
    {
        get { return mFooType; }
        set
        {
            // Setting the type also loads its prefab and sprite name from CSFooConsts.fooData.
            mFooType = value;
            mFooPrefab = CSFooConsts.fooData[mFooType].fooPrefab as GameObject;
            sprite.spriteName = CSFooConsts.fooData[mFooType].fooSprite;
        }
    }

    public CSFooAvailability fooAvail
    {
        get
        {
            return CSFacade.inventoryController.GetFooAvail( fooType );
        }
    }

    private bool mStarted = false;
    protected override void Start()
    {
        // The flag keeps listeners from being added twice if Start runs again, and tells OnDestroy
        // whether there is anything to remove.
        if( !mStarted )
        {
            mStarted = true;
            Messenger.AddListener( CSFacade.StarUpdatedNotification, UpdateSprite );
            Messenger.AddListener( CSFacade.FooPanelOpenNotification, UpdateSprite );
            Messenger.AddListener( CSFacade.BuyFooNotification, UpdateSprite );
            Messenger.AddListener( CSFacade.BuyFooNotification, PlaceFoo );

            base.Start();
        }
    }

    void OnDestroy()
    {
        if( mStarted )
        {
            Messenger.RemoveListener( CSFacade.BuyFooNotification, PlaceFoo );
            Messenger.RemoveListener( CSFacade.BuyFooNotification, UpdateSprite );
            Messenger.RemoveListener( CSFacade.FooPanelOpenNotification, UpdateSprite );
            Messenger.RemoveListener( CSFacade.StarUpdatedNotification, UpdateSprite );
        }
    }

    private void UpdateSprite()
    {
        sprite.spriteName = fooAvail.spriteName;
    }

    private void PlaceFoo()
    {
        // Every template hears a purchase, but only the one matching the add panel's type places a
        // foo.
        if( CSFacade.Global.fooAddPanel.fooType == fooType )
            OnClick();
    }

    void OnClick()
    {
        // If we can't place it, don't show it...
        if( !fooAvail.isAvailable ) return;

        // put it in the world
        var mainCamera = Camera.main;

        // Tap placement puts the foo level with the camera's x, at height 2 on the z = 0 plane.
        Vector3 where = new Vector3( mainCamera.transform.position.x, 2, 0 );

        AddToScene( where );
    }

    private void AddToScene( Vector3 pos )
    {
        GameObject foo = Instantiate( mFooPrefab, pos, Quaternion.identity ) as GameObject;
        foo.transform.parent = CSFacade.Global.processor.scene.transform;

        var animator = foo.GetComponentInChildren<Animator>();
        if( animator != null )
        {
            foo.transform.LookAt( Camera.main.transform, Vector3.up );
        }

        // HAX the focus must get set after the scriptableview has added itself a little bit later
        // it goes into the placeholder since the scriptable model does not exist yet
        StartCoroutine( EditNextFrame( foo.GetComponent<CSScriptableView>() ) );
    }

    private IEnumerator EditNextFrame( CSScriptableView view )
    {
        yield return new WaitForEndOfFrame();
        CSFacade.Global.editorController.EditScriptable( view );
    }

    protected override void StartDragging()
    {
        if( !fooAvail.isAvailable ) return;
        base.StartDragging();
    }

    protected override void OnDragDropStart()
    {
        if( !fooAvail.isAvailable ) return;
        base.OnDragDropStart();
    }

    protected override void OnDragDropRelease( GameObject surface )
    {
        base.OnDragDropRelease( surface );

        // Releasing on nothing, or back on the panel, places nothing.
        if( surface && surface.transform.name != "FooPanel" )
        {
            var fromScreenPos = UICamera.currentCamera.WorldToScreenPoint( transform.position );

            var mainCamera = Camera.main;
            // ScreenToWorldPoint takes z as the distance from the camera, so a camera at z −10
            // gives 10. For a camera facing along +z this targets the z = 0 plane.
            fromScreenPos.z = -mainCamera.transform.position.z;
            Vector3 ourWorldSpace = mainCamera.ScreenToWorldPoint( fromScreenPos );

            // Keeps the drop at or above ground height, so a drop at y −1.3 lands at y 0.
            ourWorldSpace.y = Mathf.Max( 0, ourWorldSpace.y );

            AddToScene( ourWorldSpace );
        }
    }
}
