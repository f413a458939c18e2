// Stand-in for the Facebook SDK for Unity 6.x: FB answers that the service is not available.
using System;
using System.Collections.Generic;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

/// <summary>
/// Init calls back at once; nobody is ever logged in, and Login and Feed call back with an error.
/// </summary>
public static class FB
{
    private const string NotAvailable = "Facebook is not available";

    public static bool IsLoggedIn
    {
        get { return false; }
    }

    public static string UserId
    {
        get { return ""; }
    }

    public static string AccessToken
    {
        get { return ""; }
    }

    public static DateTime AccessTokenExpiresAt
    {
        get { return DateTime.MinValue; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    public static void ActivateApp()
    {
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        Fail(callback);
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
        string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
        string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        Fail(callback);
    }

    private static void Fail(FacebookDelegate callback)
    {
        if (callback != null)
        {
            callback(new FBResult("{\"error\":\"" + NotAvailable + "\"}", NotAvailable));
        }
    }
}

namespace Facebook
{
    // The game imports the namespace (CSFacebookUtil) but names nothing in it.
    internal static class NamespaceMarker
    {
    }
}
