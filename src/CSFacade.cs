using UnityEngine;
using System;

/// <summary>
/// CSFacade encapsulates all of the controller interfaces that are
/// used by the application. It provides access to
/// the scene environment, etc. from everywhere in your project.
/// </summary>
public class CSFacade : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently woken facade. MissionFacade and StudioFacade set it too,
	/// since they inherit Awake.
	/// </summary>
	public static CSFacade Global;

	// --------------------------> Notifications
	/// <summary>
	/// Execution completed notification.  Used by the CSCodeEditorUI
	/// to communicate to the CSProcessor that code execution is completed.
	/// </summary>
	public static string ExecutionCompletedNotification = "ExecutionCompletedNotification";
	
	/// <summary>
	/// Player hit star notification.  It is passed by the CSUnitController
	/// when the player hits a star.  It's subscribed by all models and forwarded
	/// to the CSInventoryController
	/// </summary>
	public static string PlayerHitStarNotification = "PlayerHitStarNotification";	
		
	/// <summary>
	/// Mission completed notification.  Sent by CSStateMachine when 
	/// star is collected, and the mission is successfully completed.
	/// </summary>
	public static string MissionCompleteNotification = "MissionComplete";
	
	
	/// <summary>
	/// Coin updated notification.  Issued by the CSInventoryController
	/// whenever the value of number coins is updated
	/// </summary>
	public static string CoinUpdatedNotification = "CoinUpdatedNotification";
	
	/// <summary>
	/// Coin collected notification.  Send by the CoinModel to
	/// the CSCoinController when a coin is Collected.
	/// </summary>
	public static string CoinCollectedNotification = "CoinCollectedNotification";	
	
	/// <summary>
	/// Star updated notification.  Issued by the CSInventorController
	/// when the total number of stars is updated
	/// </summary>
	public static string StarUpdatedNotification = "StarUpdatedNotification";
	

	/// <summary>
	/// Foo panel open notification.  used to communicate to all foos to be ready for 
	/// another foo to be added or to replace the current one
	/// </summary>
	public static string FooPanelOpenNotification = "FooPanelOpenNotification";

	/// <summary>
	/// Foo panel close notification.
	/// </summary>
	public static string FooPanelCloseNotification = "FooPanelCloseNotification";

	/// <summary>
	/// Buy foo notification.  Issued by the fooAddPanelUI when a 
	/// foo type is request to be bought
	/// </summary>
	public static string BuyFooNotification = "BuyFooNotification";	

	/// <summary>
	/// Message names. Renaming one silently disconnects any listener registered under the old
	/// string.
	/// </summary>
	public static string CommandExecutedNotification = "CommandExecutedNotification";

	public static string EventExecutedNotification = "EventExecutedNotification";

	public static string PlayerHealthNotification = "PlayerHealthNotification";

	public static string PlayerDamageNotification = "PlayerDamageNotification";
	
	private static CSInventoryController mInventoryController;
	/// <summary>
	/// Gets the inventory controller.
	/// </summary>
	/// <value>
	/// The inventory controller.
	/// </value>
	public static CSInventoryController inventoryController
	{
		get 
		{
			// Created on first access. Because the field is static, the one instance outlives
			// scene loads.
			if ( mInventoryController == null )
			{
				mInventoryController = new CSInventoryController();
			}
			return mInventoryController;
		}
	}

	private static CSInventoryManagerController mInventoryManagerController;
	/// <summary>
	/// Gets the inventory manager controller.
	/// </summary>
	/// <value>
	/// The inventory manager controller.
	/// </value>
	public static CSInventoryManagerController inventoryManagerController
	{
		get 
		{
			// Lazily created and shared in the same way as inventoryController.
			if ( mInventoryManagerController == null )
			{
				mInventoryManagerController = new CSInventoryManagerController();
			}
			return mInventoryManagerController;
		}
	}
	
	/// <summary>
	/// The dev cheat panel.
	/// </summary>
	public CSDevCheatUI devCheatPanel;
	
	/// <summary>
	/// The foo panel.
	/// </summary>
	public CSFooPanelUI fooPanel;
	
	/// <summary>
	/// The foo add panel.
	/// </summary>
	public CSFooAddPanel fooAddPanel;
	
	/// <summary>
	/// The code editor.
	/// </summary>
	public CSCodeEditorUI codeEditor;
	
	public CSEditorController editorController;
	
	/// <summary>
	/// The code library.
	/// </summary>
	public CSCodeLibraryUI codeLibrary;
	
	/// <summary>
	/// The processor.
	/// </summary>
	public CSProcessor processor;
	
	/// <summary>
	/// The FX spawner prefab. run off of the facade's audiosource.
	/// </summary>
	public GameObject fxSpawnerPrefab;
	
	/// <summary>
	/// The FXS pawner.
	/// </summary>
	public CSFxLibrary fxSpawner;
	
	/// <summary>
	/// The UI.
	/// </summary>
	public UIRoot uiRoot;
	
	/// <summary>
	/// The UI camera.
	/// </summary>
	public Camera uiCamera;
	
	/// <summary>
	/// The tutorial panel.
	/// </summary>
	public UIPanel tutorialPanel;
	
	/// <summary>
	/// The game state controller.
	/// </summary>
	public CSGameStateController gameStateController;

	/// <summary>
	/// Filled in Awake from this object; PlayOneShot plays through it.
	/// </summary>
	public AudioSource audioSource;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake ()
	{
		// Assigned first, so everything after this line can reach the facade.
		Global = this;
		
		// Awake requires an object named "UI Root" with a child "UICamera", plus an object named
		// "GameStateController". If any is missing, it throws here.
		uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
		
		uiCamera = uiRoot.transform.Find("UICamera").GetComponent<Camera>();
		
		gameStateController = GameObject.Find("GameStateController").GetComponent<CSGameStateController>();
				
		// Find the tutorial panel if it exists
		Transform t = uiRoot.transform.Find("TutorialPanel");
		// The tutorial panel is optional; tutorialPanel stays unset in scenes without one.
		if(t)
		{
			tutorialPanel = t.GetComponent<UIPanel>();
		}
		
		// We don't want to instantiate an instance each time it's levels loads, 
		// we want to have a unique instance and within the instance we need to 
		// declare a static spawner instance so we can access functions in 
		// CSFxLibrary.cs (this helps access members global or otherwise).
		var spawner = GameObject.Find("FXSpawner(Clone)");
		// Unity names instantiated copies "<prefab name>(Clone)". An existing spawner is reused
		// only when that name matches, which avoids a second copy.
		if(spawner == null)
		{
			spawner =  (GameObject)Instantiate(this.fxSpawnerPrefab);	
		}
		this.fxSpawner = spawner.GetComponent<CSFxLibrary>();
		
		audioSource = this.GetComponent<AudioSource>();

		// Screen.dpi is 0 when the device reports no value; NGUI's thresholds are then left as
		// they are.
		if ( Screen.dpi > 0 )
		{
			// At least 40 pixels, or a third of an inch on denser screens. For example, 326 dpi
			// gives about 108.7 pixels and 90 dpi gives 40.
			var dragThreshold = Mathf.Max (40f, Screen.dpi / 3f);
			uiCamera.GetComponent<UICamera>().touchDragThreshold = dragThreshold;						
			uiCamera.GetComponent<UICamera>().touchClickThreshold = dragThreshold;						
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start ()
	{

		// Start runs after every Awake, so the panels refresh against an inventory that is already
		// set up.
		if ( codeLibrary)
		{	
			codeLibrary.RefreshInventory();
		}
		
		if ( fooPanel )
		{
			fooPanel.RefreshInventory();
		}
	}
	
	/// <summary>
	/// Plas the one shot.
	/// </summary>
	/// <param name="audioClipName">Audio clip name.</param>
	public void PlayOneShot( string audioClipName )
	{
		// Play the sound
		AudioClip loadedClip = Resources.Load<AudioClip>(audioClipName);
		
		// play audio, one shot
		this.audioSource.PlayOneShot(loadedClip);
		
		
		
		
	}

	// Update is called once per frame
	public void Update ()
	{
		// in the editor, issue debug keys
		if(Application.isEditor)
		{
			// Editor-only debug keys. They form an else-if chain, so at most one acts per frame.
			if ( Input.GetKeyDown(KeyCode.U))
			{
				// unlock all the things
				inventoryController.UnlockAll();
				if ( codeLibrary)
				{	
					codeLibrary.RefreshInventory();
				}
			}
			else if ( Input.GetKeyDown(KeyCode.S))
			{
				// debug, mimic a star collection action
				inventoryController.StarCollected(1);
			}
			else if ( Input.GetKeyDown(KeyCode.C))
			{
				// simulate coin collection
				inventoryController.CoinCollected( 1 );
			}
			else if ( Input.GetKeyDown(KeyCode.P))
			{
				System.DateTime time = System.DateTime.Now;
				
				// Tick counts give each capture a distinct file name, so screenshots don't
				// overwrite each other.
				string timestamp = time.Ticks.ToString();
				
				// A supersize of 4 saves the image at four times the screen resolution.
				Application.CaptureScreenshot("Screenshot_" + timestamp + ".png", 4);
			}

		}
	}
}
