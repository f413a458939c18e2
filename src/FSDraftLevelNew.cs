/// <summary>
/// Button handler that only broadcasts NewDraftLevelEvent, passing no data.
/// </summary>
public class FSDraftLevelNew : UnityEngine.MonoBehaviour {

	public void AddCallback()
	{
	    Messenger.Broadcast("NewDraftLevelEvent");
	}

}
