using UnityEngine;

public class CSMainMenu : MonoBehaviour
{
	private CSGameStateController mGameState;
	private InternetReachabilityVerifier internetReachabilityVerifier;
	private UIButton studioButton;
	private UIButton shopButton;

	private void Awake()
	{
		// Found in Awake so the button handlers can use it even before Start.
		mGameState = GameObject.FindObjectOfType<CSGameStateController>();
	}

	private void Start()
	{
		// Mainmenu studio button
		studioButton = transform.Find("StudioButton").GetComponent<UIButton>();
		// Disable if offline
		studioButton.isEnabled = CSGameStateController.isOnline;
		// Shop button
		shopButton = transform.Find("ShopButton").GetComponent<UIButton>();
		// Disable if offline
		shopButton.isEnabled = CSGameStateController.isOnline;


		// Dev cheats button
		GameObject devCheatsBtn = GameObject.Find("DevCheatsBtn");
		// Hidden first, since GameObject.Find cannot locate inactive objects and the button would
		// be lost otherwise.
		devCheatsBtn.SetActive(false);
		if (null != CSParseUser.CurrentUser) {
			CSParseUser user = CSParseUser.CurrentUser;
			// Default value for the role property is not null!
			if (null != user.role && user.role.roleId == (int)UserRole.Role.developer) {
				Debug.Log("developer");
				devCheatsBtn.SetActive(true);
			}
		}

		// always listen to the network status
		internetReachabilityVerifier = GameObject.Find("InternetReachabilityVerifier").GetComponent<InternetReachabilityVerifier>();
		// Removed in OnDestroy, because the verifier can outlive this menu and would otherwise
		// call it after it is destroyed.
		internetReachabilityVerifier.statusChangedDelegate += OnNetStatusChanged;
	}

	private void OnDestroy()
	{
		internetReachabilityVerifier.statusChangedDelegate -= OnNetStatusChanged;
	}

	private void OnNetStatusChanged(InternetReachabilityVerifier.Status newStatus)
	{
		// Reads the shared flag, not newStatus, so both buttons follow the same online state as at
		// Start.
		bool isCurrentlyOnline = CSGameStateController.isOnline;

		// Mainmenu
		studioButton.isEnabled = isCurrentlyOnline;

		// Shop
		shopButton.isEnabled = isCurrentlyOnline;
	}

	public void StoreButtonCallback()
	{
		// by default, launch shop at wearables category and all subcategories 
		CSShopPanel.Open(ItemCategoryType.None, ItemSubcategoryType.None);
	}

	public void MissionButtonCallback()
	{
		mGameState.LoadLevelSelection();
	}

	public void StudioButtonCallback()
	{
		mGameState.LoadStudioMenu();
	}

}
