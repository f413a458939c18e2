/*
 * Maps the Parse class TestLevel to typed properties, each reading and writing its own field by
 * name through GetProperty and SetProperty.
 */
using UnityEngine;
using Parse;

[ParseClassName("TestLevel")]
public class TestLevel : ParseObject {

	public TestLevel() { }
	
	[ParseFieldName("LevelName")]
    public string LevelName {
		get { return GetProperty<string>("LevelName"); }
		set { SetProperty<string>(value, "LevelName"); }
    }

	[ParseFieldName("NumPlays")]
    public int NumPlays {
		get { return GetProperty<int>("NumPlays"); }
		set { SetProperty<int>(value, "NumPlays"); }
	}

	/// <summary>
	/// Creator holds a user object, so queries can match levels by who created them.
	/// </summary>
	[ParseFieldName("Creator")]
    public CSParseUser Creator {
		get { return GetProperty<CSParseUser>("Creator"); }
		set { SetProperty<CSParseUser>(value, "Creator"); }
    }

	[ParseFieldName("Data")]
    public string Data {
		get { return GetProperty<string>("Data"); }
		set { SetProperty<string>(value, "Data"); }
	}


}
