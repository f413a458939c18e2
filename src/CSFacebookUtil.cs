using UnityEngine;
using Facebook;

public static class CSFacebookUtil
{
	private static string INSTALL_KEY = "facebook_install";

	/// <summary>
	/// Runs once per install and only on iOS. The flag is saved before FB.Init, so later launches
	/// never call it again.
	/// </summary>
	public static void RegisterInstall()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}

		if (PlayerPrefs.HasKey(INSTALL_KEY))
		{
			return;
		}
		PlayerPrefs.SetInt(INSTALL_KEY, 1);

		FB.Init(ActivateApp); // just need to init, our method will be called after that.
	}

	private static void ActivateApp()
	{
		FB.ActivateApp();
	}
}
