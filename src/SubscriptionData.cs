/*
 * Read-only typed view of a Parse row that links a user to a subscriber flag.
 */
using UnityEngine;

using Parse;

[ParseClassName("SubscriptionData")]
public class SubscriptionData : ParseObject {

	[ParseFieldName("user")]
	public CSParseUser user
	{
		get
		{
			return GetProperty<CSParseUser>("user");
		}
	}

	[ParseFieldName("isSubscriber")]
	public bool isSubscriber
	{
		get
		{
			return GetProperty<bool>("isSubscriber");
		}
	}
}
