/*
 * Sends a play-start request for a chosen level, stage, leader and item list, then reports the
 * result through a completion or error callback. PutPlayStart stores the parameters and callbacks
 * in fields and starts the DoPutPlayStart coroutine. That coroutine polls the connection each
 * frame and unpacks the response. On success it records the returned play id and marks cached data
 * as dirty. Awake must run before PutPlayStart, because Awake creates the handler that holds the
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuNetworkPutPlayStart : MonoBehaviour
{ 
	/// <summary>
	/// Holds the completion and error callbacks; each PutPlayStart call overwrites them, so only
	/// the latest caller is notified.
	/// </summary>
	private NetworkHandleHolder<MenuNetworkPutPlayStart> Handler;
	private int gameLevel;
	private int stageId;
	private int leaderNeko;
	private List<NetworkHelper.PutPlayStart.RequestItem > requestItems;

	private int httpResponseCode;
	private int apiResponseCode;
    public int HttpStatus { get { return this.httpResponseCode; } }
	public int ApiStatus { get { return this.apiResponseCode; } }
	public int RequestStatus { get { return this.httpResponseCode == 200 ? this.apiResponseCode : this.apiResponseCode; } }

	public void Awake()
	{
		this.Handler = new NetworkHandleHolder<MenuNetworkPutPlayStart>();
	}
	
	private IEnumerator DoPutPlayStart()
	{
		// The narrowing casts wrap silently in unchecked code: a level of 70000 becomes 4464 as a
		// ushort.
		GameServer.Connection con = NetworkHelper.PutPlayStart.Connect(SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId,SingletonMonoBehaviour<NetworkLoginManager>.Instance.ApiKey, (ushort)this.gameLevel, (ushort)this.stageId, (uint)this.leaderNeko,this.requestItems.ToArray());
		while(!con.isDone)
		{
			yield return null;
		}
		// A failed or unreadable connection goes to the error callback before any status field is
		// written, so HttpStatus and ApiStatus keep their previous values.
		if(!con.isValidResponse)
		{
			Debug.Log(con.exception);
			if (this.Handler.Error != null) { this.Handler.Error(this); }
			yield break;
		}
		
		this.httpResponseCode = con.responseStatus;
		NetworkHelper.PutPlayStart response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutPlayStart>(con);
		this.apiResponseCode = response.Status;
		
		if(!this.CheckResponse(response))
		{
			if (this.Handler.Error != null) { this.Handler.Error(this); }
			yield break;
		}
        Global.Instance.GameArgument.PlayId = response.PlayId;
		// This is reached only on an API success, after the play id is stored, and it flags all
		// these cached categories as dirty at once.
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Add( Network.DirtyFlag.Flag.UserData | Network.DirtyFlag.Flag.StageList | Network.DirtyFlag.Flag.ItemList | Network.DirtyFlag.Flag.RankingGlobal | Network.DirtyFlag.Flag.RankingFriend | Network.DirtyFlag.Flag.DailyMission | Network.DirtyFlag.Flag.EventData );

		if (this.Handler.Complete != null) { this.Handler.Complete(this); }

	}

	/// <summary>
	/// Offline path: waits one second, then reports completion without contacting the server or
	/// setting a play id.
	/// </summary>
	private IEnumerator DoNoNetworkPutPlayStart() {
		yield return new WaitForSeconds (1.0f);
		if (this.Handler.Complete != null) {
			this.Handler.Complete (this);
		}
	}

	/// <summary>
	/// Only Success yields true; every listed error code and any unknown code falls through to
	/// false, which sends DoPutPlayStart to the error callback.
	/// </summary>
	private bool CheckResponse(NetworkHelper.PutPlayStart response)
	{
		Debug.Log("PutPlayStart Response Status: " + response.Status);
		
		switch ((NetworkStatus.ResponseCode)response.Status)
		{
		case NetworkStatus.ResponseCode.Success:
		{
			Debug.Log ("PutPlayStart Success!");
			return true;
		}
			
		case NetworkStatus.ResponseCode.ProfileDataNone:
		case NetworkStatus.ResponseCode.ProfileDataOverflow:
		case NetworkStatus.ResponseCode.ProfileDataFormaliesError:
		case NetworkStatus.ResponseCode.ApiKeyAcquisitionFailed:
		case NetworkStatus.ResponseCode.NotAutlorization:
		case NetworkStatus.ResponseCode.IncorrectFormatParameter:
		case NetworkStatus.ResponseCode.ServerException:
		case NetworkStatus.ResponseCode.InProgressServerMaintenance:
		case NetworkStatus.ResponseCode.ApplicaionVersionMismatch:
		default:
			break;
		}
		
		return false;
	}
	
	public void PutPlayStart(int level, int stage_id, int leader_neko, MasterCardItem.TYPE[] items, NetworkHandleHolder<MenuNetworkPutPlayStart>.Handler callback_complete, NetworkHandleHolder<MenuNetworkPutPlayStart>.Handler callback_error)
	{
		this.Handler.Complete = callback_complete;
		this.Handler.Error = callback_error;
		this.gameLevel = level;
		this.stageId = stage_id;
		this.leaderNeko = leader_neko;

		// A null items array throws here, before any coroutine starts; each item type is later
		// cast to a ushort id.
		Debug.Log (items.Length);
		this.requestItems = new List<NetworkHelper.PutPlayStart.RequestItem> ();
		foreach (MasterCardItem.TYPE i in items) {
			NetworkHelper.PutPlayStart.RequestItem ri = new NetworkHelper.PutPlayStart.RequestItem ();
			ri.item_id = (ushort)i;
			this.requestItems.Add(ri);
		}
		Debug.Log (this.requestItems.Count);

		// The call returns at once; the result arrives later through one of the stored callbacks.
		StartCoroutine ("DoPutPlayStart");
	}
};
