/*
 * Sends a finished play's result to the server and reports the outcome through caller callbacks.
 * Init copies credentials and stage from global singletons and prepares a relogin handler.
 * PutPlayResult stores four callbacks, marks the result dirty and starts DoPutPlayResult. That
 * coroutine retries only on unreadable responses, stops at the first readable answer and maps its
 * status to complete, maintenance, version mismatch, relogin or error; a successful relogin
 * resends with the new key.
 */
using UnityEngine;
using System.Collections;

public class PutPlayResultNetworkController : MonoBehaviour
{
	/// <summary>
	/// Callbacks for the four outcomes of one send.
	/// </summary>
	public class HandleHolder
	{
		public DelegateNetworkHandler Complete;
		public DelegateNetworkHandler Error;
		public DelegateNetworkHandler Maintenance;
		public DelegateNetworkHandler VersionDifferent;

		public HandleHolder()
		{
			this.Complete = null;
			this.Error = null;
			this.Maintenance = null;
		}

		public HandleHolder( DelegateNetworkHandler complete, DelegateNetworkHandler error, DelegateNetworkHandler maintenance,DelegateNetworkHandler versiondifferent )
		{
			this.Complete = complete;
			this.Error = error;
			this.Maintenance = maintenance;
			this.VersionDifferent = versiondifferent;
		}
	}

	/// <summary>
	/// Every callback receives this controller, so the caller can read Status and the sent values.
	/// </summary>
	public delegate void DelegateNetworkHandler( PutPlayResultNetworkController controller );

    /// <summary>
    /// Maximum attempts per send while responses are invalid.
    /// </summary>
    private const int RETRY_NUM = 3;

    public NetworkHandleHolder<NetworkLoginManager> ReLoginHandleHolder = null;

    private HandleHolder putGameConnectHandle = null;

	public string ApiKey = null;            /// APIアクセスキー
	
	public uint UserId = 0;                 /// ユーザID
	
	public string PlayId = null;            /// プレイID

	public ushort Level = 0;				/// レベル番号

	public ushort StageId = 0;					/// ステージ情報
	
	public ushort Retire = 0;					/// コンテニュー情報
	
	public ushort WinFlag = 0;					/// クリア情報

	public uint Score = 0;					/// スコア ( プレイヤー )

	public ulong CatCoin = 0;					///ネココイン獲得数

	public uint RescueCat = 0;					///MISSION_RESCUECAT実績

	public uint DestoryEnemy = 0;				///MISSION_DESTORYENEMY実績(通常敵撃破数)
	
	public uint DestoryBoss = 0;				///MISSION_DESTORYENEMY実績(ボス撃破数)

    public int mErrorCode = 0;				    /// 結果エラーコード

    [System.Flags]
    public enum DirtyFlag
    {
        None = 0,
        PutGameResult = 1 << 0,
        PutGameRetry = 1 << 1,
    };
    /// <summary>
    /// PutGameResult is set when a send starts and cleared only on success, so it shows whether the
    /// result still needs sending.
    /// </summary>
    public DirtyFlag dirtyFlags = DirtyFlag.None;

    private int responseStatus = 0;


    public int Status
    {
        get { return responseStatus; }
    }

    public DirtyFlag DirtyFlags
    {
        get { return dirtyFlags; }
        private set { dirtyFlags = value; }
    }

    public void AddDirtyFlag(DirtyFlag flag)
    {
        dirtyFlags |= flag;
    }

    public void RemoveDirtyFlag(DirtyFlag flag)
    {
        dirtyFlags &= ~flag;
    }

    public bool HasDirtyFlag(DirtyFlag flag)
    {
        // True only when every bit of flag is set.
        return (dirtyFlags & flag) == flag ? true : false;
    }

    
    private void Start()
    {
    }

