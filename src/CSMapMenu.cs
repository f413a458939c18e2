using UnityEngine;

public class CSMapMenu : MonoBehaviour
{
	/// <summary>
	/// Star count needed to unlock the sandbox; also shown on the lock label.
	/// </summary>
	public const int StarsRequiredToUnlockSandbox = 5;
	
	public GameObject SandboxButton;
	public GameObject MissionButton;
	public GameObject Tint;

	private bool FoovilleMenuOpen = false;
	
	void Awake()
	{
		SandboxButton.SetActive(false);
		MissionButton.SetActive(false);
		Tint.SetActive(false);
		
		// Update the sandbox lock status based on the number of stars earned
		int totalStars = CSFacade.inventoryController.StarsCollected; //gimme the stars!
		bool isLocked = totalStars < StarsRequiredToUnlockSandbox;
		
		GameObject lockObject = SandboxButton.transform.Find("Lock").gameObject;
		UILabel starLabel = SandboxButton.transform.Find("Lock/Star/StarLabel").GetComponent<UILabel>();
		starLabel.text = StarsRequiredToUnlockSandbox.ToString();
		lockObject.SetActive(isLocked);
		
		// Disable the foovilleButton if locked
		UIButton foovilleBtn = SandboxButton.GetComponent<UIButton>();
		// Disables only the UIButton component, so the button object stays visible with its lock.
		foovilleBtn.enabled = !isLocked;
		
		// Desaturate background image
		if (isLocked)
		{
			UITexture background = SandboxButton.transform.Find("Background").GetComponent<UITexture>();
			background.alpha = 0.25f;
		}
	}
	
	public void MapClicked()
	{
		// Each map tap toggles the sandbox button, mission button and tint together.
		FoovilleMenuOpen = !FoovilleMenuOpen;
		
		SandboxButton.SetActive(FoovilleMenuOpen);
		MissionButton.SetActive(FoovilleMenuOpen);
		Tint.SetActive(FoovilleMenuOpen);
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
