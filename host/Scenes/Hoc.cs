// The Hour of Code panel on the map's last chapter page (the "HOC page" of
// CSLevelScrollView.JumpToHOCPage), with the map's button that scrolls to it.
using UnityEngine;

public static partial class Scenes
{
    static void HOCPage(GameObject ui, CSLevelScrollView pages)
    {
        Build.Button(ui, "HOCButton", pages, "JumpToHOCPage", "Hour of Code");
        GameObject page = pages.transform.GetChild(pages.transform.childCount - 1).gameObject;
        GameObject go = Build.Go("HOCPanel", page);
        CSHOCPanel panel = go.AddComponent<CSHOCPanel>();
        panel.ParentGatePrefab = Resources.Load<GameObject>("Prefabs/ParentGate");
        Build.Button(go, "CertificateButton", panel, "GetCertificateCallback", "Get Certificate");
        Build.Button(go, "TwitterButton", panel, "ShareToTwitter", "Tweet");
        Build.Button(go, "FacebookButton", panel, "ShareOnFacebook", "Share");
    }
}
