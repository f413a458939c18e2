/*
 * Typed view of a Parse UserRole row with a name and a numeric roleId, with a Role enum naming
 * known ids.
 */
using UnityEngine;

using Parse;

[ParseClassName("UserRole")]
public class UserRole : ParseObject {


	public enum Role
	{
		developer = 10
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

	[ParseFieldName("roleId")]
	public int roleId
	{
		get
		{
			return GetProperty<int>("roleId");
		}
		set
		{
			SetProperty<int>(value, "roleId");
		}
	}
}
