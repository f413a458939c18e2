/*
 * Switches the studio level editor between editing and playing. Play stores a reset checkpoint,
 * hides the edit tools and, when objects tagged Goal exist, runs a camera sequence over them
 * before CameraSequenceCallback hands the camera and movement back; Pause undoes this and, unless
 * the level is loaded in public mode, returns to the move tool. Messenger notifications for star
 * hits, health and damage drive heart animations into the health bar and open the end-of-level
 * panel. While paused, a coroutine saves a dirty level every 60 seconds, and mState tracks the
 * current edit tool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class StudioEditorController : CSEditorController {
  /// <summary>
  /// Names broadcast through Messenger whenever the tool state actually changes; listeners
  /// subscribe using these same strings.
  /// </summary>
  public static string EventChangeToDrawState = "EventChangeToDrawState";
  public static string EventChangeToMoveState = "EventChangeToMoveState";
  public static string EventChangeToEraseState = "EventChangeToEraseState";
  public static string EventChangeToPlayState = "EventChangeToPlayState";

  /// <summary>
  /// UpdateStateButtons paints the current tool's button white and the other tool's button with the
  /// inactive tint.
  /// </summary>
  private static Color ActiveModeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
  private static Color InactiveModeColor = new Color(0.75f, 0.25f, 1.0f, 1.0f);

  private static Color ActivePropColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
  private static Color InactivePropColor = new Color(95.0f / 255.0f, 58.0f / 255.0f, 80.0f / 255.0f, 1.0f);

  /// <summary>
  /// The field of view is applied on every Play; the interval is the number of seconds between
  /// autosave checks.
  /// </summary>
  private const float PlayCameraFOV = 30.0f;
  private const float AutoSaveInterval = 60.0f;

  /// <summary>
  /// The ChangeTo methods return early when already in the requested state, so each broadcast marks
  /// a real change; Erase toggles back to Move instead.
  /// </summary>
  private StudioEditorState mState;
  private GameObject mPaintModeSelectedGameObject;

  public StudioEditorState state { get { return mState; } }
  public GameObject paintModeSelectedGameObject {
    get { return mPaintModeSelectedGameObject; }
    set { mPaintModeSelectedGameObject = value; }
  }

  public FSPlayerControlsUI playerControls;

  public UIButton PlayButton;
  public UIButton PauseButton;
  public UIButton HomeButton;
  public UIButton drawButton;
  public UIButton eraseButton;

  [HideInInspector]
  public GameObject createPrefab;

  public FSPlayerHealthUI PlayerHealthUI;
  public FSSelectionHaloUI ItemSelectionHaloUI;

  public PlayerMove Player;
  public GameObject GameFeedbackPopupPrefab;

  /// <summary>
  /// When pausing into edit mode the camera is placed at the player's position plus this offset;
  /// the two background colors are swapped on Pause and Play.
  /// </summary>
  private Vector3 mEditCamPosition = new Vector3(0.0f, 2.0f, -20.0f);
  private Color mEditBackgroundColor = new Color(238.0f / 255.0f, 238.0f / 255.0f, 238.0f / 255.0f);
  private Color mPlayBackgroundColor = new Color(84.0f / 255.0f, 200 / 255.0f, 238.0f / 255.0f);

  private FSGameFeedbackPopup mGameFeedbackPopup;

  private FSLevelClearedUI mLevelClearedUI;
  private FSSceneController mFSScene;

  /// <summary>
  /// base.Awake runs before this line sets isStudio, so anything the base does during Awake sees
  /// the flag as it was before.
  /// </summary>
  public override void Awake() {
    base.Awake();
    isStudio = true;
  }

  public void Start() {
    mFSScene = (FSSceneController)CSFacade.Global.processor.scene;
    // The cleared panel must be found before Reset, because Reset hides it.
    mLevelClearedUI = CSFacade.Global.uiRoot.transform.Find("FSLevelCleared").GetComponent<FSLevelClearedUI>();

    Reset();

    // Star hits end the level, and health or damage notifications animate hearts into the health
    // bar.
    Messenger.AddListener(CSFacade.PlayerHitStarNotification, LevelCompleted);
    Messenger.AddListener(CSFacade.PlayerHealthNotification, OnPlayerGetHealth);
    Messenger.AddListener<int>(CSFacade.PlayerDamageNotification, OnPlayerDamage);

    // The health bar's maximum and starting values come from the CSScriptableModel on the player
    // object.
    var scriptModel = Player.gameObject.GetComponent<CSScriptableModel>();

    PlayerHealthUI.SetMaxHealth(scriptModel.MaxHealth);
    PlayerHealthUI.SetCurrentHealth(scriptModel.Health);

    ItemSelectionHaloUI.gameObject.SetActive(false);
    playerControls.gameObject.SetActive(false);

    StartCoroutine(AutoSaveSequence());
  }

  public void Update() {
    // Editor-only shortcuts: the Equals key saves at once, and Space resumes play while paused.
    if (Application.isEditor) {
      if (Input.GetKeyDown(KeyCode.Equals)) {
        mFSScene.SaveLevel(null);
      }

      if (Input.GetKeyDown(KeyCode.Space) && mPaused) {
        Play();
      }
    }
  }

  /// <summary>
  /// Waits first, so the first check comes 60 seconds after Start; it saves only while paused and
  /// only when the scene is dirty, so nothing is saved during play.
  /// </summary>
  private IEnumerator AutoSaveSequence() {
    while (true) {
      yield return new WaitForSeconds(AutoSaveInterval);

      if (mPaused && CSFacade.Global.processor.scene.IsDirty) {
        Debug.Log("Starting auto save");

        mFSScene.SaveLevel(() => { Debug.Log("Auto save complete"); });
      }
    }
  }

  private void OnPlayerDamage(int healthRemoved) {
    // A loss of exactly one point animates a broken heart; larger losses skip the animation and
    // update the bar at once.
    if ( healthRemoved == 1 ) {
      var scriptModel = Player.gameObject.GetComponent<CSScriptableModel>();
      int currentHealth = scriptModel.Health;

      // Converts the player's world position to the screen through the main camera, then to UI
      // space through the UI camera, so the heart starts over the player.
      Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(Player.transform.position);
      Vector3 playerUIPos = CSFacade.Global.uiCamera.ScreenToWorldPoint(playerScreenPos);
      // Health has already dropped, so the target is the slot just lost; for example, going from 3
      // to 2 sends the heart to the slot for 3.
      Vector3 heartGoalPosition = PlayerHealthUI.GetTargetPosAtHealth(currentHealth + 1);

      GameObject heartGO = NGUITools.AddChild(CSFacade.Global.uiRoot.gameObject, Resources.Load<GameObject>(FSPlayerHealthUI.HeartPrefabName));

      // Raises the heart's depth so it draws above the other UI widgets.
      NGUITools.BringForward(heartGO);

      UISprite heartSprite = heartGO.GetComponent<UISprite>();
      heartSprite.spriteName = "FSHeartBroken";

      // Z is zeroed to keep the heart on the UI plane.
      heartGO.transform.position = new Vector3(playerUIPos.x, playerUIPos.y, 0.0f);

      // After 0.8 seconds the completion handler destroys the heart and updates the bar, so the
      // bar changes when the heart arrives.
      Tween moveEffect = heartGO.transform.DOMove(heartGoalPosition, 0.8f);
      moveEffect.SetEase(Ease.InOutSine);
      moveEffect.OnComplete(() => { OnPlayerGetDamageComplete(heartGO); });
    } else {
      OnPlayerGetDamageComplete(null);
    }
  }

  /// <summary>
  /// heartGO is null when no animation ran; health at or below zero clamps the bar to 0 and fails
  /// the level.
  /// </summary>
  private void OnPlayerGetDamageComplete(GameObject heartGO) {
    if (heartGO != null) {
      Destroy(heartGO);
    }

    var scriptModel = Player.gameObject.GetComponent<CSScriptableModel>();
    int currentHealth = scriptModel.Health;
    
    if (currentHealth <= 0) {
      PlayerHealthUI.SetCurrentHealth(0);
      
      LevelFailed();
    } else {
      PlayerHealthUI.SetCurrentHealth(currentHealth);
    }
  }

  private void OnPlayerGetHealth() {
    var scriptModel = Player.gameObject.GetComponent<CSScriptableModel>();
    int currentHealth = scriptModel.Health;

    Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(Player.transform.position);
    Vector3 playerUIPos = CSFacade.Global.uiCamera.ScreenToWorldPoint(playerScreenPos);
    // Health has already risen, so the heart flies to the new top slot; going from 2 to 3 targets
    // the slot for 3.
    Vector3 heartGoalPosition = PlayerHealthUI.GetTargetPosAtHealth(currentHealth);

    GameObject heartGO = NGUITools.AddChild(CSFacade.Global.uiRoot.gameObject, Resources.Load<GameObject>(FSPlayerHealthUI.HeartPrefabName));
    
    NGUITools.BringForward(heartGO);
    
    heartGO.transform.position = new Vector3(playerUIPos.x, playerUIPos.y, 0.0f);

    Tween moveEffect = heartGO.transform.DOMove(heartGoalPosition, 0.8f);
    moveEffect.SetEase(Ease.InOutSine);
    moveEffect.OnComplete(() => { OnHealthComplete(heartGO); });
  }

  /// <summary>
  /// Destroys the heart, then reads health again on arrival, so any change during the tween is
  /// shown.
  /// </summary>
  private void OnHealthComplete(GameObject heartGO) {
    Destroy(heartGO);

    var scriptModel = Player.gameObject.GetComponent<CSScriptableModel>();
    int currentHealth = scriptModel.Health;

    PlayerHealthUI.SetCurrentHealth(currentHealth);
  }

  public override void ExitLevel() {
    CSFacade.Global.PlayOneShot(CSFacade.Global.fxSpawner.ClickPopClip);
    
    mGameStateController.ShowWaiting("Saving Level...");

    // The scene exit and the menu load happen only inside the save callback, so they wait for
    // saving to finish.
    mFSScene.SaveLevel(() => {
      mGameStateController.HideWaiting();

      CSFacade.Global.processor.scene.Exit();

      mGameStateController.LoadStudioMenu();
    });
  }

  /// <summary>
  /// After the base reset, the health bar is set again from the player's current health and the
  /// cleared panel is hidden.
  /// </summary>
  public override void Reset() {
    base.Reset();

    if (Player != null) {
      var scriptModel = Player.gameObject.GetComponent<CSScriptableModel>();
      PlayerHealthUI.SetCurrentHealth(scriptModel.Health);
    }

    mLevelClearedUI.gameObject.SetActive(false);
  }

  public override void Pause() {
    base.Pause();

    // Swaps to the play button, shows home, hides the touch controls, stops any running cutscene
    // and stops camera follow.
    PauseButton.gameObject.SetActive(false);
    PlayButton.gameObject.SetActive(true);
    HomeButton.gameObject.SetActive(true);

    playerControls.gameObject.SetActive(false);

    FSOpeningCutscene cutsceneController = gameObject.GetComponent<FSOpeningCutscene>();
    cutsceneController.StopCutscene();

    Camera.main.gameObject.GetComponent<CameraFollow>().enabled = false;

    // Resets the player's view and turns off PlayerMove so the player stays still while editing.
    if (Player != null) {
      CSScriptableView scriptableView = Player.gameObject.GetComponent<CSScriptableView>();
      scriptableView.Reset();

      Player.enabled = false;
    }

    // In public mode, pausing only opens the feedback popup and does not enter the editing tools.
    if (FSSceneController.LoadInPublicMode) {
      ShowGameFeedbackPopup();
    } else {
      Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.StudioEditing;
      Camera.main.backgroundColor = mEditBackgroundColor;

      isSandbox = true;

      Vectrosity.VectorLine.canvas3D.gameObject.SetActive(true);

      ChangeToMoveState();

      GetComponent<FSInteractionController>().enabled = true;

      // The camera jumps to the player plus the edit offset; a player at (5,1,0) puts the camera
      // at (5,3,-20).
      Camera.main.transform.position = Player.transform.position + mEditCamPosition;

      Messenger.Broadcast(StudioFacade.EventStudioEditorPauseNotification);
    }
  }

  public override void Play() {
    // The checkpoint is stored and any selection is cleared before base.Play runs.
    CSFacade.Global.processor.scene.StoreResetCheckpoint();

    DeselectScriptable();

    base.Play();

    PauseButton.gameObject.SetActive(true);
    PlayButton.gameObject.SetActive(false);
    HomeButton.gameObject.SetActive(false);

    Camera.main.backgroundColor = mPlayBackgroundColor;

    isSandbox = false;

    Vectrosity.VectorLine.canvas3D.gameObject.SetActive(false);

    // Entering Play hides the draw and erase buttons and turns off prop dragging through the event
    // mask.
    ChangeToPlayState();

    GetComponent<FSInteractionController>().enabled = false;

    FSOpeningCutscene cutsceneController = gameObject.GetComponent<FSOpeningCutscene>();

    GameObject[] goalsArray = GameObject.FindGameObjectsWithTag("Goal");

    Camera.main.fieldOfView = PlayCameraFOV;

    // With goals present, follow and movement stay off while the cutscene pans from the goals
    // (offset 0,0,-15) to the player's follow position; the callback then restores control.
    // Without goals, control returns at once.
    if (goalsArray.Length > 0) {
      CameraFollow cameraFollow = Camera.main.gameObject.GetComponent<CameraFollow>();
      cameraFollow.enabled = false;

      Player.enabled = false;

      Vector3 playerPos = CameraFollow.GetFollowPosition(Camera.main.transform, Player.transform) + cameraFollow.targetOffset;

      cutsceneController.StartCameraSequence(
        goalsArray,
        new Vector3(0.0f, 0.0f, -15.0f),
        playerPos,
        CameraSequenceCallback);
    } else {
      CameraSequenceCallback();
    }

    // On-screen controls are shown only on devices that support touch.
    if (Input.touchSupported) {
      playerControls.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Puts the camera in studio-playing mode, has it follow the player again and re-enables player
  /// movement.
  /// </summary>
  private void CameraSequenceCallback() {
    Camera.main.gameObject.GetComponent<CameraFSM>().state = CameraState.StudioPlaying;

    CameraFollow cameraFollow = Camera.main.gameObject.GetComponent<CameraFollow>();
    cameraFollow.enabled = true;
    cameraFollow.target = Player.transform;

    Player.enabled = true;
  }

  /// <summary>
  /// Centers the camera on the selection and retargets the halo while it is hidden, then shows it,
  /// switches to Move and allows dragging.
  /// </summary>
  public override void EditScriptable(CSScriptableView scriptableView) {
    base.EditScriptable(scriptableView);

    CenterOn(scriptableView);

    ItemSelectionHaloUI.gameObject.SetActive(false);
    ItemSelectionHaloUI.SetTarget(scriptableView);

    ShowItemSelectionHalo();
    ChangeToMoveState();
    AllowItemDrag(true);
  }

  void ShowItemSelectionHalo() {
    // The halo appears only when something is selected and the editor is not in Play.
    if (CSFacade.Global.editorController.Selected != null && state != StudioEditorState.Play) {
      ItemSelectionHaloUI.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Keeps the camera's z, moves x and y onto the view, clamps the result and springs there at half
  /// the usual strength.
  /// </summary>
  private void CenterOn(CSScriptableView view) {
    Vector3 newPosition = Camera.main.transform.position;
    newPosition.x = view.transform.position.x;
    newPosition.y = view.transform.position.y;

    CSTouchControl.clampMaxOffset(ref newPosition);

    SpringPosition.Begin(Camera.main.gameObject, newPosition, CSTouchControl.SpringStrength * 0.5f);
  }

  /// <summary>
  /// Hides the halo and turns dragging off, in addition to the base deselection.
  /// </summary>
  public override void DeselectScriptable() {
    base.DeselectScriptable();

    ItemSelectionHaloUI.gameObject.SetActive(false);
    AllowItemDrag(false);
  }

  private void LevelCompleted() {
    // Stops the processor and opens the cleared panel with a fixed 3 stars; Edit, Restart and Done
    // are wired to this controller.
    Messenger.Broadcast(CSFacade.MissionCompleteNotification);

    CSFacade.Global.processor.Stop();

    mLevelClearedUI.gameObject.SetActive(true);
    mLevelClearedUI.EditCallback = this.EditCallback;
    mLevelClearedUI.RestartCallback = this.RestartCallback;
    mLevelClearedUI.DoneCallback = ShowGameFeedbackPopup;


    int stars = 3;
    mLevelClearedUI.AnimateOpen(stars, FSSceneController.LoadInPublicMode);
  }

  /// <summary>
  /// Same panel as a completed level but with 0 stars and no mission-complete broadcast.
  /// </summary>
  private void LevelFailed() {
    CSFacade.Global.processor.Stop();

    mLevelClearedUI.gameObject.SetActive(true);
    mLevelClearedUI.EditCallback = this.EditCallback;
    mLevelClearedUI.RestartCallback = this.RestartCallback;
    mLevelClearedUI.DoneCallback = ShowGameFeedbackPopup;

    int stars = 0;
    mLevelClearedUI.AnimateOpen(stars, FSSceneController.LoadInPublicMode);
  }

  private void ShowGameFeedbackPopup() {
    // The popup is parented to the object named "UI Root", found by name, and shows the current
    // level.
    var popupGO = NGUITools.AddChild(GameObject.Find("UI Root"), GameFeedbackPopupPrefab);

    var popup = popupGO.GetComponent<FSGameFeedbackPopup>();
    popup.SetLevel(mFSScene.Level);
  }

  /// <summary>
  /// Edit closes the panel and pauses with a reset; Restart closes it and plays again after a
  /// reset.
  /// </summary>
  private void EditCallback() {
    mLevelClearedUI.gameObject.SetActive(false);
    PauseAndReset();
  }

  public void RestartCallback() {
    mLevelClearedUI.gameObject.SetActive(false);
    ResetAndPlay();
  }

  /// <summary>
  /// Passing true lets the UI camera hit the Foo, PropCollide and Prop layers, so props can be
  /// dragged; passing false blocks them.
  /// </summary>
  public void AllowItemDrag(bool shouldAllowDrag) {
    UpdateCameraEventMask(shouldAllowDrag);
  }

  public void ChangeToMoveState() {
    if (mState == StudioEditorState.Move) {
      return;
    }

    mState = StudioEditorState.Move;

    UpdateStateButtons();
    UpdateCameraEventMask(false);

    // Restores the draw and erase buttons, which are hidden in Play.
    drawButton.gameObject.SetActive(true);
    eraseButton.gameObject.SetActive(true);

    Messenger.Broadcast(EventChangeToMoveState);
  }

  public void ChangeToDrawState() {
    if (mState == StudioEditorState.Draw) {
      return;
    }

    mState = StudioEditorState.Draw;

    UpdateStateButtons();
    UpdateCameraEventMask(false);

    // Clears the selection so the halo and dragging do not carry over into drawing.
    DeselectScriptable();

    Messenger.Broadcast(EventChangeToDrawState);
  }

  public void ChangeToEraseState() {
    // Pressing Erase again while already erasing toggles back to Move.
    if (mState == StudioEditorState.Erase) {
      ChangeToMoveState();
    } else {
      mState = StudioEditorState.Erase;

      UpdateStateButtons();
      UpdateCameraEventMask(false);

      DeselectScriptable();

      Messenger.Broadcast(EventChangeToEraseState);
    }
  }

  public void ChangeToPlayState() {
    if (mState == StudioEditorState.Play) {
      return;
    }

    // Unlike the other states, this one skips UpdateStateButtons and hides the tool buttons
    // instead.
    mState = StudioEditorState.Play;

    UpdateCameraEventMask(false);

    drawButton.gameObject.SetActive(false);
    eraseButton.gameObject.SetActive(false);

    Messenger.Broadcast(EventChangeToPlayState);
  }

  private void UpdateCameraEventMask(bool wantCollide) {
    var cam = Camera.main.GetComponent<UICamera>();

    // A mask of 0 makes the UI camera ignore every layer; with collisions wanted, layers 8, 9 and
    // 10 would give 1792.
    int mask = 0;
    if (wantCollide) {
      mask = (1 << LayerMask.NameToLayer("Foo")) | (1 << LayerMask.NameToLayer("PropCollide")) | (1 << LayerMask.NameToLayer("Prop"));
    }

    cam.eventReceiverMask = mask;
  }

  private void UpdateStateButtons() {
    // Default and hover get the same color so hovering does not change the tint; UpdateColor(true)
    // applies it at once.
    drawButton.defaultColor = (mState == StudioEditorState.Draw) ? ActiveModeColor : InactiveModeColor;
    drawButton.hover = (mState == StudioEditorState.Draw) ? ActiveModeColor : InactiveModeColor;
    drawButton.UpdateColor(true);

    eraseButton.defaultColor = (mState == StudioEditorState.Erase) ? ActiveModeColor : InactiveModeColor;
    eraseButton.hover = (mState == StudioEditorState.Erase) ? ActiveModeColor : InactiveModeColor;
    eraseButton.UpdateColor(true);
  }
}
