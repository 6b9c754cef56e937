/*
 * Base for menu network requests. A subclass supplies the connection and parses the response, and
 * this class drives the request from Update through flags. Init copies credentials from
 * NetworkLoginManager and must run before Connect, which stores four callbacks and sets a flag so
 * the next Update starts DoNetworkConnect. Response parsing calls CheckReturnStatus and then
 * CheckRetusnStatusSystemError, which set flags for a relogin, maintenance or version difference.
 * A relogin waits RELOGIN_POST_WAIT seconds, posts a login, and on success sends the original
 * request again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using static GameServer;
using NetworkHelper;
using Debug = UnityEngine.Debug;
using Facebook.MiniJSON;

public class MenuNetworkBase : MonoBehaviour {
	[SerializeField]
	private ConnectingIndicator Indicator;
	public NetworkHandleHolder<NetworkLoginManager> ReLoginHandleHolder;
	protected HandleHolder handleHolder;

	public String PlatformId;
	public String UUID;
	public String ApiKey;
	public uint UserId;

	private int responseStatus;
	public int Status { get { return responseStatus; } }
	public uint ReturnStatus {get;protected set;}
	
	private bool IsStartConnenct; 
	private bool IsStartConnenctRelogin;

	private bool IsStartConnectMaintenance; 
	private bool IsStartConnectVersionDifference; 

	protected const float RELOGIN_POST_WAIT = 5.0f;	//再ログイン時の、ポスト開始までのウェイト

	private float ReloginCounter;

	void Start () {
		
	}
	
	/// <summary>
	/// Coroutines are started by name, so these strings must match the method names. Maintenance is
	/// handled before version difference, and each returns right after calling its handler.
	/// </summary>
	void Update () {
		if( IsStartConnenct ){
			StartCoroutine("DoNetworkConnect");
			IsStartConnenct = false;
		}
		if( IsStartConnenctRelogin ){
			// The wait only counts while the relogin flag is set and goes back to zero once the
			// relogin starts. The retry begins after more than 5 seconds.
			ReloginCounter += Time.deltaTime;
			if(ReloginCounter > RELOGIN_POST_WAIT){
				Debug.Log("再ログイン開始！");

				StartCoroutine("DoNetworkRelogin");
				IsStartConnenctRelogin = false;
				ReloginCounter = 0.0f;
			}
		}	
		if( IsStartConnectMaintenance ){ 
			IsStartConnectMaintenance = false;
			if( handleHolder.Maintenance != null ){
				handleHolder.Maintenance(this);
			}
			return; 
		} 
		if( IsStartConnectVersionDifference ){ 
			IsStartConnectVersionDifference = false;
			if( handleHolder.VersionDifference != null ){
				handleHolder.VersionDifference(this);
			}
			return; 
		} 

	}
	public void Init(){
		UUID = SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID;
		PlatformId = SingletonMonoBehaviour<NetworkLoginManager>.Instance.PlatformId;
		ApiKey = SingletonMonoBehaviour<NetworkLoginManager>.Instance.ApiKey;
		UserId = SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId;
		Debug.Log("UserId="+UserId);
		if(Indicator == null){
			// Searches from the scene root, inactive objects included, and takes the first
			// indicator found.
			ConnectingIndicator[] supported_state_list = transform.root.gameObject.GetComponentsInChildren<ConnectingIndicator>(true);
			if(supported_state_list != null){
				Indicator = supported_state_list[0];
				Debug.Log("ConnectingIndicator Find!!");
			}
		}
		OnInit ();

		// A relogin that completes sets the connect flag, so the last request is sent again with
		// the new key. A relogin that fails schedules another relogin.
		ReLoginHandleHolder = new NetworkHandleHolder<NetworkLoginManager>();
		ReLoginHandleHolder.Complete = (NetworkLoginManager manager) =>{
			Debug.Log("通信再送！");
			IsStartConnenct = true;
		};

		ReLoginHandleHolder.Error = (NetworkLoginManager manager) =>{
			Debug.Log("再ログイン再送！");
			IsStartConnenctRelogin = true;
		};

		IsStartConnenct = false; 
		IsStartConnenctRelogin = false; 
		IsStartConnectMaintenance = false; 
		IsStartConnectVersionDifference = false; 
	}
	/// <summary>
	/// Calls Error when the connection gives no valid response. When OnGetResponse returns false,
	/// no callback runs here, and what follows depends on the flags the parse may have set. The
	/// indicator is stopped on every exit path.
	/// </summary>
	protected IEnumerator DoNetworkConnect(){
		Indicator.Play(ConnectingIndicator.Type.Normal);
		Connection con = OnConnect();
		while (! con.isDone) {
			yield return null;
		}
		if (!con.isValidResponse) {
			Debug.Log(con.exception);
			if( handleHolder.Error != null ){ 
				handleHolder.Error(this);
			}
			Indicator.Stop();
			yield break;
		}
		//レスポンスでエラー
		responseStatus = con.responseStatus;
		if (OnGetResponse (con) == true) {
		} else {
			Indicator.Stop();
			yield break;
		}
		//以降、通信が成功した場合
		if(handleHolder.Complete != null ){ 
			handleHolder.Complete(this); 
		}
		Indicator.Stop();
	}
	/// <summary>
	/// Posts a login with the stored platform ID and UUID. An invalid response calls the relogin
	/// Error, which schedules another attempt.
	/// </summary>
	protected IEnumerator DoNetworkRelogin(){
		Connection con = OnReloginConnect();
		while (! con.isDone) {
			yield return null;
		}
		if (!con.isValidResponse) {
			Debug.Log(con.exception);
			if( ReLoginHandleHolder.Error != null){
				ReLoginHandleHolder.Error(SingletonMonoBehaviour<NetworkLoginManager>.Instance);
			}
			yield break;
		}
		//レスポンスでエラー
		responseStatus = con.responseStatus;
		if (OnGetReloginResponse (con) == true) {
		} else {
			//ここでの再ログインチェックで引っかかった場合は、何度も再ログインするため、ポストをやり直す
			Debug.Log("再ログイン再送！");
			IsStartConnenctRelogin = true;
			yield break;
		}
		//以降、通信が成功した場合
		if( ReLoginHandleHolder.Complete != null){
			ReLoginHandleHolder.Complete(SingletonMonoBehaviour<NetworkLoginManager>.Instance);
		}
	}

	/// <summary>
	/// Stores the code in ReturnStatus for the later system checks and returns true only for 0.
	/// Every listed code falls through to default and returns false.
	/// </summary>
	protected bool CheckReturnStatus(ushort response_status){
		ReturnStatus = response_status;
		Debug.Log ("Response Status: "+response_status);
		switch (response_status) {
		case 0: 		//ステータスコード　正常
			Debug.Log("Success!");
			return true;
		case 1200:
		case 1201:
		case 1204:
		case 1400:
		case 1401:
		case 1005:
		case 9500:
		case 9700:
		case 9800:
		case 9900:
		case 9999:
		default:
			break;
		}
		return false;
	}
	/// <summary>
	/// Works on the ReturnStatus stored by CheckReturnStatus, so that call must come first. Codes
	/// are checked in a fixed order: 9800 for relogin, then 9900 for maintenance, then 9500 for
	/// version difference. The first match sets its flag and returns true.
	/// </summary>
	protected bool CheckRetusnStatusSystemError(){
		if(CheckReturnStatusRelogin()){ 
			return true; 
		} 

		if(CheckReturnStatusMaintenance()){ 
			return true; 
		} 

		if(CheckReturnStatusVersionDefference()){ 
			return true; 
		} 

		return false; 
	} 

	private bool CheckReturnStatusRelogin(){ 
		if(ReturnStatus == 9800 ){ 
			IsStartConnenctRelogin = true; 
			return true; 
		} 
		return false; 
	} 

	private bool CheckReturnStatusMaintenance(){ 
		if(ReturnStatus == 9900 ){ 
			IsStartConnectMaintenance = true; 
			return true; 
		} 
		return false; 
	} 

	private bool CheckReturnStatusVersionDefference(){ 
		if(ReturnStatus == 9500 ){ 
			IsStartConnectVersionDifference = true; 
			return true; 
		} 
		return false; 
	} 

    public delegate void DelegateNetworkHandler(MenuNetworkBase manager);
    public class HandleHolder
    {
        public DelegateNetworkHandler Complete;
        public DelegateNetworkHandler Error;
		public DelegateNetworkHandler Maintenance;
		public DelegateNetworkHandler VersionDifference;

        /// <summary>
        /// VersionDifference is not assigned here and keeps its default of null.
        /// </summary>
        public HandleHolder(){
            this.Complete = null;
            this.Error = null;
			this.Maintenance = null;
        }
		public HandleHolder(DelegateNetworkHandler complete, DelegateNetworkHandler error, DelegateNetworkHandler maintenance, DelegateNetworkHandler versiondifference)
        {
            this.Complete = complete;
            this.Error = error;
            this.Maintenance = maintenance;
            this.VersionDifference = versiondifference;
        }
    }

    /// <summary>
    /// Replaces any earlier callbacks. The request starts on the next Update, not inside this call.
    /// </summary>
    public void Connect(DelegateNetworkHandler callback_complete, DelegateNetworkHandler callback_error, DelegateNetworkHandler callback_maintenance, DelegateNetworkHandler callback_versiondifference) {
		handleHolder = new HandleHolder ();
		handleHolder.Complete = callback_complete;
		handleHolder.Error = callback_error;
		handleHolder.Maintenance = callback_maintenance;
		handleHolder.VersionDifference = callback_versiondifference;
		IsStartConnenct = true;
	}

	protected virtual void OnInit(){}
	protected virtual GameServer.Connection OnConnect(){ return null; }
	protected virtual bool OnGetResponse(Connection con){ return true;}

	//以下、再ログインチェック
	protected GameServer.Connection OnReloginConnect(){
		Connection con = NetworkHelper.PostLogin.Connect(this.PlatformId, this.UUID);
		return con;
	}

	/// <summary>
	/// A repeated 9800 returns false, so another relogin is scheduled. Any other non-zero code
	/// returns true, which leads on to the relogin Complete. On status 0 the new API key is stored
	/// in NetworkLoginManager and the local copies are refreshed.
	/// </summary>
	protected bool OnGetReloginResponse(Connection con){
		NetworkHelper.PostLogin post_login = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PostLogin> (con);
		if (CheckReturnStatus (post_login.Status) == false) {
			if( CheckReturnStatusRelogin() ){
				return false;
			}
		}else{
			//ステータス正常
			if (post_login.Status == 0) {
				Debug.Log("再ログインＯＫ！");
				SingletonMonoBehaviour<NetworkLoginManager>.Instance.ApiKey = post_login.ApiKey;
				UUID = SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID;
				PlatformId = SingletonMonoBehaviour<NetworkLoginManager>.Instance.PlatformId;
				ApiKey = SingletonMonoBehaviour<NetworkLoginManager>.Instance.ApiKey;	//再ログインで渡された新しい値をセット（リクエストは常に最新を参照するので）
				UserId = SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId;   
			}
		}
		return true;
	}
}