    /// <summary>
    /// Must run before PutPlayResult, which writes into the HandleHolder created here.
    /// </summary>
    public void Init()
    {

        ApiKey = SingletonMonoBehaviour<NetworkLoginManager>.Instance.ApiKey;
        UserId = SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId;
        Level = (ushort)SingletonMonoBehaviour<Global>.Instance.GameArgument.Level;
        StageId = (ushort)SingletonMonoBehaviour<Global>.Instance.GameArgument.Stage;
        PlayId = SingletonMonoBehaviour<Global>.Instance.GameArgument.PlayId;

        putGameConnectHandle = new HandleHolder();
        ReLoginHandleHolder = new NetworkHandleHolder<NetworkLoginManager>();
        // After relogin the new API key is read and the whole send runs again, retry count
        // included.
        ReLoginHandleHolder.Complete = (NetworkLoginManager manager) =>
        {
            ApiKey = SingletonMonoBehaviour<NetworkLoginManager>.Instance.ApiKey;
            StartCoroutine("DoPutPlayResult");
        };
        ReLoginHandleHolder.Error = (NetworkLoginManager manager) =>
        {
            // Relogin failures map status codes like a send: 9900 maintenance, 9500 version
            // mismatch, otherwise error.
            if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.RequestStatus == 9900)
            {
                putGameConnectHandle.Maintenance(this);
            }
            else if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.RequestStatus == 9500)
            {
				//バージョン不一致
                putGameConnectHandle.VersionDifferent(this);
            }
            else
            {
                putGameConnectHandle.Error(this);
            }
        };
		

    }

	private IEnumerator DoPutPlayResult()
	{
        // Waits half a second before the first attempt.
        yield return new WaitForSeconds(0.5f);
			bool isConnectSuccess = false;

        int errorCode = 0;

		int i;
		for( i = 0; i < RETRY_NUM; i++ )
		{
			GameServer.Connection con = NetworkHelper.PutPlayResult.Connect( UserId, ApiKey, PlayId, Retire, WinFlag, Level, StageId, Score, CatCoin, RescueCat, DestoryEnemy, DestoryBoss );
			// The connection is polled once per frame until done.
			while( !con.isDone )
            {
                yield return null;

            }

			// Only invalid responses are retried; after three of them the loop ends with errorCode
			// 0 and the Error callback runs.
			if( !con.isValidResponse )
			{
				continue;
			}
            // Status keeps the transport status of the last valid response.
            responseStatus = con.responseStatus;
			NetworkHelper.PutPlayResult response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutPlayResult>( con );
			// On status 0, daily mission results are imported and the stage-unlock flag is set
			// from StageUnlock == 1.
			if( CheckResponse( response.Status ) )
			{
					SingletonMonoBehaviour<Global>.Instance.DailyMissionClear.Import( response );

					SingletonMonoBehaviour<Global>.Instance.IsNowStageUnlocked = (response.StageUnlock == 1) ? true : false;

					isConnectSuccess = true;
					errorCode = 0;
					break;
			}
			// Any non-zero server status ends the attempts without retry.
			errorCode = (int)response.Status;
			// 失敗
			break;
		}

        if (isConnectSuccess)
        {
            // 通信成功
            RemoveDirtyFlag(DirtyFlag.PutGameResult);
            putGameConnectHandle.Complete(this);
        }
        else
        {
            // 9800 starts a relogin instead of a callback; its handlers then either resend or
            // report through the same callbacks.
            switch (errorCode)
            {
                case 0:
                    putGameConnectHandle.Error(this);
                    yield break;
                case 9800:
                    SingletonMonoBehaviour<NetworkLoginManager>.Instance.PostLogin( ReLoginHandleHolder );
                    yield break;
                case 9900:
                    putGameConnectHandle.Maintenance(this);
                    yield break;
				case 9500:
					//バージョン不一致エラー
					putGameConnectHandle.VersionDifferent(this);
					yield break;
            }
            putGameConnectHandle.Error(this);

        }
    }


    public void PutPlayResult(DelegateNetworkHandler callback_complete, DelegateNetworkHandler callback_error, DelegateNetworkHandler callback_maintenance,DelegateNetworkHandler callback_versiondifferent )
    {
        // Assigning replaces all flags with PutGameResult, clearing PutGameRetry.
        DirtyFlags = DirtyFlag.PutGameResult;

        putGameConnectHandle.Complete = callback_complete;
        putGameConnectHandle.Error = callback_error;
        putGameConnectHandle.Maintenance = callback_maintenance;
        putGameConnectHandle.VersionDifferent = callback_versiondifferent;

        // Each call starts a new coroutine; one already running keeps running.
        StartCoroutine("DoPutPlayResult");
    }
	
	
		
	/// <summary>
	/// Only status 0 counts as success.
	/// </summary>
	private bool CheckResponse( ushort response_status )
	{
		if( response_status == 0 )
		{
			return true ;
		}
		
		return false;
	}
}
