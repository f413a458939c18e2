/*
 * Runs the options panel buttons: opening a parental gate, cycling the language, muting all audio,
 * and showing an offline marker while the game is offline. The parental popup appears only after
 * the gate broadcasts its unlock message.
 */
using UnityEngine;
using System;

public class OptionsController : MonoBehaviour {
	
	public UIButton parentButton;
	public UIButton languageButton;
	public UIButton muteButton;
	public UIButton offlineButton;
	
	public GameObject ParentGatePrefab;
	public GameObject ParentPopupPrefab;
	
	/// <summary>
	/// Static, so the mute choice survives this panel being destroyed and rebuilt.
	/// </summary>
	private static bool mWantMusic = true;
	
	
	private GameObject mUIRoot;
	private InternetReachabilityVerifier internetReachabilityVerifier;

	
	// Use this for initialization
	void Awake () {
		mUIRoot = GameObject.Find ("UI Root");
	}
	void Start () {
		this.RefreshMute();
		Messenger.AddListener(CSParentalGate.ParentalGateUnlock,OnParentalUnlock);
		var internetTester = GameObject.Find("InternetReachabilityVerifier");
		// Without the verifier object, the offline button stays hidden and no status listener is
		// added.
		if ( internetTester == null) {
			offlineButton.gameObject.SetActive(false);
			return;
		}
		offlineButton.gameObject.SetActive(!CSGameStateController.isOnline);		
		
		internetReachabilityVerifier = internetTester.GetComponent<InternetReachabilityVerifier>();
		internetReachabilityVerifier.statusChangedDelegate += OnNetStatusChanged;		
	}

	void OnNetStatusChanged(InternetReachabilityVerifier.Status newStatus)
	{
		offlineButton.gameObject.SetActive(!CSGameStateController.isOnline);		
	}

	void OnDestroy()
	{
		Messenger.RemoveListener(CSParentalGate.ParentalGateUnlock,OnParentalUnlock);	
		if (internetReachabilityVerifier) {
			internetReachabilityVerifier.statusChangedDelegate -= OnNetStatusChanged;			
		}
	}
	
	private void OnParentalUnlock(){
		NGUITools.AddChild(mUIRoot,ParentPopupPrefab);
	}
	
	public void ParentCallback() {
		NGUITools.AddChild(mUIRoot,ParentGatePrefab);
	}
	
	public void LanguageCallback() {
		var currentIndex = Array.IndexOf(Localization.knownLanguages, Localization.language);
		// Steps to the next known language and wraps around: with three languages, index 2 goes to
		// 0. An unknown current language gives -1, which also goes to 0.
		var nextIndex = (currentIndex + 1) % Localization.knownLanguages.Length;			
		Localization.language = Localization.knownLanguages[nextIndex];
	}
	private void RefreshMute()
	{
		// With no mute button nothing happens, including the volume change.
		if (muteButton != null) {
			muteButton.normalSprite = mWantMusic ? "MusicIcon" : "MusicIconOff";
			AudioListener.volume = mWantMusic ? 1 : 0;
		}
	}
	public void MuteCallback() {
		mWantMusic = !mWantMusic;
		RefreshMute();
	}
	
	public void OfflineCallback() {
	}
}
