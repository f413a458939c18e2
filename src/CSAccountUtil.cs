/*
 * Static account-input checks: username and password pass when their length falls within the
 * inclusive bounds below, and an email passes a structural split test. The class also holds the
 * event name used to announce a change of child profile.
 */
using UnityEngine;
using System;


public class CSAccountUtil
{

    public static string SetChildProfileEvent = "SetChildProfileEvent";

    public static int MinUsername = 4;
    public static int MaxUsername = 32;
    public static int MinPassword = 6;
    public static int MaxPassword = 32;

    public static bool ValidateUsername(string username)
    {
        if (username.Length < MinUsername || username.Length > MaxUsername)
        {
            return false;
        }

        return true;
    }

    public static bool ValidatePassword(string password)
    {
        if (password.Length < MinPassword || password.Length > MaxPassword)
        {
            return false;
        }

        return true;
    }

    public static bool ValidateEmail(string address)
    {
        var splitAddress = address.Split('@');
        if (splitAddress.Length == 2)
        {
            var splitRest = splitAddress[1].Split('.');
            if (splitRest.Length >= 2)
            {
                var tld = splitRest[splitRest.Length - 1];
                if (tld.Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
