/*
 * Tutorial finger hint created from the TutorialFinger resource under the global tutorial panel.
 * The static factories set the targets and start one of four looping animations: a drag between
 * two objects, the same drag while springing and recentering a scroll view, a tap that follows a
 * world object on screen, or a tap on a UI object. Each start method records a stop message and
 * subscribes Destroy to it. Broadcasting that message removes the listener, stops coroutines and
 * tweens, and destroys the finger.
 */
using UnityEngine;
using System.Collections;

public class CSDragTutorial : MonoBehaviour {

    private UISprite fingerSprite;

    public GameObject startObject;
    public Vector3 startOffset;
    public GameObject endObject;
    public Vector3 endOffset;
    private string stopEvent;

    /// <summary>
    /// Drag travel speed in DPI-adjusted screen pixels per second, used to time each drag.
    /// </summary>
    private float moveSpeed = 350f;

    void Awake() {
        fingerSprite = GetComponent<UISprite>();
    }


	void Start () {
	
	}
	
	/// <summary>
	/// Returns the finger component so a caller can keep it and call Destroy directly. The loaded
	/// prefab must carry a CSDragTutorial.
	/// </summary>
	public static CSDragTutorial Drag(GameObject startObject, Vector3 startOffset, 
                                      GameObject endObject, Vector3 endOffset,
                                      string stopEvent) {

        GameObject fingerObj = NGUITools.AddChild(CSFacade.Global.tutorialPanel.gameObject,
                                        Resources.Load<GameObject>("TutorialFinger"));
        CSDragTutorial drag = fingerObj.GetComponent<CSDragTutorial>();
        drag.startObject = startObject;
        drag.startOffset = startOffset;
        drag.endObject = endObject;
        drag.endOffset = endOffset;
        drag.StartDrag(stopEvent);
        return drag;
    }

    public static CSDragTutorial DragScroll(GameObject startObject, Vector3 startOffset, 
                                      GameObject endObject, Vector3 endOffset, UIScrollView scrollView,
                                      string stopEvent) {

        GameObject fingerObj = NGUITools.AddChild(CSFacade.Global.tutorialPanel.gameObject,
                                        Resources.Load<GameObject>("TutorialFinger"));
        CSDragTutorial drag = fingerObj.GetComponent<CSDragTutorial>();
        drag.startObject = startObject;
        drag.startOffset = startOffset;
        drag.endObject = endObject;
        drag.endOffset = endOffset;
        drag.StartDragScroll(scrollView, stopEvent);
        return drag;
    }

    public static CSDragTutorial TapWorld(GameObject startObject, Vector3 startOffset, string stopEvent) {
        GameObject fingerObj = NGUITools.AddChild(CSFacade.Global.tutorialPanel.gameObject,
                                        Resources.Load<GameObject>("TutorialFinger"));
        CSDragTutorial drag = fingerObj.GetComponent<CSDragTutorial>();
        drag.startObject = startObject;
        drag.startOffset = startOffset;
        drag.StartTapWorld(stopEvent);
        return drag;
    }

    public static CSDragTutorial TapUI(GameObject startObject, Vector3 startOffset, string stopEvent) {
        GameObject fingerObj = NGUITools.AddChild(CSFacade.Global.tutorialPanel.gameObject,
                                        Resources.Load<GameObject>("TutorialFinger"));
        CSDragTutorial drag = fingerObj.GetComponent<CSDragTutorial>();
        drag.startObject = startObject;
        drag.startOffset = startOffset;
        drag.StartTapUI(stopEvent);
        return drag;
    }

    /// <summary>
    /// Also serves as the stop-message handler, and removing the listener first keeps a later
    /// broadcast from reaching a destroyed finger. The inner Destroy(gameObject) resolves to
    /// Unity's Object.Destroy because of its argument, not to this method.
    /// </summary>
    public void Destroy(){
        Messenger.RemoveListener(stopEvent, Destroy);
        StopAllCoroutines();
        iTween.Stop(gameObject);
        Destroy(gameObject);
    }


    public void StartDrag(string stopEvent){
        this.stopEvent = stopEvent;
        Messenger.AddListener(stopEvent, Destroy);
        StartCoroutine(DragSequence());
    }

    /// <summary>
    /// Runs the plain drag loop and the scroll loop side by side. Their timings match, so the
    /// scroll spring and recenter line up with the finger's press and release.
    /// </summary>
    public void StartDragScroll(UIScrollView scrollView, string stopEvent){
        this.stopEvent = stopEvent;
        Messenger.AddListener(stopEvent, Destroy);
        StartCoroutine(DragSequence());
        StartCoroutine(DragScrollSequence(scrollView));
    }

