// Stand-in for the iOS_PostToServices native sharing plugin: sharing is not available.
using UnityEngine;

public class iOS_PostToServices
{
    public static bool CanTweet()
    {
        return false;
    }

    public static void Tweet(string message, string url, string imagePath, string a, string b)
    {
        Debug.Log("iOS_PostToServices: sharing is not available");
    }
}
