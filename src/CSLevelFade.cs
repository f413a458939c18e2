using UnityEngine;

/// <summary>
/// Full-screen colour fade drawn in OnGUI. It fades in on every scene load except the first.
/// </summary>
public class CSLevelFade : MonoBehaviour {
	private Texture2D _fadeOutTexture;
	private Texture2D _fadeInTexture;
	public Color fadeInColor = Color.white;
	public Color fadeOutColor = Color.white;

	float fadeSpeed = 5.0f;			// the fading speed
	int drawDepth = -1000;			// the texture's order in the draw hierarchy: a negative number means closer to the camera
	float alpha = 1.0f;				// the texture's alpha value between 0 and 1
	/// <summary>
	/// Alpha changes 5 per second, so a full fade takes 0.2 s.
	/// </summary>
	int fadeDir = -1;				// the direction to fade: in = -1 or out = 1

	/// <summary>
	/// Static, so it persists across scene loads; the first Start only sets it and disables itself.
	/// </summary>
	public static bool enableFade = false;

	public Texture2D fadeOutTexture
	{
		get
		{
			// Built lazily so colours set in the inspector before first use are included.
			if (_fadeOutTexture == null)
			{
				_fadeOutTexture = new Texture2D(1, 1);
				_fadeOutTexture.SetPixel(0, 0, fadeOutColor);
				_fadeOutTexture.Apply();
			}
			return _fadeOutTexture;
		}
	}

	public Texture2D fadeInTexture
	{
		get
		{
			if (_fadeInTexture == null)
			{
				_fadeInTexture = new Texture2D(1, 1);
				_fadeInTexture.SetPixel(0, 0, fadeInColor);
				_fadeInTexture.Apply();
			}
			return _fadeInTexture;
		}
	}

	private Texture2D fadeTexture
	{
		get
		{
			if (fadeDir == 1) 
				return fadeOutTexture;
			else
				return fadeInTexture;
		}
	}

	void Update ()
	{
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);	
	}

	void fade() 
	{
		Color newColor = GUI.color;
		newColor.a = alpha;
		
		GUI.color = newColor;
                
        GUI.depth = drawDepth;
                
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		
		// Turns off only after a finished fade-in; a finished fade-out keeps covering the screen.
		if (alpha == 0.0f && fadeDir == -1)
		{
			enabled = false;
		}
	}
	
	// Has to be on GUI so that it draws over the top of everything
	void OnGUI()
	{
		fade();
	}

	void Start()
	{
		if (!enableFade)
		{
			// don't fade first time we load the level
			enableFade = true;
			this.enabled = false;
			return;
		}
		fadeIn();
	}
	
	public void fadeOut() 
	{
		alpha = 0.0f;
		fadeDir = 1;
		enabled = true;
	}
	
	public void fadeIn() 
	{
		alpha = 1.0f;
        fadeDir = -1;
		enabled = true;
	}
}
