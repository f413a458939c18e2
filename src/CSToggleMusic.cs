using UnityEngine;

public class CSToggleMusic : MonoBehaviour
{
    /// <summary>
    /// Static, so the choice lasts across scenes while the app runs.
    /// </summary>
    static bool mWantMusic = true;

    // Use this for initialization
    void Start() {
        Refresh();
    }

    // Update is called once per frame
    void Update() {
    }

    void Refresh() {
        UIButton button = GetComponent<UIButton>();
        button.normalSprite = mWantMusic ? "MusicIcon" : "MusicIconOff";
        // Mutes all audio, not only the music.
        AudioListener.volume = mWantMusic ? 1f : 0f;
    }

    public void ButtonCallback() {
        mWantMusic = !mWantMusic;
        Refresh();
    }
}
