// Stand-in for Parse .NET/Unity SDK 1.x: ParseUser, sign-up, log-in and the session cache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Parse
{
    /// <summary>
    /// Users live in _User.json like any class, with "username", "email" and "password"; the
    /// logged-in user's id is kept in session.json, so a later run starts logged in.
    /// </summary>
    public class ParseUser : ParseObject
    {
        internal static ParseUser cachedCurrent;
        private static string cachedRoot;
        private string password;

        public string Username
        {
            get { return GetText("username"); }
            set { Set("username", value); }
        }

        public string Email
        {
            get { return GetText("email"); }
            set { Set("email", value); }
        }

        public string Password
        {
            set { password = value; }
        }

        private string GetText(string key)
        {
            string value;
            return TryGetValue<string>(key, out value) ? value : null;
        }

        /// <summary>
        /// The user of session.json, an instance of the subclass registered for "_User"; the same
        /// instance while the session names the same user.
        /// </summary>
        public static ParseUser CurrentUser
        {
            get
            {
                lock (ParseStore.Gate)
                {
                    JObject session = ParseStore.ReadFile(ParseStore.SessionPath);
                    string id = session == null ? null : (string)session["objectId"];
                    if (id == null)
                    {
                        cachedCurrent = null;
                    }
                    else if (cachedCurrent == null || cachedCurrent.ObjectId != id || cachedRoot != ParseStore.Root)
                    {
                        JObject entry = ParseStore.Find("_User", id);
                        cachedCurrent = null;
                        if (entry != null)
                        {
                            ParseUser user = InstantiateUser();
                            user.Load(id, entry);
                            cachedCurrent = user;
                            cachedRoot = ParseStore.Root;
                        }
                    }
                    return cachedCurrent;
                }
            }
        }

        private static void SetCurrent(ParseUser user)
        {
            cachedCurrent = user;
            cachedRoot = ParseStore.Root;
            ParseStore.WriteFile(ParseStore.SessionPath, new JObject { ["objectId"] = user.ObjectId, ["username"] = user.Username });
        }

        public static void LogOut()
        {
            lock (ParseStore.Gate)
            {
                cachedCurrent = null;
                if (File.Exists(ParseStore.SessionPath))
                {
                    File.Delete(ParseStore.SessionPath);
                }
            }
        }

        public Task SignUpAsync()
        {
            return Run(() =>
            {
                if (string.IsNullOrEmpty(Username))
                {
                    throw new ParseException(ParseException.ErrorCode.UsernameMissing, "Cannot sign up user with an empty name.");
                }
                if (string.IsNullOrEmpty(password))
                {
                    throw new ParseException(ParseException.ErrorCode.PasswordMissing, "Cannot sign up user with an empty password.");
                }
                if (ObjectId != null)
                {
                    throw new ParseException(ParseException.ErrorCode.OtherCause, "Cannot sign up a user that already exists.");
                }
                lock (ParseStore.Gate)
                {
                    Save();
                    SetCurrent(this);
                }
            });
        }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            return Run(() =>
            {
                lock (ParseStore.Gate)
                {
                    foreach (var pair in ParseStore.LoadClass("_User"))
                    {
                        if ((string)pair.Value["username"] == username && password != null && (string)pair.Value["password"] == password)
                        {
                            ParseUser user = InstantiateUser();
                            user.Load(pair.Key, (JObject)pair.Value);
                            SetCurrent(user);
                            return user;
                        }
                    }
                }
                throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "invalid login parameters");
            });
        }

        public static Task RequestPasswordResetAsync(string email)
        {
            return Run(() =>
            {
                if (string.IsNullOrEmpty(email))
                {
                    throw new ParseException(ParseException.ErrorCode.EmailMissing, "you must provide an email");
                }
                lock (ParseStore.Gate)
                {
                    foreach (var pair in ParseStore.LoadClass("_User"))
                    {
                        if (string.Equals((string)pair.Value["email"], email, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                    }
                }
                throw new ParseException(ParseException.ErrorCode.EmailNotFound, "no user found with email " + email);
            });
        }

        /// <summary>
        /// User names and e-mail addresses are unique; the password is written only when set.
        /// </summary>
        internal override void BeforeSave(JObject entry, JObject objects, Dictionary<string, JToken> changes)
        {
            JToken username, email;
            changes.TryGetValue("username", out username);
            changes.TryGetValue("email", out email);
            foreach (var pair in objects)
            {
                if (pair.Key == (string)entry["objectId"])
                {
                    continue;
                }
                if (username != null && username.Type == JTokenType.String && (string)pair.Value["username"] == (string)username)
                {
                    throw new ParseException(ParseException.ErrorCode.UsernameTaken, "username " + username + " already taken");
                }
                if (email != null && email.Type == JTokenType.String
                    && string.Equals((string)pair.Value["email"], (string)email, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ParseException(ParseException.ErrorCode.EmailTaken, "the email address " + email + " has already been taken");
                }
            }
            if (password != null)
            {
                entry["password"] = password;
            }
        }

        internal override void AfterSave()
        {
            password = null;
        }
    }
}
