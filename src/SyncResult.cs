/*
 * Typed view of a Parse SyncResult row holding a coin total and a missions-completed string.
 */
using UnityEngine;

using Parse;

[ParseClassName("SyncResult")]
public class SyncResult : ParseObject {

	[ParseFieldName("coinsTotal")]
	public int coinsTotal
	{
		get
		{
			return GetProperty<int>("coinsTotal");
		}
		set
		{
			SetProperty<int>(value, "coinsTotal");
		}
	}

	[ParseFieldName("missionsCompleted")]
	public string missionsCompleted
	{
		get
		{
			return GetProperty<string>("missionsCompleted");
		}
		set
		{
			SetProperty<string>(value, "missionsCompleted");
		}
	}
}
