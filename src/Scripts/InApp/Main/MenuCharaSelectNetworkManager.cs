/*
 * Sends one of two per-character requests, unlock or leader change, through MenuNetworkBase.
 * ConnectPutCatUnlock or ConnetcPutCatLeader stores the request type and character id, then calls
 * Connect. The OnConnect and OnGetResponse overrides both switch on the stored ConnectType to
 * build and read the matching request.
 */
using UnityEngine;

public class MenuCharaSelectNetworkManager : MenuNetworkBase
{
    // 通信種類
    public enum CONNECT_TYPE
    {
        NONE,
        PUTCATUNLOCK,
        PUTCATLEADER,
    }


    // レスポンスで返ってくるデータ変数
    public int  ReturnCatCoin;
    public int  ReturnGem;

    // 送信するデータ変数
    protected CONNECT_TYPE  ConnectType     = CONNECT_TYPE.NONE;
    /// <summary>
    /// Sent with the request cast to an unsigned value.
    /// </summary>
    protected int           ParamCarId;


    protected override void OnInit()
    {
    }


    protected override GameServer.Connection OnConnect()
    {
        GameServer.Connection con = null;

        switch( ConnectType )
        {
        case CONNECT_TYPE.PUTCATUNLOCK:
            con = NetworkHelper.PutCatUnlock.Connect( UserId, ApiKey, ( uint )ParamCarId );
            break;
        case CONNECT_TYPE.PUTCATLEADER:
            con = NetworkHelper.PutCatLeader.Connect( UserId, ApiKey, ( uint )ParamCarId );
            break;
        }

        return con;
    }


    protected override bool OnGetResponse( GameServer.Connection con )
    {
        // Returns false only when the status check fails and is judged a system error. Otherwise
        // it returns true, including for statuses that pass the check but are not zero.
        int StatusCode = 0;
        NetworkHelper.PutCatUnlock _putcatunlock = null;
        NetworkHelper.PutCatLeader _putcatleader = null;

        switch( ConnectType )
        {
        case CONNECT_TYPE.PUTCATUNLOCK:
            _putcatunlock = NetworkHelper.Utility.UnpackResponse< NetworkHelper.PutCatUnlock >( con );
            StatusCode = _putcatunlock.Status;
            break;
        case CONNECT_TYPE.PUTCATLEADER:
            _putcatleader = NetworkHelper.Utility.UnpackResponse< NetworkHelper.PutCatLeader >( con );
            StatusCode = _putcatleader.Status;
            break;
        }

        // ステータスコードの検査
        if( CheckReturnStatus( ( ushort )StatusCode ) == false ) {
            if( CheckRetusnStatusSystemError() == true ) {
                return false;
            }
        } else {
            // Balances are copied only for an unlock with status 0. The response's GoldTuna field
            // is stored in ReturnGem.
            if( StatusCode == 0 ) {
                switch( ConnectType )
                {
                case CONNECT_TYPE.PUTCATUNLOCK:
                    ReturnCatCoin = ( int )_putcatunlock.CatCoin;
                    ReturnGem = ( int )_putcatunlock.GoldTuna;
                    break;
                case CONNECT_TYPE.PUTCATLEADER:
                    break;
                }
            }
        }

        return true;
    }


    // 通信開始
    
    public void ConnectPutCatUnlock(
        int catId,
        DelegateNetworkHandler complete_callback,
        DelegateNetworkHandler error_callback,
        DelegateNetworkHandler maintenance_callback,
        DelegateNetworkHandler versiondiffecence_callback )
    {
        // Type and id are set before Connect so that OnConnect builds the unlock request for this
        // character.
        ConnectType = CONNECT_TYPE.PUTCATUNLOCK;
        ParamCarId = catId;
        Connect( complete_callback, error_callback, maintenance_callback, versiondiffecence_callback );
    }

    public void ConnetcPutCatLeader(
        int catId,
        DelegateNetworkHandler complete_callback,
        DelegateNetworkHandler error_callback,
        DelegateNetworkHandler maintenance_callback,
        DelegateNetworkHandler versiondiffecence_callback )
    {
        // Same sequence as the unlock call, selecting the leader request instead.
        ConnectType = CONNECT_TYPE.PUTCATLEADER;
        ParamCarId = catId;
        Connect( complete_callback, error_callback, maintenance_callback, versiondiffecence_callback );
    }
}
