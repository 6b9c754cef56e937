/*
 * Handles the invite-start button click, which only writes a debug log line.
 */
using UnityEngine;

public class MenuInviteFacebookFriendHandler : MonoBehaviour
{
	/// <summary>
	/// 招待画面オープンボタン
	/// </summary>
	public void OnClickInviteStartButton()
	{
		Debug.Log("Invite Start");
	}
}
