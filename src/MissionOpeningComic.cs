/*
 * Shows a comic strip loaded from Resources, picking HD or SD art, and scrolls it sideways on a
 * timer. When the timer ends or the player skips, it broadcasts ComicComplete and loads the next
 * mission. NextMissionId and ComicTextureName are static and must be set before this object
 * starts.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class MissionOpeningComic : MonoBehaviour
{
	public float PreTime = 1.5f;
	public float SlideTime = 10;
	public float PostTime = 1.5f;

	public const string ComicComplete = "ComicComplete";
	public static CSMissionId NextMissionId;
	
	public static string ComicTextureName;
	
	private Texture mComicTexture;
	private UITexture mUITexture;

	void Awake()
	{
	}

	void Start()
	{
		string pathPrefix = ResolutionSwitchController.isHD ? "HD/" : "SD/";
		string path = "Comics/" + pathPrefix + ComicTextureName;

		mComicTexture = Resources.Load(path) as Texture;
		mUITexture = GetComponentInChildren<UITexture>();
		mUITexture.mainTexture = mComicTexture;

		// Starts at x -512 and slides to -1536, a 1024-unit pan over SlideTime.
		mUITexture.transform.localPosition = new Vector3(-512, 0, 0);

		StartCoroutine(ComicSequence());
	}

	void Update()
	{
		// GetKey fires on every frame the key is held, but DoneCallback disables the component, so
		// holding the key triggers it only once.
		if (Input.GetKey(KeyCode.Escape) ||
		    Input.GetKey(KeyCode.Space))
		{
			// Escape, or Space Key pressed.
			DoneCallback();
		}
	}

	IEnumerator ComicSequence()
	{
		yield return new WaitForSeconds(PreTime);

		mUITexture.transform.DOLocalMoveX(-1536, SlideTime).SetEase(Ease.InOutSine);

		yield return new WaitForSeconds(SlideTime);

		yield return new WaitForSeconds(PostTime);

		DoneCallback();
	}

	public void Skip()
	{
		DoneCallback();
	}

	private void DoneCallback()
	{
		// Done once: no more key checks, and the timer stops.
		enabled = false;
		StopAllCoroutines();
		Messenger.Broadcast(ComicComplete);
		CSGameStateController gm = FindObjectOfType<CSGameStateController>();
		gm.LoadMission(NextMissionId, false);
	}

	/// <summary>
	/// Kills any tween still on the texture and releases the loaded texture.
	/// </summary>
	void OnDestroy()
	{
		DOTween.Kill(mUITexture.transform);
        Resources.UnloadAsset(mComicTexture);
	}
}
