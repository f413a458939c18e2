using UnityEngine;

/// <summary>
/// Since NGUI atlases copy data from other atlases, they can have a single reference for the whole atlas.
/// Setting this property will switch out all pointers to this atlas.
/// Use this class to set the atlas that should be referenced.
/// </summary>
public class ResolutionSwitchController : MonoBehaviour {
    /// <summary>
    /// The atlases that have the reference property. For example, Resources/Atlas/UIAtlas references UIAtlasHD.
    /// </summary>
    [Tooltip("The atlases that have the reference property. For example, Resources/Atlas/UIAtlas references UIAtlasHD.")]
    public UIAtlas[] ReferenceAtlases;

    /// <summary>
    /// The low resolution atlas names.
    /// </summary>
    [Tooltip("The low resolution atlas names.")]
    public string[] SDAtlasNames;

    /// <summary>
    /// The high resolution atlas names.
    /// </summary>
    [Tooltip("The high resolution atlas names.")]
    public string[] HDAtlasNames;

    /// <summary>
    /// The reference font to switch.
    /// </summary> 
    public UIFont ReferenceFont;

    /// <summary>
    /// The SD font in the resources folder.
    /// </summary>
    public string SDFontName;
    
    /// <summary>
    /// The HD font in the resources folder.
    /// </summary>
    public string HDFontName;

    [HideInInspector]
    public UIAtlas ReplacementAtlas;

    /// <summary>
    /// Only the first live instance does the switch; later ones destroy themselves in Awake.
    /// </summary>
    private static ResolutionSwitchController instance;

    public bool disableInEditor = true;

    [Tooltip("The minimum dpi where HD textures will be used. Otherwise will switch to SD textures.")]
    public float retinaMinimumDPI = 160f;

    public static bool isHD = false;

    /// <summary>
    /// Sets the atlas to the reference.
    /// </summary>
    /// <param name="referenceAtlas">The atlas that users are pointing to.</param>
    /// <param name="hdAtlasName">The name of the high resolution atlas.</param>
    /// <param name="sdAtlasName"> name of the small resolution atlas.</param>
    public static void SetAtlas(UIAtlas referenceAtlas, string hdAtlasName, string sdAtlasName)
    {
        UIAtlas replacementAtlas;
        if (isHD)
        {
            Debug.Log("Setting texture to HD");
            // Loads from Resources/Atlas/; a missing name leaves replacementAtlas null.
            replacementAtlas = Resources.Load("Atlas/" + hdAtlasName, typeof(UIAtlas)) as UIAtlas;
            referenceAtlas.replacement = replacementAtlas;
        }
        else
        {
            Debug.Log("Setting texture to SD");
            replacementAtlas = Resources.Load("Atlas/" + sdAtlasName, typeof(UIAtlas)) as UIAtlas;
            referenceAtlas.replacement = replacementAtlas;
        }

        Debug.Log("ReplacementAtlas: " + replacementAtlas);
    }

    /// <summary>
    /// The reference atlas is also looked up under Resources/Atlas/.
    /// </summary>
    public static void SetAtlas(string referenceAtlasName, string hdAtlasName, string sdAtlasName)
    {
        UIAtlas referenceAtlas = Resources.Load<UIAtlas>("Atlas/" + referenceAtlasName);
        SetAtlas(referenceAtlas, hdAtlasName, sdAtlasName);
    }


    private void Awake()
    {
        // Returns before claiming the instance, so isHD stays false and no atlas is swapped in the
        // editor.
        if (disableInEditor && Application.isEditor)
        {
            return;
        }
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        Debug.Log("Screen dpi: "+Screen.dpi);
        // E.g. 326 dpi with the 160 threshold gives HD, 132 gives SD. Screen.dpi is 0 when
        // unknown, which gives SD.
        isHD = Screen.dpi >= retinaMinimumDPI;

        // Names pair by index, so both name arrays need at least as many entries as
        // ReferenceAtlases.
        for (int i = 0; i < ReferenceAtlases.Length; i++)
        {
            SetAtlas(ReferenceAtlases[i], HDAtlasNames[i], SDAtlasNames[i]);
        }

        UIFont replacementFont;
        if (isHD)
        {
            Debug.Log("Setting font to HD");
            replacementFont = Resources.Load("Atlas/" + HDFontName, typeof(UIFont)) as UIFont;
            ReferenceFont.replacement = replacementFont;
        }
        else
        {
            Debug.Log("Setting font to SD");
            replacementFont = Resources.Load("Atlas/" + SDFontName, typeof(UIFont)) as UIFont;
            ReferenceFont.replacement = replacementFont;
        }
        // Makes widgets already in the scene refresh against the swapped atlases and font.
        NGUITools.Broadcast("MarkAsChanged");
    }
}
