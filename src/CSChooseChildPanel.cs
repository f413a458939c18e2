/*
 * Drives one slot of the child chooser, showing a waiting state, an existing child with a delete
 * button, or an add button. Taps are forwarded with the slot index given to SetCallback, so the
 * owner must call SetCallback before taps arrive. A delete first asks for confirmation through the
 * game-state popup, and the delete callback runs only from that popup's confirm action.
 */
using UnityEngine;

public class CSChooseChildPanel : MonoBehaviour
{
    UISprite mIcon;
    UISprite mWaitIcon;
    UILabel mNameLabel;
    UIButton mDeleteButton;

    /// <summary>
    /// This slot index is passed back to both callbacks, so one handler can serve every panel.
    /// </summary>
    int mIndex;
    Callback<int> mChooseCallback;
    Callback<int> mDeleteCallback;

    private void Awake()
    {
        mIcon = this.transform.Find("Icon").GetComponent<UISprite>();
        mWaitIcon = this.transform.Find("WaitIcon").GetComponent<UISprite>();
        mNameLabel = this.transform.Find("NameLabel").GetComponent<UILabel>();
        mNameLabel.text = string.Empty;
        mDeleteButton = this.transform.Find("DeleteButton").GetComponent<UIButton>();
    }

    private void Start()
    {
    }

    public void ShowWait()
    {
        this.mIcon.gameObject.SetActive(false);
        this.mWaitIcon.gameObject.SetActive(true);
        this.mNameLabel.gameObject.SetActive(false);
        this.mDeleteButton.gameObject.SetActive(false);
        // Disabling the panel's own button blocks choose taps while data is loading.
        this.GetComponent<UIButton>().enabled = false;
    }

    public void ShowChildData(int iconIndex, string name)
    {
        this.GetComponent<UIButton>().enabled = true;
        this.mWaitIcon.gameObject.SetActive(false);
        this.mDeleteButton.gameObject.SetActive(true);
        this.mIcon.gameObject.SetActive(true);
        this.mIcon.spriteName = ChildProfile.GetIcon(iconIndex);
        this.mNameLabel.gameObject.SetActive(true);
        this.mNameLabel.text = name;
    }

    public void ShowAddButton()
    {
        this.GetComponent<UIButton>().enabled = true;
        this.mWaitIcon.gameObject.SetActive(false);
        this.mDeleteButton.gameObject.SetActive(false);
        this.mIcon.gameObject.SetActive(true);
        // An empty slot reuses the icon sprite as a plus sign and has no delete button, since
        // there is nothing to delete.
        this.mIcon.spriteName = "PlusButton";
        this.mNameLabel.gameObject.SetActive(false);
    }

    public void SetCallback(int index, Callback<int> callback, Callback<int> deleteCallback)
    {
        mIndex = index;
        mChooseCallback = callback;
        mDeleteCallback = deleteCallback;
    }

    public void ButtonCallback()
    {
        mChooseCallback(mIndex);
    }

    public void DeleteCallback()
    {
        var gameState = GameObject.FindObjectOfType<CSGameStateController>();
        gameState.ShowPopup("Delete Profile?", "Are you sure you want to delete this profile and all progress?",
            () => {
                mDeleteCallback(mIndex);
            });
    }
}
