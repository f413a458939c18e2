/*
 * Base for animated popups. On Start it moves the object to the NGUIPopup layer, plays an open
 * sound and slides the child "Panel" up from 700 units below. Closing plays a sound, slides the
 * panel back down and destroys the object when the tween completes. Subclasses can clear mAnimated
 * to skip all of that and destroy at once.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CSPopupBase : MonoBehaviour {
    public static int NumOpen = 0;
    public AudioClip PopupOpen;
    public AudioClip PopupClose;
    protected bool mAnimated = true;

    public virtual void Start() {
        EnableBlur();

        gameObject.SetActive(true);
        gameObject.layer = LayerMask.NameToLayer("NGUIPopup");

        if (mAnimated) {
            // An assigned clip wins; otherwise it loads from the global effect spawner when
            // CSFacade.Global exists, and otherwise no sound plays.
            var popupOpen = PopupOpen != null ? PopupOpen :
                (CSFacade.Global != null ? Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PopupOpen) : null);
            if (popupOpen != null) {
                GetComponent<AudioSource>().PlayOneShot(popupOpen);
            }
            var panel = transform.Find("Panel").gameObject;
            // Starts off-screen below so the 0.3-second easeOutBack tween ends at the local
            // origin.
            panel.transform.localPosition = new Vector3(0, -700f, 0);
            iTween.MoveTo(panel, iTween.Hash("position", Vector3.zero,
                                                                                    "time", .3f,
                                                                                    "isLocal", true,
                                                                                    "easeType", "easeOutBack"));
        }
    }

    public virtual void CloseButtonCallback() {
        if (mAnimated) {
            var popupClose = PopupClose != null ? PopupClose :
                (CSFacade.Global != null ? Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PopupOpen) : null);
            if (popupClose != null) {
                GetComponent<AudioSource>().PlayOneShot(popupClose);
            }
            var panel = transform.Find("Panel").gameObject;
            // iTween calls CloseComplete by name on this object when the slide finishes, so the
            // destroy waits for the animation.
            iTween.MoveTo(panel, iTween.Hash("position", new Vector3(0, -700f, 0),
                                                                                    "time", .3f,
                                                                                    "isLocal", true,
                                                                                    "easeType", "easeInBack",
                                                                                    "onCompleteTarget", gameObject,
                                                                                    "onComplete", "CloseComplete"));
        }
        else {
            CloseComplete();
        }
    }

    private void EnableBlur() {
    }

    private void DisableBlur() {
    }

    void OnDestroy() {
       DisableBlur();
    }

    private void CloseComplete() {
        Destroy(gameObject);
    }


}
