/*
 * Screen where the player picks a gender and then an age bracket, with tweened entrances for each
 * button group. The choice is stored in PlayerPrefs, in the current child's profile and in
 * analytics before the screen returns to level selection. A gender tap reveals that gender's age
 * buttons, and the first age tap reveals the submit button. Static helpers read and write the same
 * keys, which carry the current child's ObjectId as a suffix, so each saved child keeps separate
 * values. Skipping sets a flag that makes ShouldShowPanel return false.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class CSGenderAgePanel : MonoBehaviour
{
    private const string Male = "male";
    private const string Female = "female";

    public GameObject submitButton;
    /// <summary>
    /// Set on the first age tap so that later taps don't replay the submit button's entrance.
    /// </summary>
    bool mSubmitOnstaged = false;
    public GameObject girlButton;
    public GameObject boyButton;
    public GameObject boyAgeParent;
    public GameObject girlAgeParent;

    string mGender = string.Empty;
    /// <summary>
    /// Stays -1 until an age is tapped; GetSavedAgeBracket returns the same value when nothing is
    /// stored.
    /// </summary>
    int mAgeBracket = -1;
    List<UIButton> mBoyAges = new List<UIButton>();
    List<UIButton> mGirlAges = new List<UIButton>();

    static Color mSelectedColor = new Color(1,1,1);
    static Color mDeselectedColor = new Color(0.5f, 0.5f, 1);

    static string GENDER_KEY = "gender";
    static string AGE_BRACKET_KEY = "ageBracket";
    /// <summary>
    /// This key has no per-child suffix, so one skip hides the panel for every profile on the
    /// device.
    /// </summary>
    static string SKIPPED_KEY = "skippedGenderAge";

    public static void ResetData()
    {
        PlayerPrefs.DeleteKey(GetGenderKey());
        PlayerPrefs.DeleteKey(GetAgeKey());
        PlayerPrefs.DeleteKey(SKIPPED_KEY);
    }

    public static void SetAgeAndGender(int age, string gender)
    {
        PlayerPrefs.SetInt(GetAgeKey(), age);
        PlayerPrefs.SetString(GetGenderKey(), gender);
    }

    static string GetAgeKey()
    {
        string key = AGE_BRACKET_KEY;
        // Example: for a child with ObjectId abc the key is ageBracketabc; with no child, or a
        // child not yet saved, it is plain ageBracket.
        if (ChildProfile.CurrentChild != null && ChildProfile.CurrentChild.ObjectId != null)
        {
            key += ChildProfile.CurrentChild.ObjectId.ToString();
        }

        return key;
    }

    static string GetGenderKey()
    {
        string key = GENDER_KEY;
        if (ChildProfile.CurrentChild != null && ChildProfile.CurrentChild.ObjectId != null)
        {
            key += ChildProfile.CurrentChild.ObjectId.ToString();
        }

        return key;
    }

    public static string GetSavedGender()
    {
        return PlayerPrefs.GetString(GetGenderKey(), string.Empty);
    }

    public static int GetSavedAgeBracket()
    {
        return PlayerPrefs.GetInt(GetAgeKey(), -1);
    }

    public static bool ShouldShowPanel()
    {
        if (PlayerPrefs.GetInt(SKIPPED_KEY, 0) == 1)
            return false;

        // A non-empty gender stored under the current child's key means the questions were already
        // answered.
        if (PlayerPrefs.GetString(GetGenderKey()) != string.Empty)
            return false;

        return true;
    }
    
    private void Awake()
    {
        ResolutionSwitchController.SetAtlas("LevelSelectionAtlas", "LevelSelectionAtlasHD", "LevelSelectionAtlasSD");
        // Submit stays hidden until an age is picked, and both age groups stay hidden until a
        // gender is picked.
        submitButton.SetActive(false);
        // List position i is highlighted when bracket i is chosen, so the children's hierarchy
        // order must match the Age0Callback to Age4Callback numbering.
        foreach (var button in boyAgeParent.GetComponentsInChildren<UIButton>())
        {
            button.defaultColor = mDeselectedColor;
            mBoyAges.Add(button);
        }

        foreach (var button in girlAgeParent.GetComponentsInChildren<UIButton>())
        {
            button.defaultColor = mDeselectedColor;
            mGirlAges.Add(button);
        }

        boyAgeParent.SetActive(false);
        girlAgeParent.SetActive(false);

        girlButton.GetComponent<UIButton>().defaultColor = mDeselectedColor;
        boyButton.GetComponent<UIButton>().defaultColor = mDeselectedColor;
    }
	
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(OnstageGenderButtons());
	}

    void OnGUI()
    {
        GUI.contentColor = new Color(0, 0, 0, 0);
        GUILayout.Label("Test");
    }

    IEnumerator OnstageGenderButtons()
    {
        // The buttons start off-screen at x = ±800, then after 0.3 seconds slide to ±150 with an
        // overshooting ease.
        girlButton.transform.localPosition = new Vector3(-800, 20, 0);
        boyButton.transform.localPosition = new Vector3(800, 20, 0);

        yield return new WaitForSeconds(0.3f);

        var onstageTime = 0.5f;
        girlButton.transform.DOLocalMove(new Vector3(-150, 20, 0), onstageTime).SetEase(Ease.OutBack);
        boyButton.transform.DOLocalMove(new Vector3(150, 20, 0), onstageTime).SetEase(Ease.OutBack);
    }

    IEnumerator OnstageAgeButtons()
    {
        // Both lists are walked using the boy count, so the girl group must have at least as many
        // buttons.
        for (int i = 0; i < mBoyAges.Count; ++i)
        {
            var oldPos = mBoyAges[i].transform.localPosition;
            oldPos.y = -800;
            mBoyAges[i].transform.localPosition = oldPos;

            oldPos = mGirlAges[i].transform.localPosition;
            oldPos.y = -800;
            mGirlAges[i].transform.localPosition = oldPos;
        }

        var onstageTime = 0.5f;

        // Each pair rises to y = -190, one pair every 0.1 seconds, so five pairs finish staggered
        // over about 0.9 seconds.
        for (int i = 0; i < mBoyAges.Count; ++i)
        {
            mBoyAges[i].transform.DOLocalMoveY(-190, onstageTime).SetEase(Ease.OutBack);
            mGirlAges[i].transform.DOLocalMoveY(-190, onstageTime).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    public void GirlCallback()
    {
        GenderCallback(Female);
    }

    public void BoyCallback()
    {
        GenderCallback(Male);
    }

    void GenderCallback(string gender)
    {
        mGender = gender;

        girlButton.GetComponent<UIButton>().defaultColor = gender == Female ? mSelectedColor : mDeselectedColor;
        boyButton.GetComponent<UIButton>().defaultColor = gender == Male ? mSelectedColor : mDeselectedColor;
        girlAgeParent.SetActive(gender == Female);
        boyAgeParent.SetActive(gender == Male);

        // Every gender tap replays the age entrance, including a switch from one gender to the
        // other.
        StartCoroutine(OnstageAgeButtons());
    }

    public void Age0Callback()
    {
        AgeCallback(0);
    }
    public void Age1Callback()
    {
        AgeCallback(1);
    }
    public void Age2Callback()
    {
        AgeCallback(2);
    }
    public void Age3Callback()
    {
        AgeCallback(3);
    }
    public void Age4Callback()
    {
        AgeCallback(4);
    }

    void AgeCallback(int ageIndex)
    {
        mAgeBracket = ageIndex;
        // Both groups are updated together, so the highlight survives a change of gender.
        for (int i = 0; i < mBoyAges.Count; i++)
        {
            mBoyAges[i].defaultColor = mAgeBracket == i ? mSelectedColor : mDeselectedColor;
            mGirlAges[i].defaultColor = mAgeBracket == i ? mSelectedColor : mDeselectedColor;
        }

        StartCoroutine(OnstageSubmitButton());
    }

    IEnumerator OnstageSubmitButton()
    {
        if (mSubmitOnstaged)
            yield break;
        mSubmitOnstaged = true;

        submitButton.SetActive(true);
        submitButton.transform.localPosition = new Vector3(0, -500, 0);

        var onstageTime = 0.5f;
        submitButton.transform.DOLocalMoveY(-275, onstageTime).SetEase(Ease.OutBack);
    }

    void GoBack()
    {
        var gameState = GameObject.FindObjectOfType<CSGameStateController>();
        gameState.LoadLevelSelection();
    }

    public void SkipCallback()
    {
        // Only the device-wide skip flag is set; no gender or age is stored.
        PlayerPrefs.SetInt(SKIPPED_KEY, 1);
        GoBack();
    }

    public void SubmitCallback()
    {
        StartCoroutine(SaveChildProperties());
    }

    IEnumerator SaveChildProperties()
    {
        // Saved locally first, under keys that include the current child's ObjectId when it has
        // one.
        PlayerPrefs.SetString(GetGenderKey(), mGender);
        PlayerPrefs.SetInt(GetAgeKey(), mAgeBracket);

        CSAnalytics.SetGenderAge(mGender, mAgeBracket);
        CSAnalytics.SendEvent("GenderAge");

        var requestParams = new Dictionary<string, object>();
        requestParams.Add(GENDER_KEY, mGender);
        requestParams.Add(AGE_BRACKET_KEY, mAgeBracket);

        // With no current child, only PlayerPrefs and analytics receive the values. A failed
        // online save is logged, and the screen still leaves.
        if (ChildProfile.CurrentChild != null)
        {
            var child = ChildProfile.CurrentChild;
            child.age = mAgeBracket;
            child.gender = mGender;

            var task = child.SaveAsync();
            while (!task.IsCompleted)
                yield return null;

            var gameState = GameObject.FindObjectOfType<CSGameStateController>();
            gameState.HideWaiting();

            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.LogError("Set age and gender failed.");
            }
        }

        GoBack();
    }
}
