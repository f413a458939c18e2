/*
 * Row view that pairs an event slot with a command slot holding the root sequence view. It drives
 * a timer head that slides across the row while commands run. Callers set a target with
 * MoveTimerHeadTo, and Update moves the head toward it at a clamped speed. ShowTimerHead opens or
 * closes the head with a vertical scale tween. The allowed command count sets the background width
 * and decides when the row is full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CSEventLinkView : MonoBehaviour {
    /// <summary>
    /// Per-second limits on the head's motion are 600 units rightward and 900 units leftward, so
    /// moving back left is faster than advancing.
    /// </summary>
    private const float MaxHeadSpeed = 600f;
    private const float MinHeadSpeed = -900f;
    /// <summary>
    /// Local x where the head rests before any progress.
    /// </summary>
    private const float TargetHeadStartX = 180f;
	protected CSSequenceRootView mSequenceView;
	public GameObject[] TileIndents;

    public GameObject eventSlot;
    public GameObject commandSlot;
	private GameObject mTimerHead;
	protected CSEventView mEventView;
	protected CSCodeEditorUI mEditor;
	protected CSEventLinkModel mModel;
	/// <summary>
	/// Capacity checked by isFull, which stays 7 until SetNumCommandsAllowed changes it.
	/// </summary>
	private int mNumCommandsAllowed = 7;
    private float mTargetX = TargetHeadStartX;

	private const float mOpenCloseTime = 0.6f;

	public CSSequenceRootView sequenceView { get { return mSequenceView; } }
	public CSEventView eventView { get { return mEventView; } set { mEventView = value; } }
	public CSCodeEditorUI editor { get { return mEditor; } set { mEditor = value; } }
	public CSEventLinkModel model { 
		get {return mModel; } 
		set {
			mModel = value;
			Redraw ();
		} 
	}

	void Awake(){
        // The child objects EventSlot, CommandSlot and TimerHead must exist, or these lookups
        // throw NullReferenceException.
        eventSlot = transform.FindChild("EventSlot").gameObject;
        commandSlot = transform.FindChild("CommandSlot").gameObject;
        mSequenceView = commandSlot.AddComponent<CSSequenceRootView>();
		mTimerHead = transform.Find ("TimerHead").gameObject;
		mTimerHead.SetActive (false);
		ShowIndents (0);
    }

    public int count {
        get {
            return mSequenceView.codeGrid.GetChildList().Count;
        }
    }

    /// <summary>
    /// Counts the top-level executables plus the direct children of any nested sequence, one level
    /// deep. For example, two commands and a conditional holding three give 2 + 1 + 3 = 6. The
    /// count property, by contrast, counts only grid children.
    /// </summary>
    public int totalCount {
        get {
            int count = 0;
            foreach(var command in ((CSSequenceModel)mSequenceView.model).executables) {
                count++;
                if(command is CSSequenceModel) {
                    foreach(var subcommand in ((CSSequenceModel)command).executables) {
                        count++;
                    }
                }
            }
            return count;
        }
    }

    private void Redraw(){
	}

    void Update() {
        Vector3 localPos = mTimerHead.transform.localPosition;
        if (localPos.x != mTargetX) {
            float deltaTarget = mTargetX - localPos.x;
            // Example at 60 fps: the step is clamped between -15 and 10 units, so a target 100
            // units to the right takes ten frames.
            deltaTarget = Mathf.Clamp (deltaTarget, MinHeadSpeed * Time.deltaTime, MaxHeadSpeed * Time.deltaTime);
            localPos.x += deltaTarget;
            mTimerHead.transform.localPosition = localPos;
        }
    }

	public void ShowTimerHead(bool show){
		// Stopping coroutines first keeps a pending close from deactivating the head after it has
		// been reopened.
		StopAllCoroutines ();
		if (show) {
			StartCoroutine (OpenSequence ());
		} else {
			StartCoroutine (CloseSequence ());
		}
	}

	private IEnumerator OpenSequence(){
        mTimerHead.SetActive (true);
        mTimerHead.transform.localScale = new Vector3 (1f, 0f, 1f);
        mTimerHead.transform.DOScaleY (1f, mOpenCloseTime).SetEase (Ease.InOutQuad);
        yield break;
	}

	/// <summary>
	/// Waits the full tween time before deactivating so the shrink stays visible.
	/// </summary>
	private IEnumerator CloseSequence(){
        mTimerHead.transform.localScale = Vector3.one;
        mTimerHead.transform.DOScaleY (0f, mOpenCloseTime).SetEase (Ease.InBack);
		yield return new WaitForSeconds (mOpenCloseTime);
		mTimerHead.SetActive (false);
	}

    /// <summary>
    /// Shows the first count indent objects and hides the rest, and a count at or above the array
    /// length shows them all.
    /// </summary>
    public void ShowIndents(int count) {
        for (int i = 0; i < TileIndents.Length; i++) {
            bool active = i < count;
            TileIndents [i].SetActive (active);
        }
    }

    /// <summary>
    /// Moves the head immediately and sets the target to the same spot, so Update does not slide it
    /// back.
    /// </summary>
    public void ResetTimerHead() {
        mTargetX = TargetHeadStartX;
        Vector3 resetOffset = mTimerHead.transform.localPosition;
        resetOffset.x = mTargetX;
        mTimerHead.transform.localPosition = resetOffset;
    }

    public void MoveTimerHeadTo(float x) {
        mTargetX = x;
    }

    public UIScrollView scrollView {
        set {
            commandSlot.GetComponent<UIDragScrollView>().scrollView = value;
        }
    }

    public void SetNumCommandsAllowed(int num) {
		mNumCommandsAllowed = num;
		UISprite commandBackground = this.GetComponent<UISprite> ();
		// Example: 7 allowed commands give a background width of 200 + 7 × TileWidth.
		commandBackground.width = 200 + mNumCommandsAllowed * CSCodeEditorUI.TileWidth;
	}

    /// <summary>
    /// Compares the nested totalCount, not the visible grid count, against the allowed number.
    /// </summary>
    public bool isFull() {
        return totalCount >= mNumCommandsAllowed;
    }
}
