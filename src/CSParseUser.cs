/*
 * Extends the Parse user with typed properties stored under Parse field keys. Each getter and
 * setter uses the key named in its ParseFieldName attribute, and CurrentUser returns the base
 * current user cast to this type.
 */
using System;
using UnityEngine;

using Parse;

[Serializable]
public class CSParseUser : ParseUser {

  public CSParseUser() {
  }
  
  public new static CSParseUser CurrentUser {
    get {
      // A direct cast, so it throws InvalidCastException if the current Parse user is not a
      // CSParseUser.
      if (ParseUser.CurrentUser != null) return (CSParseUser) ParseUser.CurrentUser;
      return null;
    }
  }
	
	[ParseFieldName("isDevice")]
	public bool isDevice {
		get { return GetProperty<bool> ("isDevice"); }
		set { SetProperty<bool> (value, "isDevice"); }
	}
  
	[ParseFieldName("subscriptionData")]
	public SubscriptionData subscriptionData {
		get { return GetProperty<SubscriptionData> ("subscriptionData"); }
		set { SetProperty<SubscriptionData> (value, "subscriptionData"); }
	}

  /// <summary>
  /// False when subscriptionData is null; otherwise it returns the stored isSubscriber flag.
  /// </summary>
  public bool isSubscriber {
    get {
      if (subscriptionData == null) return false;
      return subscriptionData.isSubscriber;
    }
  } 
  
  [ParseFieldName("role")]
  public UserRole role {
    get { return GetProperty<UserRole>("role"); }
    set { SetProperty<UserRole>(value, "role"); }
  }
  
  [ParseFieldName("uid")]
  public string uid {
    get { return GetProperty<string>("uid"); }
    set { SetProperty<string>(value, "uid"); }
  }
}
