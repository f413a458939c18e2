/*
 * Copies a level into a new draft owned by the current user and child, publicly readable but
 * writable only by that user. It saves the copy and passes it to the callback; if the save fails
 * it logs an error and the callback is never called.
 */
using UnityEngine;
using System.Collections;
using System.Threading.Tasks;

using Parse;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class StudioLevelController {
	public static IEnumerator HandleRemixLevel(StudioLevel origLevel, Callback<StudioLevel> callback)
	{
		StudioLevel newLevel = new StudioLevel ();
		// Copies only the in-memory data, not dataFile, so the source's data should already have
		// been loaded through RequestData.
		newLevel.data = origLevel.data;
		// "Castle" becomes "Castle Remix".
		newLevel.name = origLevel.name + " Remix";
		newLevel.template = origLevel.template;
		newLevel.parent = CSParseUser.CurrentUser;
		newLevel.creator = ChildProfile.CurrentChild;
		newLevel.publishStatus = StudioLevel.PublishStatus.Draft;
		var acl = new ParseACL(CSParseUser.CurrentUser);
		acl.PublicReadAccess = true;
		acl.PublicWriteAccess = false;
		newLevel.ACL = acl;

		Task task = newLevel.SaveAsync();
		while (!task.IsCompleted) {
			yield return null;
		}
		if (task.IsFaulted || task.IsCanceled) {
			Debug.LogError ("HandleRemix failed.");
			yield break;
		}

		callback (newLevel);
	}
}
