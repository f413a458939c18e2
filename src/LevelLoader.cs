/*
 * Transition step that releases inactive draw calls and unused assets, collects garbage, then
 * asynchronously loads the scene named in NextLevelName.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour {

	public static string NextLevelName;

	private IEnumerator Start() {
		
		if(NextLevelName == null) {
			Debug.LogWarning("Set NextLevelName before loading this scene");
			yield break;
		}
		
		yield return new WaitForEndOfFrame();

		UIDrawCall.ReleaseInactive();
        AsyncOperation unloadOp = Resources.UnloadUnusedAssets();
		yield return unloadOp;

		System.GC.Collect();

		AsyncOperation loadOp = Application.LoadLevelAsync(NextLevelName);
		yield return loadOp;
	}
}
