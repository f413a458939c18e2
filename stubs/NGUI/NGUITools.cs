// Stand-in for NGUI 3.x: NGUITools, NGUIMath and Localization (NGUI's CSV from Resources "Localization").
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    // Instantiates the prefab under the parent, at its origin, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go && go.activeInHierarchy;
    }

    // Raises the depth of every widget and panel below the object above the rest.
    public static void BringForward(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // NGUI raises only the panels when the object itself carries a UIPanel, otherwise only its
        // widgets, and then renumbers all depths; this stub raises both widgets and panels by 1000
        // and renumbers nothing.
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            w.depth += 1000;
        }
        foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true))
        {
            p.depth += 1000;
        }
    }

    public static void Broadcast(string funcName)
    {
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            GameObject go = o as GameObject;
            if (go)
            {
                go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // A GameObject is detached from its parent at once, so lists of children no longer count it.
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        // NGUI destroys at once with DestroyImmediate, without detaching, when the application is
        // not playing; this stub always detaches and defers through Object.Destroy, in the editor
        // too.
        UnityEngine.Object.Destroy(obj);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    // ---- shared by the grid and the table ----

    // The children of a grid or table, in the order of its Sorting (None, Alphabetic, Horizontal,
    // Vertical, Custom); equal ones keep their hierarchy order.
    internal static List<Transform> ChildList(Transform parent, bool hideInactive, int sorting, Comparison<Transform> custom)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        Comparison<Transform> compare = null;
        if (sorting == 1)
        {
            // NGUI's alphabetic sort uses the culture-aware string.Compare, while this ordinal
            // compare goes by character codes, so "Button" (B is 66) comes before "arrow" (a is
            // 97) here, whereas NGUI puts "arrow" first.
            compare = (a, b) => string.CompareOrdinal(a.name, b.name);
        }
        else if (sorting == 2)
        {
            compare = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x);
        }
        else if (sorting == 3)
        {
            compare = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y);
        }
        else if (sorting == 4)
        {
            compare = custom;
        }
        if (compare != null)
        {
            List<Transform> order = new List<Transform>(list);
            list.Sort((a, b) =>
            {
                int c = compare(a, b);
                return c != 0 ? c : order.IndexOf(a).CompareTo(order.IndexOf(b));
            });
        }
        return list;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, true);
    }

    // The box around the widgets below trans (trans included), in trans's local space; an empty box at
    // the origin when there are none.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        if (trans == null)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !w.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = trans.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any)
                {
                    b = new Bounds(p, Vector3.zero);
                    any = true;
                }
                else
                {
                    b.Encapsulate(p);
                }
            }
        }
        return b;
    }

    // The screen's DPI is not known here, so sizes stay as they are (as NGUI does at DPI 0).
    public static float AdjustByDPI(float height)
    {
        return height;
    }

    // How far a spring of this strength closes the gap in deltaTime seconds.
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f)
        {
            deltaTime = 1f;
        }
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float keep = Mathf.Clamp01(1f - 0.001f * strength);
        return 1f - (float)Math.Pow(keep, ms);
    }
}

public static class Localization
{
    static string[] mLanguages;
    static Dictionary<string, string[]> mDictionary;
    static bool mWarned;

    public static string[] knownLanguages
    {
        get
        {
            Load();
            return mLanguages;
        }
    }

    // The first language of the file, unless PlayerPrefs "Language" names another one.
    public static string language
    {
        get
        {
            Load();
            string first = mLanguages.Length > 0 ? mLanguages[0] : "English";
            string saved = PlayerPrefs.GetString("Language", first);
            return Array.IndexOf(mLanguages, saved) >= 0 ? saved : first;
        }
        set
        {
            Load();
            if (Array.IndexOf(mLanguages, value) < 0)
            {
                Debug.LogWarning("Localization: unknown language " + value);
                return;
            }
            PlayerPrefs.SetString("Language", value);
        }
    }

    // The value in the current language; the key itself when it is missing.
    public static string Get(string key)
    {
        if (key == null)
        {
            return null;
        }
        Load();
        int index = Array.IndexOf(mLanguages, language);
        string[] values;
        if (index >= 0 && mDictionary.TryGetValue(key, out values) && index < values.Length && !string.IsNullOrEmpty(values[index]))
        {
            return values[index];
        }
        return key;
    }

    static void Load()
    {
        if (mDictionary != null && mLanguages.Length > 0)
        {
            return;
        }
        mDictionary = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            if (!mWarned)
            {
                mWarned = true;
                Debug.LogWarning("Localization: no Resources/Localization text");
            }
            return;
        }
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0 || rows[0].Count < 2)
        {
            return;
        }
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
            {
                continue;
            }
            mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
    }

    // Comma-separated rows; a value in double quotes may hold commas, line breaks and "" for a quote.
    static List<List<string>> ReadCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool any = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                any = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
                any = true;
            }
            else if (c == '\n' || c == '\r')
            {
                if (any || cell.Length > 0)
                {
                    row.Add(cell.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                cell.Length = 0;
                any = false;
            }
            else
            {
                cell.Append(c);
            }
        }
        if (any || cell.Length > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
