/*
 * Parse-backed user-made level whose content and thumbnail are stored as separate ParseFiles.
 * Coroutines download them over WWW and cache the results in private fields, so a repeat thumbnail
 * request reuses the texture it already downloaded. SaveData and SaveThumbnail start the file
 * upload and assign the file reference at once without waiting for the upload to finish. Template
 * and publish status are stored as integers.
 */
using UnityEngine;
using System.Collections;

using Newtonsoft.Json;
using Parse;

[ParseClassName("StudioLevel")]
public class StudioLevel : ParseObject 
{
	/// <summary>
	/// Stored as its integer value, so reordering the members changes what saved levels mean.
	/// </summary>
	public enum Template
	{
		Platformer
	}

	public enum PublishStatus
	{
		Draft,
		Published,
	}

	/// <summary>
	/// Per-instance texture cache filled by the first successful RequestThumbnail.
	/// </summary>
	private Texture2D mIconTexture;
	
	/// <summary>
	/// With no thumbnail file, the icon is left unchanged.
	/// </summary>
	public IEnumerator RequestThumbnail(UITexture icon)
	{
		if(mIconTexture == null)
		{
			if(thumbnail != null)
			{
	        	WWW textureRequest = new WWW (thumbnail.Url.AbsoluteUri);
	        	yield return textureRequest;
	            mIconTexture = textureRequest.texture;
	            icon.mainTexture = mIconTexture;
	        }
	    }
	    else
	    {
        	icon.mainTexture = mIconTexture;
	    }
	}

	public void SaveThumbnail(byte[] bytes)
	{
		ParseFile thumbnailFile = new ParseFile("thumbnail.jpg", bytes);
		thumbnailFile.SaveAsync();
		thumbnail = thumbnailFile;
	}

	/// <summary>
	/// Not a Parse column: it holds only what RequestData downloaded or SaveData was given, and it
	/// is null before either runs.
	/// </summary>
	private string mData;
	public string data
	{
		get
		{
			return mData;
		}
		set
		{
			mData = value;
		}
	}

	/// <summary>
	/// Calls back with null when there is no data file; otherwise it caches the downloaded text and
	/// passes it on.
	/// </summary>
	public IEnumerator RequestData(Callback<string> callback)
	{
		if(dataFile != null)
		{
			Debug.Log("Requesting data: " + dataFile.Url.AbsoluteUri);
			WWW dataRequest = new WWW(dataFile.Url.AbsoluteUri);
			yield return dataRequest;

			mData = dataRequest.text;
			
			callback(mData);
		}
		else
		{
			callback(null);
		}
	}

	public void SaveData(string dataString)
	{
		mData = dataString;

		// The text is uploaded as UTF-8 bytes in a file named data.json.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(mData);
		ParseFile file = new ParseFile("data.json", bytes);
		file.SaveAsync();
		dataFile = file;
	}

	public bool isPublished
	{
		get
		{
			return publishStatus == PublishStatus.Published;
		}
	}

	public bool isMine
	{
		get
		{
			// Needs both creator and CurrentChild to be non-null; they are compared by ObjectId.
			return creator.ObjectId == ChildProfile.CurrentChild.ObjectId;
		}
	}

	public void IncrementPlays()
	{
	}

	[ParseFieldName("parent")]
	public CSParseUser parent
	{
		get
		{
			return GetProperty<CSParseUser>("parent");
		}
		set
		{
			SetProperty<CSParseUser>(value, "parent");
		}
	}

	[ParseFieldName("creator")]
	public ChildProfile creator
	{
		get
		{
			return GetProperty<ChildProfile>("creator");
		}
		set
		{
			SetProperty<ChildProfile>(value, "creator");
		}
	}

	[ParseFieldName("name")]
	public string name
	{
		get
		{
			return GetProperty<string>("name");
		}
		set
		{
			SetProperty<string>(value, "name");
		}
	}

	[ParseFieldName("dataFile")]
	public ParseFile dataFile
	{
		get
		{
			return GetProperty<ParseFile>("dataFile");
		}
		set
		{
			SetProperty<ParseFile>(value, "dataFile");
		}
	}

	[ParseFieldName("template")]
	public Template template
	{
		get
		{
			return (Template)GetProperty<int>("template");
		}
		set
		{
			SetProperty<int>((int)value, "template");
		}
	}

	[ParseFieldName("publishStatus")]
	public PublishStatus publishStatus
	{
		get
		{
			// Draft is stored as 0 and Published as 1.
			return (PublishStatus)GetProperty<int>("publishStatus");
		}
		set
		{
			SetProperty<int>((int)value, "publishStatus");
		}
	}

	[ParseFieldName("thumbnail")]
	public ParseFile thumbnail
	{
		get
		{
			return GetProperty<ParseFile>("thumbnail");
		}
		set
		{
			SetProperty<ParseFile>(value, "thumbnail");
		}
	}
}
