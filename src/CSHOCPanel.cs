/*
 * Hour of Code completion panel with a certificate link plus Twitter and Facebook sharing, all
 * behind a parental gate. Until the gate broadcasts its unlock message, every button only opens
 * the gate prefab. After unlocking, the buttons send analytics and then open the finish page, post
 * a tweet, or publish a feed story. Twitter uses the native iOS composer on iPhone and an app link
 * on other platforms. Facebook uses the SDK feed dialog on Android and iPhone and a web feed
 * dialog elsewhere.
 */
using System;
using UnityEngine;

public class CSHOCPanel : MonoBehaviour
{
  const string HOCFinishURL = "http://code.org/api/hour/finish";
  
  const string TWITTER_APP_ADDRESS = "twitter://post";
  const string TWITTER_HTTP_ADDRESS = "http://twitter.com/intent/tweet";
  const string TWEET_LANGUAGE = "en";
  const string TWEET_MESSAGE = "I just completed the #HourOfCode with The Foos! http://game.example/hoc";

  const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
  const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
  const string FBlinkParameter = "http://game.example/hourofcode/?utm_source=fbfeed&utm_medium=app&utm_campaign=hoc";
  const string FBnameParameter = "Free Hour of Code with The Foos";
  const string FBcaptionParameter = "Play Free on game.example";
  const string FBdescriptionParameter = "I just completed the Hour of Code with THE FOOs, the best way for kids 5 and up to learn about computer programming.";
  const string FBpictureParameter = "http://game.example/images/game_ipad.png";
  const string FBredirectParameter = "http://game.example/hourofcode/";

  public GameObject ParentGatePrefab;
  
  /// <summary>
  /// Starts locked each time the panel is created. Only the unlock broadcast clears it, and nothing
  /// in this class locks it again.
  /// </summary>
  private bool mParentGateLocked = true;
  
  void Awake()
  {
    // On iPhone the Twitter button is hidden when the device cannot tweet. Other platforms keep
    // the button.
    if (Application.platform == RuntimePlatform.IPhonePlayer && !iOS_PostToServices.CanTweet())
    {
      transform.Find("TwitterButton").gameObject.SetActive(false);
    }
  }
  
  void Start()
  {
    Messenger.AddListener(CSParentalGate.ParentalGateUnlock, OnParentalUnlock);
  }
  
  void OnDestroy()
  {
    // Removing the listener on destroy stops the messenger from calling a destroyed panel.
    Messenger.RemoveListener(CSParentalGate.ParentalGateUnlock, OnParentalUnlock);
  }
  
  public void OnParentalUnlock()
  {
    mParentGateLocked = false;
  }
  
  public void GetCertificateCallback()
  {
    if (mParentGateLocked)
    {
      // While locked, each tap adds another gate popup under the UI root.
      GameObject uiRoot = GameObject.Find("UI Root");
      NGUITools.AddChild(uiRoot, ParentGatePrefab);
    }
    else
    {
      CSAnalytics.SendEvent("GetHOCCertificate");
      CSAnalytics.SendHOCFinishEvent();
      
      Application.OpenURL(HOCFinishURL);
    }
  }
  
  public void ShareToTwitter()
  {
    if (mParentGateLocked)
    {
      GameObject uiRoot = GameObject.Find("UI Root");
      NGUITools.AddChild(uiRoot, ParentGatePrefab);
    }
    else if (Application.platform == RuntimePlatform.IPhonePlayer)
    {
      if (iOS_PostToServices.CanTweet())
      {
        CSAnalytics.SendEvent("Tweet");
        
        iOS_PostToServices.Tweet(TWEET_MESSAGE, null, null, null, null);
      }
    }
    else
    {
      // The message is percent-encoded so it stays intact as a query parameter.
      string encodedMessage = Uri.EscapeDataString(TWEET_MESSAGE);
      CSAnalytics.SendEvent("Tweet");
      Application.OpenURL("twitter://post?message="+encodedMessage);
    }
  }
  
  public void ShareOnFacebook()
  {
    if (mParentGateLocked)
    {
      GameObject uiRoot = GameObject.Find("UI Root");
      NGUITools.AddChild(uiRoot, ParentGatePrefab);
    }
    else
    {
      CSAnalytics.SendEvent("FBFeed");
      if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
      {
        ShareOnFacebookMobile();
      }
      else
      {
        ShareOnFacebookWeb();
      }
    }
  }

  void ShareOnFacebookWeb()
  {
    // Each parameter is URL-escaped before it is added to the feed dialog query string.
    string url = FACEBOOK_URL + "?app_id=" + FACEBOOK_APP_ID + 
                        "&link=" + WWW.EscapeURL(FBlinkParameter) + 
                        "&name=" + WWW.EscapeURL(FBnameParameter) +
                        "&caption=" + WWW.EscapeURL(FBcaptionParameter) +
                        "&description=" + WWW.EscapeURL(FBdescriptionParameter) + 
                        "&picture=" + WWW.EscapeURL(FBpictureParameter) + 
                        "&redirect_uri=" + WWW.EscapeURL(FBredirectParameter);
    
    Application.OpenURL(url);
  }
  
  void ShareOnFacebookMobile()
  {
    // The feed is posted from InitComplete, once the SDK has finished initializing.
    FB.Init(InitComplete);
  }

  void InitComplete()
  {
    // Empty strings and null fill the feed arguments this panel does not use, and the result is
    // only logged.
    FB.Feed(string.Empty,
            FBlinkParameter,
            FBnameParameter,
            FBcaptionParameter,
            FBdescriptionParameter,
            FBpictureParameter,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty, 
            null, 
            LogCallback);
  }

  void LogCallback(FBResult result)
  {
    Debug.Log("FB Feed callback result: " + result.Text);
  }
}
