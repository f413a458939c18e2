/*
 * Keeps a child label showing the inventory's collected-coin count. Start writes the current count
 * and subscribes to the coin-updated message, OnDestroy unsubscribes, and each message rewrites
 * the label and plays a scale punch only when the text actually differs.
 */
using UnityEngine;

public class CSCoinCollectionListener : MonoBehaviour {

    private static Vector3 mPunchScale = new Vector3(.4f, .4f, .4f);

    /// <summary>
    /// Looked up on every access, so it returns the first UILabel found on this object or its
    /// children each time.
    /// </summary>
    public UILabel label {
        get {
            return gameObject.GetComponentInChildren<UILabel> ();
        }
    }

    void Start(){
        label.text = CSFacade.inventoryController.CoinsCollected.ToString ();
        Messenger.AddListener (CSFacade.CoinUpdatedNotification, UpdateLabel);
	}

	void OnDestroy(){
        Messenger.RemoveListener (CSFacade.CoinUpdatedNotification, UpdateLabel);
	}

	void UpdateLabel(){
        string toLabel = CSFacade.inventoryController.CoinsCollected.ToString ();
        bool coinCountHasChanged = label.text != toLabel;

        if (coinCountHasChanged) {
            // Add new value
            label.text = toLabel;

            // Punch for dramatic effect
            iTween.Stop (gameObject);
            // Resetting the scale after stopping tweens keeps an interrupted punch from leaving
            // the object enlarged or shrunk.
            transform.localScale = Vector3.one;
            iTween.PunchScale (gameObject, iTween.Hash (
                "amount", mPunchScale,
                "time", .6f
            ));
        }
	}
}
