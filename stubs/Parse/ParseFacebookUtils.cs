// Stand-in for Parse .NET/Unity SDK 1.x: ParseFacebookUtils; Facebook sign-in is not available here.
using System;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseFacebookUtils
    {
        public static Task<ParseUser> LogInAsync(string facebookId, string accessToken, DateTime expiration)
        {
            return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.UnsupportedService, "Facebook sign-in is not available."));
        }
    }
}
