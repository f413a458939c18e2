/*
 * Exercises the Parse SDK from a Unity scene, with a ParseObject subclass holding a string-to-int
 * dictionary and a MonoBehaviour whose methods save objects, log in, sign up, query levels and
 * build records with access rules. Networked steps are chained with ContinueWith, so each step
 * runs only after the earlier task ends and checks IsFaulted or IsCanceled first.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;

[ParseClassName("TestJSONObject")]
public class TestJSONObject : ParseObject
{

	public TestJSONObject(){}

	/// <summary>
	/// The whole dictionary is stored under the single missionData field, so it is read and written
	/// as one value.
	/// </summary>
	[ParseFieldName("missionData")]
	 public Dictionary<string,int> missionData {
		 get { return GetProperty<Dictionary<string,int>>("missionData"); }
		 set { SetProperty<Dictionary<string,int>>(value,"missionData"); }
	 }
}

public class TestParse : MonoBehaviour
{
	
	void Start ()
	{
		TestSubclass();


		// TestSubclass returns before its login finishes, so this reads whichever user is current
		// at startup, if any.
		Debug.Log("Current user: " + (CSParseUser.CurrentUser != null ? CSParseUser.CurrentUser.Username : null));
	}
	
	void Update(){
	
		// Only in the editor, each P key press starts another login and profile save, so repeated
		// presses create more profiles.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.P)){
			TestSubclass();

		}
	}
	
	void TestObject(){
		var testObject = new ParseObject ("TestObject");
		testObject ["joe"] = "schmoe";
		testObject.SaveAsync();
	}

	void TestSecurity(){
		ParseUser.LogInAsync ("Joe", "PASSWORD_PLACEHOLDER").ContinueWith (t => {
	 		if (t.IsFaulted || t.IsCanceled){
				Debug.LogError ("Bad login");
			} 
			
			else {
				// Login was successful
				var secureObject = new ParseObject ("SecureObject");
				secureObject["levelName"] = "My Fun Level";
				// Anyone may read the object, but only the current user may write it.
				secureObject.ACL = new ParseACL (CSParseUser.CurrentUser) 
					{ PublicReadAccess = true, PublicWriteAccess = false };
				
				secureObject.SaveAsync();
			}
		});
	}

	void TestSubclass () {
		ParseObject.RegisterSubclass<TestLevel>();
		
		ParseUser.LogInAsync ("asdasd", "PASSWORD_PLACEHOLDER").ContinueWith (t => {
				// On a failed or cancelled login, nothing is created or saved.
				if (t.IsFaulted || t.IsCanceled){
					Debug.LogError ("Bad login");
					return;
				}

				ChildProfile profile = new ChildProfile();

				profile.parent = CSParseUser.CurrentUser;
				profile.displayName = "Joe";
				profile.icon = 3;

				profile.ACL = new ParseACL (CSParseUser.CurrentUser) 
												 { PublicReadAccess = true, PublicWriteAccess = false };
 
				profile.SaveAsync().ContinueWith(saveTask => {
					Debug.Log(saveTask.Exception);

					Debug.Log (saveTask.IsCompleted);
					Debug.Log (saveTask.IsFaulted);

					Debug.Log("After save ObjectId="+profile.ObjectId);
					// The logs above run for every outcome, and only a successful save goes on to
					// link the profile to the user.
					if (saveTask.IsFaulted || saveTask.IsCanceled){
						return;
					}
					// Runs only once the profile save task has succeeded, so the list refers to the
					// saved profile.
					CSParseUser.CurrentUser.AddToList("childProfiles", profile);
					CSParseUser.CurrentUser.SaveAsync();
						

					});


		});
		 
	}
	
	void TestGetUserLevels(){
		
		ParseObject.RegisterSubclass<TestLevel>();
		ParseUser.LogInAsync ("Joe2", "PASSWORD_PLACEHOLDER").ContinueWith (t => {
			// Matches levels whose Creator points to the user with this fixed object id, and the
			// new user object only carries that id.
			var levelQuery = new ParseQuery<TestLevel>().WhereEqualTo("Creator", new CSParseUser() { ObjectId = "cFwLWZDjoL" });
			
			levelQuery.FindAsync().ContinueWith ( queryTask => {
				if (queryTask.IsFaulted || queryTask.IsCanceled){
					Debug.LogError ("Level query failed");
					return;
				}
				
				IEnumerable<TestLevel> levels = queryTask.Result;
				
				foreach (TestLevel level in levels ){
					Debug.Log("Found level: "+level.LevelName);
				}
			});
			 
		});
		
	}
	
	void TestUser(){
		CSParseUser user = new CSParseUser () {
			Username = "Joe2",
			Password = "PASSWORD_PLACEHOLDER",
			Email = "joe2@mail.example"
		};
		
		user["phone"] = "555-0100";
		
		user.SignUpAsync ().ContinueWith  (t => {
			Debug.Log(t.Exception);
			
			Debug.Log (t.IsCompleted);
			Debug.Log (t.IsFaulted);
		});
	}

}	