    IEnumerator DragSequence(){
        // Parks the finger far off-screen for the first 0.4 s, before the loop first places it.
        transform.position = new Vector3(0f, 1000f, 0f);
        yield return new WaitForSeconds(0.4f);
        
        while(true){


            // Looping stops once either target is destroyed, but the finger object itself remains
            // until Destroy runs.
            if(startObject == null || endObject == null)
                yield break;

            Vector3 startPosition = startObject.transform.position + startOffset;
            Vector3 endPosition = endObject.transform.position + endOffset;

            // Example: targets 700 screen pixels apart, with AdjustByDPI returning 700, give 700 /
            // 350 = 2 seconds of travel.
            float distance = (CSFacade.Global.uiCamera.WorldToScreenPoint(endPosition) - 
                                CSFacade.Global.uiCamera.WorldToScreenPoint(startPosition)).magnitude;
            float adjustedDistance = NGUIMath.AdjustByDPI(distance);
            float animationLength = adjustedDistance / moveSpeed;

            transform.position = startPosition;
            fingerSprite.enabled = true;
            fingerSprite.spriteName = "TutorialFingerUp";
            // One cycle is 0.4 s raised, 0.4 s pressed, the move, a 0.4 s pause and 0.8 s raised.
            // The sprite is then turned off and the loop restarts at the start position.
            yield return new WaitForSeconds(0.4f);
            fingerSprite.spriteName = "TutorialFingerDown";
            yield return new WaitForSeconds(0.4f);
            iTween.MoveTo(gameObject, iTween.Hash("time", animationLength,
                                                  "easeType", "easeInOutQuad",
                                                  "position", endPosition));
            yield return new WaitForSeconds(animationLength);
            yield return new WaitForSeconds(0.4f);
            fingerSprite.spriteName = "TutorialFingerUp";
            yield return new WaitForSeconds(0.8f);
            fingerSprite.enabled = false;
        }

    }

    IEnumerator DragScrollSequence(UIScrollView scrollView){
        // Captured once, and the loop ends if the scroll view or its centering component is
        // missing or destroyed.
        UICenterOnChild centerOnChild = scrollView.GetComponentInChildren<UICenterOnChild>();
        transform.position = new Vector3(0f, 1000f, 0f);
        yield return new WaitForSeconds(0.4f);
        
        while(true){
            if(startObject == null || endObject == null)
                yield break;

            if(scrollView == null || centerOnChild == null)
                yield break;

            Vector3 startPosition = startObject.transform.position + startOffset;
            Vector3 endPosition = endObject.transform.position + endOffset;

            float distance = (CSFacade.Global.uiCamera.WorldToScreenPoint(endPosition) - 
                                CSFacade.Global.uiCamera.WorldToScreenPoint(startPosition)).magnitude;
            float adjustedDistance = NGUIMath.AdjustByDPI(distance);
            float animationLength = adjustedDistance / moveSpeed;

            transform.position = startPosition;
            fingerSprite.enabled = true;
            fingerSprite.spriteName = "TutorialFingerUp";
            yield return new WaitForSeconds(0.4f);
            fingerSprite.spriteName = "TutorialFingerDown";
            yield return new WaitForSeconds(0.4f);
            // Springs the scroll panel toward local (0, 0.4, 0) at strength 16 while the finger
            // moves. Recenter then snaps it back to its centered child after release.
            SpringPanel.Begin(scrollView.panel.gameObject, new Vector3(0, 0.4f, 0), 16f);
            iTween.MoveTo(gameObject, iTween.Hash("time", animationLength,
                                                  "easeType", "easeInOutQuad",
                                                  "position", endPosition));
            yield return new WaitForSeconds(animationLength);
            yield return new WaitForSeconds(0.4f);
            fingerSprite.spriteName = "TutorialFingerUp";
            centerOnChild.Recenter();
            yield return new WaitForSeconds(0.8f);
            fingerSprite.enabled = false;
        }
    }

    public void StartTapWorld(string stopEvent){
        this.stopEvent = stopEvent;
        Messenger.AddListener(stopEvent, Destroy);
        StartCoroutine(TrackWorldPosition());
        StartCoroutine(TapWorldSequence());
    }

    /// <summary>
    /// Runs at each frame end. It projects the world target through the main camera to screen
    /// space, then back through the UI camera, and zeroes z so the finger sits on the UI plane.
    /// </summary>
    IEnumerator TrackWorldPosition(){
        while(true){
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(startObject.transform.position + startOffset);
            Vector3 uiPosition = CSFacade.Global.uiCamera.ScreenToWorldPoint(screenPosition);
            uiPosition.z = 0f;
            transform.position = uiPosition;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Only swaps the sprite, while TrackWorldPosition supplies the position. Each 1 s cycle is 0.3
    /// s up, 0.3 s down and 0.4 s up.
    /// </summary>
    IEnumerator TapWorldSequence(){
        while(true){
            fingerSprite.spriteName = "TutorialFingerUp";
            yield return new WaitForSeconds(0.3f);
            fingerSprite.spriteName = "TutorialFingerDown";
            yield return new WaitForSeconds(0.3f);
            fingerSprite.spriteName = "TutorialFingerUp";
            yield return new WaitForSeconds(0.4f);
        }
    }

    public void StartTapUI(string stopEvent){
        this.stopEvent = stopEvent;
        Messenger.AddListener(stopEvent, Destroy);
        StartCoroutine(TapUISequence());
    }

    /// <summary>
    /// Repositions at the start of every 1 s cycle so the finger follows a moving UI object. No
    /// camera conversion is needed because the target is already in UI space.
    /// </summary>
    IEnumerator TapUISequence(){
        while(true){
            transform.position = startObject.transform.position + startOffset;
            fingerSprite.spriteName = "TutorialFingerUp";
            yield return new WaitForSeconds(0.3f);
            fingerSprite.spriteName = "TutorialFingerDown";
            yield return new WaitForSeconds(0.3f);
            fingerSprite.spriteName = "TutorialFingerUp";
            yield return new WaitForSeconds(0.4f);
        }
    }

}
