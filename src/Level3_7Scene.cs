/*
 * Sets the camera background and fog to the same dark grey, then runs Chapter3Base's Start.
 */
using UnityEngine; 

public class Level3_7Scene : Chapter3Base 
{
	protected override void Start()
	{
		Camera.main.backgroundColor = new Color(0.2f, 0.2f, 0.2f);
		RenderSettings.fogColor = new Color(0.2f, 0.2f, 0.2f);
		RenderSettings.fogDensity = .1f;
		
		base.Start();
	}
}
