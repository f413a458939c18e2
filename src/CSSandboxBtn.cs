/*
 * Controls a sandbox level button. A lock icon shows until enough stars are collected, and the
 * button is enabled only when the level is both loadable and unlocked. Toggling switches between
 * two level names and shows the alternate art.
 */
using UnityEngine;

public class CSSandboxBtn : MonoBehaviour {

    public int StarsRequiredToUnlockSandbox;
    public string SandboxLevelName;

    bool mAlternateVersion = false;

    /// <summary>
    /// These properties search children on every access rather than caching.
    /// </summary>
    public GameObject lockIcon {
        get { return transform.Find("Lock").gameObject; }
    }
    public UILabel starLabel {
        get { return transform.Find("Lock/Star/StarLabel").GetComponent<UILabel>(); }
    }
    public UIButton button {
        get { return GetComponent<UIButton>(); }
    }

    public bool isSandboxLocked {
        // Example: 10 stars required and 7 collected means locked.
        get { return CSFacade.inventoryController.StarsCollected < StarsRequiredToUnlockSandbox; }
    }

    void Awake() {
        starLabel.text = StarsRequiredToUnlockSandbox.ToString();
        lockIcon.SetActive(isSandboxLocked);
        ConfigureLevelStatus();
    }

    public void ConfigureLevelStatus() {
        // CanStreamedLevelBeLoaded checks that the named scene can be loaded; a locked sandbox is
        // disabled even when it can.
        button.isEnabled = Application.CanStreamedLevelBeLoaded(SandboxLevelName) && !isSandboxLocked;
    }

    public void ButtonCallback() {
        CSGameStateController gameStateController = GameObject.Find("GameStateController").GetComponent<CSGameStateController>();
        gameStateController.LoadSandboxLevel(SandboxLevelName);
    }

    public void ToggleAlternate() {
        mAlternateVersion = !mAlternateVersion;
        GameObject altIcon = transform.Find("AltArt").gameObject;
        altIcon.SetActive(mAlternateVersion);
        // Each call flips between the two scene names, so even-numbered calls restore the
        // original.
        SandboxLevelName = mAlternateVersion ? "NinjaCastleSnow" : "NinjaCastle";
    }
}
