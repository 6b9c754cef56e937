/*
 * Holds rental friend entries and the selected one, with lookup by user id.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserRentalFriendData
{
	public Detail Selected;

	public List<Detail> Details;

	public UserRentalFriendData()
	{
	}

	/// <summary>
	/// UIDで検索する
	/// </summary>
	public Detail SearchByUserId(int user_id)
	{
		// Returns the first Detail whose UserId matches, or null; UserId is uint and user_id is
		// int, so both are compared as long and a negative user_id never matches.
		foreach (var d in Details)
		{
			if (d.UserId == user_id)
				return d;
		}
		return null;
	}

	[Serializable]
	public class Detail
	{
		public uint UserId;

		public int FacebookId;

		public string UserName;

		public string UserAvatorUrl;

		public UITexture UserAvatorTexture;

		public int LeaderNekoId;

		public int LeaderNekoLevel;
	}
}
