// Stand-in for MailChimpCore: a small subscriber list in $GAME_DATA/mailchimp.json, answered in the old XML API's shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using UnityEngine;

public class MailChimpCore : MonoBehaviour
{
    static MailChimpCore sInstance;

    public string apiKey;
    public string dataCenter;
    public string listId;
    public bool isErrored;

    public static MailChimpCore Instance()
    {
        if (sInstance == null)
        {
            GameObject go = new GameObject("MailChimpCore");
            DontDestroyOnLoad(go);
            sInstance = go.AddComponent<MailChimpCore>();
        }
        return sInstance;
    }

    /// <summary>Adds the address to the list; the callback comes on the next frame, as a web reply would.
    /// Code 214: already subscribed; 502: not a valid address.</summary>
    public void Subscribe(string email, Action<XmlDocument> callback)
    {
        string reply;
        isErrored = true;
        List<string> list = Load();
        if (email == null || !IsValid(email.Trim()))
        {
            reply = "<MCAPI type=\"array\"><error>Invalid Email Address: " + Escape(email) + "</error><code>502</code></MCAPI>";
        }
        else if (list.Exists(e => string.Equals(e, email.Trim(), StringComparison.OrdinalIgnoreCase)))
        {
            reply = "<MCAPI type=\"array\"><error>" + Escape(email) + " is already subscribed to the list.</error><code>214</code></MCAPI>";
        }
        else
        {
            list.Add(email.Trim());
            Save(list);
            isErrored = false;
            reply = "<MCAPI type=\"boolean\">1</MCAPI>";
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(reply);
        StartCoroutine(Reply(doc, callback));
    }

    IEnumerator Reply(XmlDocument doc, Action<XmlDocument> callback)
    {
        yield return null;
        if (callback != null)
        {
            callback(doc);
        }
    }

    static bool IsValid(string email)
    {
        int at = email.IndexOf('@');
        return at > 0 && at == email.LastIndexOf('@') && email.IndexOf(' ') < 0
            && email.IndexOf('.', at) > at + 1 && !email.EndsWith(".");
    }

    static string Escape(string s)
    {
        return System.Security.SecurityElement.Escape(s ?? "");
    }

    static string FilePath()
    {
        string dir = Environment.GetEnvironmentVariable("GAME_DATA");
        return Path.Combine(string.IsNullOrEmpty(dir) ? "gamedata" : dir, "mailchimp.json");
    }

    static List<string> Load()
    {
        string path = FilePath();
        return File.Exists(path) ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(path)) ?? new List<string>() : new List<string>();
    }

    static void Save(List<string> list)
    {
        string path = FilePath();
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, JsonConvert.SerializeObject(list, Newtonsoft.Json.Formatting.Indented));
    }
}
