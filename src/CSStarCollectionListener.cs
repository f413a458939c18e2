/*
 * Shows the collected-star count on a child UILabel and refreshes it on each star-updated message,
 * punching the scale when the number changes.
 */
using UnityEngine;

public class CSStarCollectionListener : MonoBehaviour {
    private static Vector3 mPunchScale = new Vector3(0.4f, 0.4f, 0.4f);

    /// <summary>
    /// Looked up with GetComponentInChildren on every access; nothing is cached.
    /// </summary>
    public UILabel label {
        get {
            return gameObject.GetComponentInChildren<UILabel>();
        }
    }

    // Use this for initialization
    void Start() {
        label.text = CSFacade.inventoryController.StarsCollected.ToString();

        Messenger.AddListener(CSFacade.StarUpdatedNotification, UpdateLabel);
    }

    void UpdateLabel() {
        string starString = CSFacade.inventoryController.StarsCollected.ToString();
        // Animates only when the text changes. Stopping iTween and resetting the scale first keeps
        // repeated punches from stacking on a scale still in motion.
        bool shouldAnimate = label.text != starString;

        if (shouldAnimate) {
            label.text = starString;
            iTween.Stop(gameObject);
            transform.localScale = Vector3.one;
            iTween.PunchScale(gameObject, iTween.Hash("amount", mPunchScale, "time", 0.6f));
        }
    }
}
