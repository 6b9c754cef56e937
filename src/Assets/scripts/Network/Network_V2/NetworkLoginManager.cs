/*
 * Acts as the client for the game server's login and data API. Each operation follows the same
 * path: a public method stores the caller's NetworkHandleHolder in a per-operation field, often
 * registers a retry for an expired key, and starts a coroutine by its string name. That coroutine
 * polls the connection every frame, runs DefaultCheckInvalidError and DefaultCheckResponse,
 * records the HTTP and API status codes, writes the unpacked data into Global or local fields,
 * clears a DirtyFlags entry, and invokes Complete. AutoLogin chains the FB check, the FB-linked
 * login and an optional overwrite confirmation, and hands one result to the holder given to
 * AutoLogin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static GameServer;

//----------------------------------------------------------------------------
// UI Scriptとは別にNetwork通信担当オブジェクトを作る事で
// UI Scriptは通信状態による一時的な画面処理を記憶しなくてよくなる
// GameSceneにはManagerを置く
//----------------------------------------------------------------------------

//----------------------------------------------------------------------------
// Login用API処理
// 基本的な使い方
//
// 大抵の処理は、Network Helperでリクエスト処理を行い、結果をStartCoroutineで
// 走らせるコルーチンで受け取る形で行われています。
//----------------------------------------------------------------------------
public partial class NetworkLoginManager : SingletonMonoBehaviour<NetworkLoginManager>
{
    //------------------------------------------------------------------------
    // ログインハンドラ
    private NetworkHandleHolder<NetworkLoginManager> autoLoginHandler;

    // アドレス変更に置ける確認ポップアップを上げるかどうか
    private bool inquiryFacebookIdOverWrite = false;

    //確認ポップアップ表示中かどうか
    private bool signalInquiryFacebookIdOverWrite = false;

    // ログイン時にPlatformIDの不一致を信号化するフラグ
    private bool signalFacebookLoginErrorIdRelationAnotherUser = false;

    /// <summary>
    /// Write-only channel for the answer to the overwrite confirmation. The assigned value decides,
    /// in DoAutoLogin, between overwriting the FB link and logging out to a device-only login.
    /// Clearing signalInquiryFacebookIdOverWrite releases the wait loops in DoLoginWithFacebook and
    /// DoAutoLogin, so whoever handles autoLoginHandler.InquiryFacebookIdOverWrite must eventually
    /// assign this property, or AutoLogin never reaches a result.
    /// </summary>
    public bool InquiryFacebookIdOverWrite
    {
        set
        {
            inquiryFacebookIdOverWrite = value;
            // 確認ポップアップが表示を終了したら
            // 確認待ちの状態を終了する
            signalInquiryFacebookIdOverWrite = false;
        }
    }

    /// <summary>
    /// Posts a plain login carrying the PlatformId and UUID fields, which DoPostLogin sends. On
    /// success, DoPostLogin replaces ApiKey and UserId. Each of the four outcomes is forwarded to
    /// the matching callback on autoLoginHandler, so the AutoLogin caller gets exactly the result
    /// of this request.
    /// </summary>
    private void loginWithoutFacebook()
    {
        // Glovalクラスが持つApiKeyとUserIdを用いてのログイン
        PostLogin
        (
            new NetworkHandleHolder<NetworkLoginManager>
            (
                (NetworkLoginManager manager) => //完了時
                {
                    Debug.Log("** No Facebook Login Complete! **");
                    // autoLoginHandler is used without a null check here and in the sibling
                    // lambdas, so AutoLogin must have been given a holder whose Complete, Error,
                    // Maintenance and VersionDifferent callbacks are set.
                    autoLoginHandler.Complete(this);
                }
                ,
                (NetworkLoginManager manager) => //エラー時
                {
                    Debug.Log("** No Facebook Login Error **");
                    autoLoginHandler.Error(this);
                }
                ,
                (NetworkLoginManager manager) => //メンテナンス時
                {
                    Debug.Log("** No Facebook Login Now Maintenance **");
                    autoLoginHandler.Maintenance(this);
                }
                ,
                (NetworkLoginManager manager) => //バージョン異常時
                {
                    Debug.Log("** No Facebook Login Now VersionDifferent **");
                    autoLoginHandler.VersionDifferent(this);
                }
            )
        );
    }

    //システムログインもFacebookログインもログイン完了後にデータの取得を必要とする
    private IEnumerator DoLoginWithFacebook()
    {
        // This local is captured by every callback lambda below. The wait loop at the end keeps
        // the coroutine alive until a callback clears it, which lets DoAutoLogin's yield return
        // StartCoroutine resume only after the login has produced a result.
        bool signal = true;

        // GlobalのFacebookIdを含めたログイン
        // DoLoginWithFacebookの確認ポップアップを上げなかった場合のみ、
        // Facebook IDを含めたログインが成功した時に処理が移行する
        PostLoginFacebook(
            new NetworkHandleHolder<NetworkLoginManager>(
                (NetworkLoginManager manager) =>
                { //完了時
                    Debug.Log("** Facebook Relationship Login Complete! **");
                    signal = false;
                    autoLoginHandler.Complete(this);
                },
                (NetworkLoginManager manager) =>
                { //エラー時
                    Debug.Log("** Facebook Relationship Login Login Error **");
                    // Only API status 2702 leads to the overwrite confirmation. Any other failure
                    // status ends AutoLogin through Error. RequestStatus is read from the manager
                    // that the callback receives, and DoPostLoginFacebook stored that status just
                    // before reporting the error.
                    if (manager.RequestStatus == 2702)
                    {
                        // DoAutoLogin reads this flag after this coroutine returns. True makes it
                        // carry on to the overwrite decision instead of stopping.
                        signalFacebookLoginErrorIdRelationAnotherUser = true;

                        // Clears any earlier answer so that a previous "overwrite" choice cannot
                        // be reused if the popup is never answered.
                        inquiryFacebookIdOverWrite = false;

                        // Without an inquiry callback no one can answer the popup, so the mismatch
                        // is reported through Error instead.
                        if (autoLoginHandler.InquiryFacebookIdOverWrite != null)
                        {
                            //ポップアップを上げているのであれば、確認ポップアップを上げる信号を入れる
                            signalInquiryFacebookIdOverWrite = true;
                            // The signal is raised before the callback is invoked. If the callback
                            // assigns InquiryFacebookIdOverWrite synchronously, the setter then
                            // clears it. Raising it afterwards would leave it stuck at true.
                            autoLoginHandler.InquiryFacebookIdOverWrite(this);
                            // Clearing the local signal hands the wait over to
                            // signalInquiryFacebookIdOverWrite alone. The loop below keeps running
                            // until the popup answer arrives through the property setter.
                            signal = false;
                        }
                        else
                        {
                            signal = false;
                            autoLoginHandler.Error(this);
                        }
                    }
                    else
                    {
                        signal = false;
                        autoLoginHandler.Error(this);
                    }
                },
                (NetworkLoginManager manager) =>
                { //ネットワークモード時
                    Debug.Log("** acebook Relationship Login Now Maintenance **");
                    signal = false;
                    autoLoginHandler.Maintenance(this);
                },
                (NetworkLoginManager manager) =>
                { //バージョン異常時
                    Debug.Log("** acebook Relationship Login  Now VersionDifferent **");
                    autoLoginHandler.VersionDifferent(this);
                }
            )
        );
        // Exits only when the request has finished and no confirmation is pending. For example,
        // status 2702 with an inquiry callback leaves signal false and the inquiry flag true until
        // the setter runs.
        while (signal || signalInquiryFacebookIdOverWrite)
        {
            yield return null;
        }

    }

    // ポップアップ確認が入ったら
    //FacebookIdを上書きする、及びログイン作業の再開
    private void loginWithFacebookIdOverwrite()
    {
        // Sends PlatformId, UUID and FB.UserId to the relogin endpoint. The callbacks forward
        // every outcome to autoLoginHandler, so this request's result is AutoLogin's final result.
        PostReloginFacebook
        (
            new NetworkHandleHolder<NetworkLoginManager>
            (
                (NetworkLoginManager manager) =>
                { //完了時
                    Debug.Log("** Facebook Id Overwrite Relationship Login Complete! **");
                    autoLoginHandler.Complete(this);
                },
                (NetworkLoginManager manager) =>
                { //エラー時
                    Debug.Log("** Facebook Id Overwrite Relationship Login Error **");
                    autoLoginHandler.Error(this);
                },
                (NetworkLoginManager manager) =>
                { //ネットワークモード時
                    Debug.Log("** Facebook Id Overwrite Relationship Now Maintenance **");
                    autoLoginHandler.Maintenance(this);
                },
                (NetworkLoginManager manager) =>
                { //バージョン異常時
                    Debug.Log("** Facebook Id Overwrite Relationship  Now VersionDifferent **");
                    autoLoginHandler.VersionDifferent(this);
                }
            )
        );
    }

    //FacebookIDがPlatformIDと合致するかどうかを確認する
    private bool isMatchPlatformId = false;
    /// <summary>
    /// Sets isMatchPlatformId only indirectly: DoPostLoginCheckFacebook writes the field before
    /// invoking the Complete callback given here. So the value is current once this coroutine
    /// returns after a success.
    /// </summary>
    private IEnumerator DoCheckFacebookId()
    {
        // Captured by the callbacks. The loop at the end holds DoAutoLogin at its yield until the
        // check reports.
        bool signal = true;

        PostLoginCheckFacebook
        (
            new NetworkHandleHolder<NetworkLoginManager>
            (
                (NetworkLoginManager manager) =>
                { //完了時
                    // Nothing needs to be copied here, because the match result was already stored
                    // in isMatchPlatformId before Complete was invoked.
                    signal = false;
                },
                (NetworkLoginManager manager) =>
                { //エラー時
                    signal = false;
                    Debug.Log("** Facebook Id Check Error **");
                    // On error the whole AutoLogin reports Error. DoAutoLogin still resumes
                    // afterwards and reads isMatchPlatformId, which keeps whatever value it held
                    // before this request.
                    autoLoginHandler.Error(this);
                },
                (NetworkLoginManager manager) =>
                { //ネットワークモード時
                    Debug.Log("** Facebook Id Check Error Now Maintenance **");
                    autoLoginHandler.Maintenance(this);
                },
                (NetworkLoginManager manager) =>
                { //バージョン異常時
                    Debug.Log("** Facebook Id Check Error Now VersionDifferent **");
                    autoLoginHandler.VersionDifferent(this);
                }
            )
        );

        // Polls once per frame until a callback clears the signal.
        while (signal)
        {
            yield return null;
        }

    }


    /// <summary>
    /// Two paths run here. When FB.IsLoggedIn is false, only the device login runs. Otherwise the
    /// server is asked whether FB.UserId matches the stored platform ID. A match goes straight to
    /// the overwrite popup. A mismatch first tries the FB-linked login and reaches the popup only
    /// on status 2702. After the popup, the answer picks either the overwrite relogin or FB logout
    /// plus device login.
    /// </summary>
    private IEnumerator DoAutoLogin()
    {
        //Facebookにログインしていないのであれば、Globalクラスが持つApiKey,UserIdを使用して
        //ゲームのサーバーにログイン
        if (FB.IsLoggedIn == false)
        {
            // loginWithoutFacebook only starts the request, and yield break ends this coroutine at
            // once. The result arrives later through autoLoginHandler.
            loginWithoutFacebook();
            yield break;
        }

        //Facebookアカウントがゲーム内のサーバーと一致しているかどうか
        //そして、アドレス変更の為のログインの確認ポップアップの為に、確認を行う
        yield return StartCoroutine("DoCheckFacebookId");

        //Facebookアカウントがゲーム内のサーバーと一致しているなら、確認ポップアップ表示へ
        //不一致なら、Facebookアカウントと端末で保持している各種IDでログイン
        if (isMatchPlatformId == false)
        {
            // Reset before starting the sub-coroutine, so that a true left from an earlier
            // AutoLogin cannot send this run into the popup path.
            signalFacebookLoginErrorIdRelationAnotherUser = false;

            // Waits for DoLoginWithFacebook to finish, including any popup it raised, before the
            // flag below is checked.
            yield return StartCoroutine("DoLoginWithFacebook");
            //戻ってきた時に、PlatformIDの不一致が発生したのであれば、確認ポップアップの
            //処理へ進む
            if (signalFacebookLoginErrorIdRelationAnotherUser == false) yield break;
        }
        else
        {
            // Clears any earlier answer so that, with no inquiry callback, the code below falls
            // through to logout and device login.
            inquiryFacebookIdOverWrite = false;
            // With no inquiry callback, no popup is shown and inquiryFacebookIdOverWrite stays
            // false, so execution goes straight to the logout branch.
            if (autoLoginHandler.InquiryFacebookIdOverWrite != null)
            {
                // Raised before the callback runs, for the same reason as in DoLoginWithFacebook:
                // a synchronous answer through the setter must be able to clear it.
                signalInquiryFacebookIdOverWrite = true;
                autoLoginHandler.InquiryFacebookIdOverWrite(this);

                // Waits until InquiryFacebookIdOverWrite is assigned, because the setter is the
                // only place in this class that clears the signal.
                while (signalInquiryFacebookIdOverWrite)
                {
                    // Checks once per frame, at the end of the frame, while the popup is open.
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        // Both paths reach this point: a match that went through the popup, and a mismatch with
        // status 2702. True means the user chose to overwrite the link.
        if (inquiryFacebookIdOverWrite == true)
        {
            // Starts the overwrite relogin. Its callbacks report the final outcome to
            // autoLoginHandler.
            loginWithFacebookIdOverwrite();
        }
        else
        {
            //Facebookログアウト処理
            //プレイヤー名処理
            FacebookController.Instance.FacebookLogout();
            // The name is reset after FacebookLogout, and the device-only login follows, so the
            // account continues without FB data.
            Global.Instance.User.SetUserNameToDefault();
            //プレイヤー名処理終わり
            loginWithoutFacebook();
        }
    }


    /// <summary>
    /// Entry point for the whole login sequence. The holder receives one outcome callback, or
    /// InquiryFacebookIdOverWrite when a confirmation popup is needed.
    /// </summary>
    public void AutoLogin(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Stored before the coroutine starts, because every path in DoAutoLogin and its helpers
        // reports through this field. A second AutoLogin call replaces it, so the pending
        // callbacks then report to the newer holder.
        autoLoginHandler = holder;
        Debug.Log("** Start Auto Login **");
        // Coroutines here are started by string name. Unity finds the method by that name at
        // runtime, so renaming a Do* method without updating the string stops the request without
        // any compile error.
        StartCoroutine("DoAutoLogin");
    }
    //------------------------------------------------------------------------
    // キャンペーン
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getCampaignList;

    /// <summary>
    /// One campaign entry kept after CreateCampaignList filters the server list. Only the id, name,
    /// item type and quantity are copied into it.
    /// </summary>
    public class CampaignList
    {
        /// <summary>
        /// Copied from the server entry. It is uint here, while PutCampaignCode takes a uint id and
        /// stores it as ulong.
        /// </summary>
        public uint CampaignId;

        //---- この文字列は、特に利用しない ------
        public string CampaignName;

        //---- この文字列は、特に利用しない ------
        public string LimitFrom;

        //---- この文字列は、特に利用しない ------
        public string LimitTo;

        /// <summary>
        /// Copied as given by the server. This class does not interpret it.
        /// </summary>
        public int ItemType;
        public int ItemQunantity;
    }

    /// <summary>
    /// Null until the first successful campaign fetch, and null again after DeleteCampaignList.
    /// Each successful fetch replaces the whole list.
    /// </summary>
    private List<CampaignList> campaignListData;

    /// <summary>
    /// Requests the campaign list with the current UserId and ApiKey, then keeps only the campaigns
    /// that are active now before invoking Complete. Failures go through the two default checks,
    /// which call Error, Maintenance, VersionDifferent or ReLogin and end the coroutine early.
    /// </summary>
    private IEnumerator DoGetCampaignList()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetCampaignList
            .Connect(this.UserId, this.ApiKey);
        // Yields one frame at a time until the connection reports done. No timeout is applied
        // here.
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("GetCampaignList", con, getCampaignList))
        {

            // DefaultCheckInvalidError has already called the Error callback, so this only stops
            // the coroutine.
            yield break;
        }

        // Stored only after the validity check passes, so a failed connection leaves the status
        // from the previous request in place.
        httpResponseCode = con.responseStatus;
        // The response is unpacked only after the connection has been validated.
        NetworkHelper.GetCampaignList response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetCampaignList>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getCampaignList", response.Status, getCampaignList))
        {
            // The default check has already routed the status to the proper callback, or restarted
            // the request through ReLogin for an expired key.
            yield break;
        }

        // The list is rebuilt before Complete, so code inside the Complete callback can read
        // GetCampainListData.
        CreateCampaignList(response);

        // 完了状況
        if (getCampaignList.Complete != null) getCampaignList.Complete.Invoke(this);
    }
    /// <summary>
    /// Keeps only campaigns whose window contains the current local time: LimitFrom must be at or
    /// before now, and LimitTo strictly after now. For example, a campaign whose LimitFrom is one
    /// hour ago and whose LimitTo is one hour ahead is kept, while one whose LimitTo equals now is
    /// dropped. LimitFrom and LimitTo are read only for this test and stay null on the stored
    /// entries.
    /// </summary>
    void CreateCampaignList(NetworkHelper.GetCampaignList response)
    {
        // A new list is created each time, so campaigns from an earlier call never remain. With an
        // empty server list, the result is an empty list rather than null.
        campaignListData = new List<CampaignList>();

        int count = 0;

        foreach (var campaignListNode in response.CampaignList)
        {
            CampaignList campaignInfo = new CampaignList();

            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read. That exception ends the coroutine before Complete, with no callback invoked.
            DateTime UseDeclatedTime = System.DateTime.Parse(campaignListNode.LimitFrom);
            DateTime NowTime = System.DateTime.Now;
            // Compare returns a negative value, zero or a positive value. A value of zero or less
            // means the start has already been reached.
            int diff_val = DateTime.Compare(UseDeclatedTime, NowTime);
            int diff_val2 = DateTime.Compare(System.DateTime.Parse(campaignListNode.LimitTo), NowTime);
            // A strictly positive second comparison means the end is still in the future. Both
            // conditions must hold for the entry to be added.
            if (diff_val <= 0 && diff_val2 > 0)
            {
                campaignInfo.CampaignId = campaignListNode.CampaignId;
                campaignInfo.CampaignName = campaignListNode.CampaignName;
                campaignInfo.ItemType = campaignListNode.ItemType;
                campaignInfo.ItemQunantity = campaignListNode.ItemQunantity;

                campaignListData.Add(campaignInfo);
            }
            // Counts every server entry, kept or not. The count is not read after the loop.
            count++;

        }
    }

    /// <summary>
    /// Completes the request after two seconds without contacting the server, leaving
    /// campaignListData unchanged.
    /// </summary>
    private IEnumerator DoNoNetworkGetCampaignList()
    {
        yield return new WaitForSeconds(2);
        if (getCampaignList.Complete != null) getCampaignList.Complete.Invoke(this);

    }

    /// <summary>
    /// Used as ReloginRetry. After ReLogin has obtained a fresh key, it restarts the same request,
    /// and getCampaignList still points at the caller's holder.
    /// </summary>
    private void DoGetCampaignListRelogin()
    {
        StartCoroutine("DoGetCampaignList");
    }



    // Private
    private void RequestGetCampaignList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The handler field must be set before the coroutine starts, because the coroutine reports
        // through this field rather than through the parameter.
        getCampaignList = holder;
        // Registering a retry makes status 9800 go through ReLogin and rerun the request, instead
        // of ending in Error.
        holder.ReloginRetry = DoGetCampaignListRelogin;
        // If the relogin itself fails, the caller sees an ordinary Error callback.
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetCampaignList");
    }

    //Public    
    public  void GetCampaignList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Public wrapper. The retry wiring lives in RequestGetCampaignList.
        RequestGetCampaignList(holder);
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, and it may be null if no fetch has
    /// succeeded yet.
    /// </summary>
    public List<CampaignList> GetCampainListData()
    {
        return campaignListData;
    }

    /// <summary>
    /// After this, GetCampainListData returns null until the next successful fetch.
    /// </summary>
    public void DeleteCampaignList()
    { 
        campaignListData = null;
    }

    //------------------------------------------------------------------------
    // ネコ一覧取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getCatList;

    /// <summary>
    /// Fetches the character list and imports it into Global.Instance.User.Characters, then clears
    /// the CatList dirty flag. The two default checks handle failures before any data is touched.
    /// </summary>
    private IEnumerator DoGetCatList()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetCatList
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("getCatList", con, getCatList))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetCatList response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetCatList>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getCatList", response.Status, getCatList))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.User.Characters.Import(response);

        // Removing the flag only after a successful import keeps CatList dirty whenever the
        // request fails.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.CatList);

        // 完了状況
        if (getCatList.Complete != null) getCatList.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after two seconds without a request, leaving the character data unchanged.
    /// </summary>
    private IEnumerator DoNoNetworkGetCatList()
    {
        yield return new WaitForSeconds(2);
        if (getCatList.Complete != null) getCatList.Complete.Invoke(this);

    }

    /// <summary>
    /// No ReloginRetry is assigned here, so unless the holder already carries one, status 9800 ends
    /// in Error rather than ReLogin.
    /// </summary>
    public void GetCatList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        getCatList = holder;
        StartCoroutine("DoGetCatList");
    }


    //------------------------------------------------------------------------
    // ディリーミッション取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getDailyMission;

    /// <summary>
    /// Fetches the daily mission and copies its progress and text into Global.Instance.User, then
    /// clears the DailyMission flag. DoPostLogin writes the same two fields from the login
    /// response.
    /// </summary>
    private IEnumerator DoGetDailyMission()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetDailyMission
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("getDailyMission", con, getDailyMission))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetDailyMission response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetDailyMission>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getDailyMission", response.Status, getDailyMission))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.User.DailyMissionProgress = response.DailyMissionProgress;
        Global.Instance.User.DailyMissionText = response.DailyMission;

        // Cleared only on success, matching every other fetch in this class.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.DailyMission);

        // 完了状況
        if (getDailyMission.Complete != null) getDailyMission.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetDailyMission()
    {
        yield return new WaitForSeconds(2);
        if (getDailyMission.Complete != null) getDailyMission.Complete.Invoke(this);
    }

    /// <summary>
    /// ReloginRetry target. It reruns the request after ReLogin succeeds.
    /// </summary>
    private void DoGetDailyMissionRetry()
    {
        StartCoroutine("DoGetDailyMission");
    }

    // Private
    private void RequestGetDailyMission(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The handler is stored before the retry is wired and the coroutine starts, because the
        // coroutine reports through this field.
        getDailyMission = holder;
        holder.ReloginRetry = DoGetDailyMissionRetry;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetDailyMission");
    }

    // Public
    public void GetDailyMission(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        RequestGetDailyMission(holder);
    }

    //------------------------------------------------------------------------
    // EventData Loader
    private NetworkHandleHolder<NetworkLoginManager> getEventList;

    /// <summary>
    /// Loads the event list into Global.Instance.EventData. It sets the notice URL, clears the
    /// stored events, adds one entry per server event with its parsed start and end times, then
    /// clears the EventData flag.
    /// </summary>
    private IEnumerator DoGetEventList()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        Connection con = NetworkHelper
            .GetEventList
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("GetEventList", con, getEventList))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetEventList response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.GetEventList>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getEventList", response.Status, getEventList))
        {
            yield break;
        }

        // EventData空のデータを生成
        Global.Instance.EventData.eventURL = response.NoticeUrl;
        // Clearing happens only after both checks pass, so a failed request leaves the previous
        // events in place.
        Global.Instance.EventData.Clear();

        // An empty EventList leaves EventData cleared, with only the new URL set.
        for (int i = 0; i < response.EventList.Length; ++i)
        {
            EventData.EventDataDetail edd = new EventData.EventDataDetail();

            // The id is cast to int. A server value larger than int.MaxValue wraps to a negative
            // number in an unchecked context.
            edd.eventId = (int)response.EventList[i].EventId;
            edd.eventName = response.EventList[i].EventName;
            // The text must match the exact pattern shown. A null provider selects the current
            // culture, and a mismatch throws FormatException, which stops the coroutine with some
            // events already added and without Complete.
            edd.eventStart = System.DateTime.ParseExact(response.EventList[i].StartDate, "yyyy-MM-dd HH:mm:ss", null);
            edd.eventEnd = System.DateTime.ParseExact(response.EventList[i].EndDate, "yyyy-MM-dd HH:mm:ss", null);

            // Entries are added in server order.
            Global.Instance.EventData.Add(edd);
        }


        // Cleared only after every event has been parsed and added.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.EventData);

        // 完了状況
        if (getEventList.Complete != null) getEventList.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetEventList()
    {
        yield return new WaitForSeconds(2);
        if (getEventList.Complete != null) getEventList.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It restarts the event fetch after a successful ReLogin.
    /// </summary>
    private void DoGetEventListRelogin()
    {
        StartCoroutine("DoGetEventList");
    }

    // Private
    private void RequestGetEventList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The holder is stored, then retry and relogin-error are wired, before the coroutine is
        // started.
        getEventList = holder;
        holder.ReloginRetry = DoGetEventListRelogin;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetEventList");
    }

    //Public    
    public void GetEventList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        RequestGetEventList(holder);
    }



    //------------------------------------------------------------------------
    // 友達ランダム取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getFriendRanking;

    /// <summary>
    /// Requests the friend ranking, also sending FB.UserId and FB.AccessToken, and imports the
    /// result into Global.Instance.Ranking before clearing the RankingFriend flag.
    /// </summary>
    private IEnumerator DoGetFriendRanking()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetFriendRanking
            .Connect(this.UserId, this.ApiKey, FB.UserId, FB.AccessToken);
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("getFriendRanking", con, getFriendRanking))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetFriendRanking response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetFriendRanking>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getFriendRanking", response.Status, getFriendRanking))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.Ranking.Import(response);

        // Cleared only after the import.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.RankingFriend);

        // 完了状況
        if (getFriendRanking.Complete != null) getFriendRanking.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetFriendRanking()
    {
        yield return new WaitForSeconds(2);
        if (getFriendRanking.Complete != null) getFriendRanking.Complete.Invoke(this);

    }

    // Private
    private void RetryGetFriendRanking()
    {
        // Restarts the friend ranking request.
        StartCoroutine("DoGetFriendRanking");
    }


    /// <summary>
    /// Only the holder is stored before the coroutine starts, and no ReloginRetry is wired here, so
    /// status 9800 ends in Error unless the holder already has a retry.
    /// </summary>
    private void RequestGetFriendRanking(NetworkHandleHolder<NetworkLoginManager> holder, int offset)
    {
        getFriendRanking = holder;
        StartCoroutine("DoGetFriendRanking");
    }

    //Public    
    public void GetFriendRanking(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Calls the two-argument overload with an offset of zero.
        RequestGetFriendRanking(holder, 0);
    }
    public void GetFriendRanking(NetworkHandleHolder<NetworkLoginManager> holder, int offset)
    {
        RequestGetFriendRanking(holder, offset);
    }

    //------------------------------------------------------------------------
    // グローバルランダム取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getGlobalRanking;

    /// <summary>
    /// Set by RequestGetGlobalRanking and read when the request is built, so a retry after ReLogin
    /// resends the same offset.
    /// </summary>
    private int globalRankingOffset = 0;

    /// <summary>
    /// Requests the global ranking at globalRankingOffset, imports it into Global.Instance.Ranking,
    /// and clears the RankingGlobal flag. Global.Instance.Ranking also receives the friend and
    /// weekly imports, so it reflects whichever ranking request finished last.
    /// </summary>
    private IEnumerator DoGetGlobalRanking()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetGlobalRanking
            .Connect(this.UserId, this.ApiKey, FB.UserId, FB.AccessToken, globalRankingOffset);
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("GlobalRanking", con, getGlobalRanking))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetGlobalRanking response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetGlobalRanking>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("GlobalRanking", response.Status, getGlobalRanking))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.Ranking.Import(response);

        // Cleared only on success.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.RankingGlobal);

        // 完了状況
        if (getGlobalRanking.Complete != null) getGlobalRanking.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetGlobalRanking()
    {
        yield return new WaitForSeconds(2);
        if (getGlobalRanking.Complete != null) getGlobalRanking.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It reuses the stored offset.
    /// </summary>
    private void DoGetGlobalRankingRetry()
    {
        StartCoroutine("DoGetGlobalRanking");
    }


    // Private
    private void RequestGetGlobalRanking(NetworkHandleHolder<NetworkLoginManager> holder, int offset)
    {
        getGlobalRanking = holder;
        // Stored before the coroutine starts, because the coroutine reads the field rather than a
        // parameter. A second call before the first finishes changes the offset that a later retry
        // of the first call would send.
        this.globalRankingOffset = offset;
        holder.ReloginRetry = DoGetGlobalRankingRetry;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetGlobalRanking");
    }

    //Public    
    public void GetGlobalRanking(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Calls the two-argument overload with an offset of zero.
        RequestGetGlobalRanking(holder, 0);
    }
    public void GetGlobalRanking(NetworkHandleHolder<NetworkLoginManager> holder, int offset)
    {
        RequestGetGlobalRanking(holder, offset);
    }

    //------------------------------------------------------------------------
    // アイテム一覧取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getItemList;

    /// <summary>
    /// Fetches the item list into Global.Instance.User.CardItems and clears the ItemList flag.
    /// </summary>
    private IEnumerator DoGetItemList()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetItemList
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("getItemList", con, getItemList))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetItemList response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetItemList>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getItemList", response.Status, getItemList))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.User.CardItems.Import(response);

        // Cleared only on success.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.ItemList);

        // 完了状況
        if (getItemList.Complete != null) getItemList.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetItemList()
    {
        yield return new WaitForSeconds(2);
        if (getItemList.Complete != null) getItemList.Complete.Invoke(this);

    }

    // Public
    public void GetItemList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // No retry is wired, so status 9800 ends in Error unless the holder already carries a
        // ReloginRetry.
        getItemList = holder;
        StartCoroutine("DoGetItemList");
    }


    //------------------------------------------------------------------------
    // メンテナンス情報の取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> maintenanceInfo;

    /// <summary>
    /// Reads the maintenance notice. Connect takes no UserId or ApiKey, so this request does not
    /// depend on a prior login. The body text and status are kept in m_maintenanceText and
    /// m_nowMaintenance.
    /// </summary>
    private IEnumerator DoGetMaintenanceInfo()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetMaintenanceInfo
            .Connect();
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("maintenanceInfo", con, maintenanceInfo))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetMaintenanceInfo response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetMaintenanceInfo>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("maintenanceInfo", response.Status, maintenanceInfo))
        {
            yield break;
        }

        // Both fields are written only after both checks pass, so a failed request keeps the
        // previous values.
        m_maintenanceText = response.MaintenanceBody;
        // Only status 1 counts as maintenance. Any other value, including 0 and 2, reads as false.
        m_nowMaintenance = response.MaintenanceStatus == 1;

        // 完了状況
        if (maintenanceInfo.Complete != null) maintenanceInfo.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without changing the stored maintenance values.
    /// </summary>
    private IEnumerator DoNoNetworkGetMaintenanceInfo()
    {
        yield return new WaitForSeconds(1);
        if (maintenanceInfo.Complete != null) maintenanceInfo.Complete.Invoke(this);

    }

    // Public
    public void GetMaintenanceInfo(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // No retry is wired, and this request sends no key anyway.
        maintenanceInfo = holder;
        StartCoroutine("DoGetMaintenanceInfo");
    }

    /// <summary>
    /// Null until a successful GetMaintenanceInfo and after ClearMaintenanceInformation.
    /// </summary>
    private string m_maintenanceText = null;

    /// <summary>
    /// Updated only by a successful GetMaintenanceInfo. The Maintenance callback path does not set
    /// it.
    /// </summary>
    private bool m_nowMaintenance = false;

    /// <summary>
    /// Returns the last fetched text, which may be null.
    /// </summary>
    public string GetMaintenanceText()
    {
        return m_maintenanceText;
    }

    /// <summary>
    /// Returns the last fetched status, false before any fetch.
    /// </summary>
    public bool IsNowMaintenance()
    {
        return m_nowMaintenance;
    }

    /// <summary>
    /// Resets both values to their initial state.
    /// </summary>
    public void ClearMaintenanceInformation()
    { 
        m_nowMaintenance = false;
        m_maintenanceText = null;
    }

    //------------------------------------------------------------------------
    // プレゼントボックス取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getPostData;

    /// <summary>
    /// Fetches the present box with UserId, ApiKey and FB.UserId, imports it into
    /// Global.Instance.Message, and copies the total and new post counts before clearing the
    /// PostData flag.
    /// </summary>
    private IEnumerator DoGetPostData()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetPostData2
            .Connect(this.UserId, this.ApiKey,FB.UserId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("getPostData", con, getPostData))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetPostData2 response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetPostData2>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getPostData", response.Status, getPostData))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.Message.Import(response);
        // The counts are cast to int. A value above int.MaxValue wraps in an unchecked context.
        Global.Instance.User.PostCount = (int)response.PostCount;
        Global.Instance.User.NewPostCount = (int)response.NewPostCount;

        // Cleared only after the message import and both counts.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.PostData);

        // 完了状況
        if (getPostData.Complete != null) getPostData.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetPostData()
    {
        yield return new WaitForSeconds(1);
        if (getPostData.Complete != null) getPostData.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target for the present box fetch.
    /// </summary>
    private void DoGetPostDataRelogin()
    {
        StartCoroutine("DoGetPostData");
    }

    // Public


    public void GetPostData(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Stores the holder, wires retry and relogin-error, and only then starts the coroutine.
        getPostData = holder;
        holder.ReloginRetry = DoGetPostDataRelogin;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetPostData");
    }

    //------------------------------------------------------------------------
    // プリチケ情報の取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getPurchaseInfo;

    /// <summary>
    /// Reads the paid and free currency counts and stores them in purchaseInfoPayedTunaNum and
    /// purchaseInfoFreeTunaNum for GetPurchaseInfoTunaNum. Nothing in Global is changed, and no
    /// dirty flag is cleared.
    /// </summary>
    private IEnumerator DoGetPurchaseInfo()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetPurchaseInfo
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("getPurchaseInfo", con, getPurchaseInfo))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetPurchaseInfo response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetPurchaseInfo>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getPurchaseInfo", response.Status, getPurchaseInfo))
        {
            yield break;
        }

        // Both counts are updated together, only after a successful response.
        purchaseInfoPayedTunaNum = (int)response.GoldTuna;
        purchaseInfoFreeTunaNum = (int)response.GoldTunaFree;

        // 完了状況
        if (getPurchaseInfo.Complete != null) getPurchaseInfo.Complete.Invoke(this);

    }
    /// <summary>
    /// Completes after two seconds, leaving the stored counts unchanged.
    /// </summary>
    private IEnumerator DoNoNetworkGetPurchaseInfo()
    {
        yield return new WaitForSeconds(2);
        if (getPurchaseInfo.Complete != null) getPurchaseInfo.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target for the purchase info request.
    /// </summary>
    private void DoGetPurchaseInfoRelogin()
    {
        StartCoroutine("DoGetPurchaseInfo");
    }

    // Private
    private void RequestGetPurchaseInfo(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The holder is stored before retry wiring and the coroutine start.
        getPurchaseInfo = holder;
        holder.ReloginRetry = DoGetPurchaseInfoRelogin;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetPurchaseInfo");
    }

    //Public    
    public void GetPurchaseInfo(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        RequestGetPurchaseInfo(holder);
    }


    /// <summary>
    /// Zero until the first successful GetPurchaseInfo.
    /// </summary>
    private int purchaseInfoPayedTunaNum = 0;
    private int purchaseInfoFreeTunaNum = 0;
    /// <summary>
    /// Copies both stored counts into the caller's variables. Call it from the Complete callback or
    /// later, since before that the values are zero or from an earlier request.
    /// </summary>
    public void GetPurchaseInfoTunaNum(ref int payedNum, ref int freeNum)
    {
        payedNum = purchaseInfoPayedTunaNum;
        freeNum = purchaseInfoFreeTunaNum;
    }

    //------------------------------------------------------------------------
    // ショップ一覧取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getShopList;

    /// <summary>
    /// Fetches the shop list into Global.Instance.User.Shop. It also clears the gift fields shared
    /// with DoPutGiveEnergy as soon as the connection finishes.
    /// </summary>
    private IEnumerator DoGetShopList()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetShopList
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }

        // This runs before the error checks, so postList and facebookName are cleared even when
        // the shop request fails. A PutGiveEnergy retry that runs afterwards sends null for both.
        postList = null;
        facebookName = null;

        //エラーチェック１
        if (DefaultCheckInvalidError("getShopList", con, getShopList))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetShopList response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetShopList>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getShopList", response.Status, getShopList))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.User.Shop.Import(response);

        // 完了状況
        if (getShopList.Complete != null) getShopList.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetShopList()
    {
        yield return new WaitForSeconds(2);
        if (getShopList.Complete != null) getShopList.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target for the shop list.
    /// </summary>
    private void DoGetShopListRelogin()
    {
        StartCoroutine("DoGetShopList");
    }

    // Private
    private void RequestGetShopList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The holder is stored before retry wiring and the coroutine start.
        getShopList = holder;
        holder.ReloginRetry = DoGetShopListRelogin;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoGetShopList");
    }

    // Public
    public void GetShopList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        RequestGetShopList(holder);
    }

    //------------------------------------------------------------------------
    // 未到達ステージ取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getStageList;

    /// <summary>
    /// Fetches stage progress into Global.Instance.User.StageInfo and clears the StageList flag.
    /// </summary>
    private IEnumerator DoGetStageList()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetStageList
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("getStageList", con, getStageList))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetStageList response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetStageList>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getStageList", response.Status, getStageList))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.User.StageInfo.Import(response);

        // Cleared only on success.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.StageList);

        // 完了状況
        if (getStageList.Complete != null) getStageList.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetStageList()
    {
        yield return new WaitForSeconds(2);
        if (getStageList.Complete != null) getStageList.Complete.Invoke(this);

    }

    // Public
    public void GetStageList(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // No retry is wired, so status 9800 ends in Error unless the holder carries a retry.
        getStageList = holder;
        StartCoroutine("DoGetStageList");
    }

    //------------------------------------------------------------------------
    // ストア取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> storeURL;

    /// <summary>
    /// Fetches the store link without credentials and stores it in Global.Instance.StoreURL.
    /// </summary>
    private IEnumerator DoGetStoreURL()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetStoreUrl
            .Connect();
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("storeURL", con, storeURL))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetStoreUrl response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetStoreUrl>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("storeURL", response.Status, storeURL))
        {
            yield break;
        }

        // Written only after both checks pass. A failure keeps the previous value.
        Global.Instance.StoreURL = response.StoreUrl;

        // 完了状況
        if (storeURL.Complete != null) storeURL.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetStoreURL()
    {
        yield return new WaitForSeconds(1);
        if (storeURL.Complete != null) storeURL.Complete.Invoke(this);
    }

    // Public
    public void GetStoreURL(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // No retry is wired, and the request carries no key.
        storeURL = holder;
        StartCoroutine("DoGetStoreURL");
    }

    //------------------------------------------------------------------------
    // UserData Loader
    private NetworkHandleHolder<NetworkLoginManager> getUserData;

    /// <summary>
    /// Fetches the user record with UserId, ApiKey and FB.UserId, imports it into
    /// Global.Instance.User, then checks the coin and score achievements against the new values
    /// before clearing the UserData flag.
    /// </summary>
    private IEnumerator DoGetUserData()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetUserData2
            .Connect(this.UserId, this.ApiKey,FB.UserId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("getUserData", con, getUserData))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetUserData2 response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetUserData2>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getUserData", response.Status, getUserData))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.User.Import(response);

        // 実績開放チェック
        AchievementManager.UnlockAchievement(MasterAchievement.CLEAR_CONDITION.COIN_NUM, Global.Instance.User.Coin);
        // Runs after Import, so the achievement checks see the freshly imported HighScore and
        // Coin.
        AchievementManager.UnlockAchievement(MasterAchievement.CLEAR_CONDITION.SCORE, Global.Instance.User.HighScore);

        // Cleared only after the import and the achievement checks.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.UserData);
        // 完了状況
        if (getUserData.Complete != null) getUserData.Complete.Invoke(this);

    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetUserData()
    {
        yield return new WaitForSeconds(2);
        if (getUserData.Complete != null) getUserData.Complete.Invoke(this);

    }
    /// <summary>
    /// No retry is wired, so status 9800 ends in Error unless the holder carries a retry.
    /// </summary>
    public void GetUserData(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        getUserData = holder;
        StartCoroutine("DoGetUserData");
    }

    //------------------------------------------------------------------------
    // ウィークリーランダム取得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> getWeeklyRanking;

    /// <summary>
    /// Fetches the weekly ranking into Global.Instance.Ranking. The same response also updates the
    /// post counters in Global.Instance.User, and the WeekylyRanking flag is then cleared.
    /// </summary>
    private IEnumerator DoGetWeeklyRanking()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .GetWeeklyRanking2
            .Connect(this.UserId, this.ApiKey, FB.UserId, FB.AccessToken);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("getWeeklyRanking", con, getWeeklyRanking))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.GetWeeklyRanking2 response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.GetWeeklyRanking2>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("getWeeklyRanking", response.Status, getWeeklyRanking))
        {
            yield break;
        }

        // データを入れ込む
        Global.Instance.Ranking.Import(response);
        // This response also carries the present box counters, so they are refreshed without a
        // separate GetPostData.
        Global.Instance.User.PostCount = (int)response.PostCount;
        Global.Instance.User.NewPostCount = (int)response.NewPostCount;

        // Cleared only after the ranking and counters are written.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.WeekylyRanking);

        // 完了状況
        if (getWeeklyRanking.Complete != null) getWeeklyRanking.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkGetWeeklyRanking()
    {
        yield return new WaitForSeconds(2);
        if (getWeeklyRanking.Complete != null) getWeeklyRanking.Complete.Invoke(this);

    }

    // Private
    private void RequestGetWeeklyRanking(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Only the holder is stored, with no retry, so status 9800 ends in Error unless the holder
        // carries one.
        getWeeklyRanking = holder;
        StartCoroutine("DoGetWeeklyRanking");
    }

    // Public
    public void GetWeeklyRanking(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        RequestGetWeeklyRanking(holder);
    }

    //------------------------------------------------------------------------
    // login Entryレスポンス獲得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> entry;

    /// <summary>
    /// Registers the current PlatformId and UUID with the server. On success it only invokes
    /// Complete and copies nothing from the response, leaving ApiKey and UserId to a later
    /// PostLogin.
    /// </summary>
    private IEnumerator DoPostEntry()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PostEntry
            .Connect(this.PlatformId, this.UUID);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("loginPostEntry", con, entry))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PostEntry response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PostEntry>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("loginPostEntry", response.Status, entry))
        {
            yield break;
        }

        // 完了状況
        if (entry.Complete != null) entry.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPostEntry()
    {
        yield return new WaitForSeconds(1);
        if (entry.Complete != null) entry.Complete.Invoke(this);

    }

    // Public
    public void PostEntry(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The holder is stored before the identifiers are replaced and the coroutine starts.
        entry = holder;
        // A fresh UUID is generated on every call and replaces any existing one. Every later login
        // request sends these fields, so after PostEntry the server knows the manager only by the
        // new pair.
        UUID = Guid.NewGuid().ToString();
        // Like the UUID, the PlatformId is regenerated on every call.
        PlatformId = Guid.NewGuid().ToString();

        // The coroutine reads PlatformId and UUID when it builds the request, so they must be
        // assigned first.
        StartCoroutine("DoPostEntry");
    }


    //------------------------------------------------------------------------
    // login レスポンス獲得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> login;

    /// <summary>
    /// Logs in with PlatformId and UUID and stores the returned ApiKey and UserId, which every
    /// authenticated request here sends. It also copies the daily mission from the login response
    /// and clears the Login flag. ReLogin uses this same path to refresh an expired key.
    /// </summary>
    private IEnumerator DoPostLogin()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PostLogin
            .Connect(this.PlatformId, this.UUID);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("PostLogin", con, login))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PostLogin response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PostLogin>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("PostLogin", response.Status, login))
        {
            yield break;
        }

        // ApiKey and UserId are replaced only after both checks pass, so a failed login keeps the
        // old pair.
        ApiKey = response.ApiKey;
        UserId = response.UserId;

        // The login response also carries the daily mission, so it is stored here the same way
        // DoGetDailyMission stores it.
        Global.Instance.User.DailyMissionProgress = response.DailyMissionProgress;
        Global.Instance.User.DailyMissionText = response.DailyMission;

        // Cleared only after the credentials and mission data are stored.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.Login);

        // 完了状況
        if (login.Complete != null) login.Complete.Invoke(this);
    }
    /// <summary>
    /// Sets ApiKey and UserId to fixed values before the two-second wait, so they are already in
    /// place when Complete runs.
    /// </summary>
    private IEnumerator DoNoNetworkPostLogin()
    {
        ApiKey = "0000000000";
        UserId = 1000;
        yield return new WaitForSeconds(2);
        if (login.Complete != null) login.Complete.Invoke(this);

    }

    // Public
    public void PostLogin(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Replaces the login holder. ReLogin also calls this method, so a ReLogin started while
        // another PostLogin is pending makes both login coroutines report to the ReLogin holder.
        login = holder;
        StartCoroutine("DoPostLogin");
    }

    //------------------------------------------------------------------------
    // login Facebookチェック
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> loginCheckFacebook;

    /// <summary>
    /// FacebookIDがPlatformIDと合致するかの結果を返す
    /// </summary>
    public bool MatchPlatformId
    {
        // Reports the last value written by DoPostLoginCheckFacebook. It is false until a check
        // succeeds.
        get
        {
            return isMatchPlatformId;
        }
    }

    /// <summary>
    /// Asks whether FB.UserId matches the stored PlatformId and UUID, and sets isMatchPlatformId
    /// from the Match field. DoCheckFacebookId waits on this request during AutoLogin.
    /// </summary>
    private IEnumerator DoPostLoginCheckFacebook()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PostLoginCheckFacebook
            .Connect(this.PlatformId, this.UUID, FB.UserId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("loginCheckFacebook", con, loginCheckFacebook))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PostLoginCheckFacebook response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PostLoginCheckFacebook>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("loginCheckFacebook", response.Status, loginCheckFacebook))
        {
            yield break;
        }

        // Only Match == 1 counts as a match. Zero and any other value set the flag to false.
        if (response.Match == 1)
        {
            isMatchPlatformId = true;
        }
        else
        {
            isMatchPlatformId = false;
        }

        // 完了状況
        if (loginCheckFacebook.Complete != null)
            loginCheckFacebook.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without changing isMatchPlatformId.
    /// </summary>
    private IEnumerator DoNoNetworkPostLoginCheckFacebook()
    {
        yield return new WaitForSeconds(1);
        if (loginCheckFacebook.Complete != null)
            loginCheckFacebook.Complete.Invoke(this);
    }


    public void PostLoginCheckFacebook(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // No retry is wired, so status 9800 ends in Error unless the holder carries one.
        loginCheckFacebook = holder;
        StartCoroutine("DoPostLoginCheckFacebook");
    }


    //------------------------------------------------------------------------
    // login Facebookレスポンス獲得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> loginFacebook;

    /// <summary>
    /// Logs in with PlatformId, UUID and FB.UserId, and on success replaces ApiKey and UserId and
    /// clears the Login flag. Failure statuses are reported through the holder. The status stays in
    /// apiResponseCode, where DoLoginWithFacebook reads it through RequestStatus.
    /// </summary>
    private IEnumerator DoPostLoginFacebook()
    {
        // URLとリクエストの生成とレスポンスの受け取り

        GameServer.Connection con = NetworkHelper
            .PostLoginFacebook
            .Connect(this.PlatformId, this.UUID, FB.UserId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("loginFacebook", con, loginFacebook))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PostLoginFacebook response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PostLoginFacebook>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("loginFacebook", response.Status, loginFacebook))
        {
            yield break;
        }

        // Written only after both checks pass.
        ApiKey = response.ApiKey;
        UserId = response.UserId;

        Debug.Log("USER ID:" + response.UserId);

        // Clears the same flag as the plain login, so either login path marks the session as
        // logged in.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.Login);

        // 完了状況
        if (loginFacebook.Complete != null) loginFacebook.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPostLoginFacebook()
    {
        yield return new WaitForSeconds(1);
        if (loginFacebook.Complete != null)
            loginFacebook.Complete.Invoke(this);
    }

    /// <summary>
    /// Public ReloginRetry target. It reruns the FB-linked login after ReLogin succeeds.
    /// </summary>
    public void DoPostLoginFacebookRelogin()
    {
        StartCoroutine("DoPostLoginFacebook");
    }


    public void PostLoginFacebook(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The holder is stored before retry wiring and the coroutine start.
        loginFacebook = holder;
        holder.ReloginRetry = DoPostLoginFacebookRelogin;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoPostLoginFacebook");
    }

    //------------------------------------------------------------------------
    // Facebook再連携Facebook獲得
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> reloginFacebook;

    /// <summary>
    /// Sends PlatformId, UUID and FB.UserId to the relogin endpoint. On success it replaces ApiKey
    /// and UserId and clears the Login flag. loginWithFacebookIdOverwrite uses this request after
    /// the user confirms the overwrite.
    /// </summary>
    private IEnumerator DoPostReloginFacebook()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PostReloginFacebook
            .Connect(this.PlatformId, this.UUID, FB.UserId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("reloginFacebook", con, reloginFacebook))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PostReloginFacebook response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PostReloginFacebook>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("reloginFacebook", response.Status, reloginFacebook))
        {
            yield break;
        }

        // Written only after both checks pass.
        ApiKey = response.ApiKey;
        UserId = response.UserId;

        Debug.Log("USER ID:" + response.UserId);

        DirtyFlags.Remove(Network.DirtyFlag.Flag.Login);

        // 完了状況
        if (reloginFacebook.Complete != null) reloginFacebook.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after one second without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPostReloginFacebook()
    {
        yield return new WaitForSeconds(1);
        if (reloginFacebook.Complete != null)
            reloginFacebook.Complete.Invoke(this);
    }
    /// <summary>
    /// ReloginRetry target for the relogin request.
    /// </summary>
    private void DoPostReloginFacebookRelogin()
    {
        StartCoroutine("DoPostReloginFacebook");
    }


    public void PostReloginFacebook(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // The holder is stored before retry wiring and the coroutine start.
        reloginFacebook = holder;
        holder.ReloginRetry = DoPostReloginFacebookRelogin;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoPostReloginFacebook");
    }

    //------------------------------------------------------------------------
    // キャンペーンコード送信
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putCampaignCode;

    /// <summary>
    /// Holds the id given to RequestPutCampaignCode, widened from uint, and is read when the
    /// request is built.
    /// </summary>
    private ulong campaignId;
    /// <summary>
    /// Set by RequestPutCampaignCode and cleared by DeleteCampaignCode. A retry after ReLogin
    /// resends whatever value is here at that moment.
    /// </summary>
    private string campaignCode;

    /// <summary>
    /// Submits campaignId and campaignCode together with UserId, ApiKey and FB.UserId. On success
    /// it stores the new post count, because a redeemed code can add presents.
    /// </summary>
    private IEnumerator DoPutCampaignCode()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutCampaignCode
            .Connect(this.UserId, this.ApiKey, FB.UserId, campaignId, campaignCode);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("putCampaignCode", con, putCampaignCode))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutCampaignCode response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutCampaignCode>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("putCampaignCode", response.Status, putCampaignCode))
        {
            yield break;
        }

        // Only the new post count is refreshed. The present list itself is reloaded by
        // GetPostData.
        Global.Instance.User.NewPostCount = (int)response.NewPostCount;

        // 完了状況
        if (putCampaignCode.Complete != null) putCampaignCode.Complete.Invoke(this);
    }

    //キャンペーンが終わったら、登録したキャンペーンコードを破棄
    void DeleteCampaignCode()
    {
        // Only the code is cleared, and campaignId stays as it was.
        campaignCode = null;
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPutCampaignCode()
    {
        yield return new WaitForSeconds(2);
        if (putCampaignCode.Complete != null) putCampaignCode.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It resends the stored id and code.
    /// </summary>
    private void DoPutCampaignCodeRelogin()
    {
        StartCoroutine("DoPutCampaignCode");
    }

    /// <summary>
    /// The id and code are stored before the coroutine starts, because DoPutCampaignCode reads them
    /// from fields.
    /// </summary>
    private void RequestPutCampaignCode(NetworkHandleHolder<NetworkLoginManager> holder, uint id, string code)
    {
        putCampaignCode = holder;
        holder.ReloginRetry = DoPutCampaignCodeRelogin;
        holder.ReloginError = holder.Error;
        campaignCode = code;
        campaignId = id;
        StartCoroutine("DoPutCampaignCode");
    }

    public void PutCampaignCode(NetworkHandleHolder<NetworkLoginManager> holder, uint id ,string code)
    {
        RequestPutCampaignCode(holder, id, code);
    }

    //------------------------------------------------------------------------
    // エナジー配布受け取り
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putEnergyRecovery;

    /// <summary>
    /// Claims the energy grant and writes the returned energy and currency counts into
    /// Global.Instance.User. No dirty flag is cleared.
    /// </summary>
    private IEnumerator DoPutEnergyRecovery()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutEnergyRecovery
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("putEnergyRecovery", con, putEnergyRecovery))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutEnergyRecovery response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutEnergyRecovery>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("putEnergyRecovery", response.Status, putEnergyRecovery))
        {
            yield break;
        }

        // スタミナデータを更新
        Global.Instance.User.Stamina.Value = (int)response.Energy;
        // 所持ツナ缶データを更新
        Global.Instance.User.Gem = (int)response.GoldTuna;

        // 完了状況
        if (putEnergyRecovery.Complete != null) putEnergyRecovery.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without changing stamina or currency.
    /// </summary>
    private IEnumerator DoNoNetworkPutEnergyRecovery()
    {
        yield return new WaitForSeconds(2);
        if (putEnergyRecovery.Complete != null) putEnergyRecovery.Complete.Invoke(this);
    }

    /// <summary>
    /// ReloginRetry target for the energy grant.
    /// </summary>
    private void RetryPutEneryRecovery()
    {
        StartCoroutine("DoPutEnergyRecovery");
    }

    // Private
    private void RequestPutEnergyRecovery(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // Relogin-error and retry are wired before the coroutine starts. Their order relative to
        // each other does not matter.
        putEnergyRecovery = holder;
        holder.ReloginError = holder.Error;
        holder.ReloginRetry = RetryPutEneryRecovery;
        StartCoroutine("DoPutEnergyRecovery");

    }

    // Public
    public void PutEnergyRecovery(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        RequestPutEnergyRecovery(holder);
    }


    //------------------------------------------------------------------------
    // エナジー譲渡
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putGiveEnergy;

    /// <summary>
    /// Sender name for the next gift request. Cleared after a successful gift and also by the shop,
    /// post-delete and post-read requests.
    /// </summary>
    private string facebookName;
    /// <summary>
    /// Recipient list built by RequestPutGiveEnergy and shared with other requests that clear it,
    /// so it must be rebuilt for each gift.
    /// </summary>
    private NetworkHelper.PutGiveEnergy.PostList[] postList;

    /// <summary>
    /// Sends the gift with the stored sender name and recipient list. On success it clears both
    /// fields and updates only the present state in Global.Instance.Ranking.
    /// </summary>
    private IEnumerator DoPutGiveEnergy()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutGiveEnergy
            .Connect(this.UserId, this.ApiKey, FB.UserId, facebookName, postList);
        while (!con.isDone)
        {
            yield return null;
        }

        //エラーチェック１
        if (DefaultCheckInvalidError("putGiveEnergy", con, putGiveEnergy))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutGiveEnergy response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutGiveEnergy>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("putGiveEnergy", response.Status, putGiveEnergy))
        {
            yield break;

        }

        // Cleared only on success. After a failure the fields keep their values, which lets a
        // retry send the same list.
        postList = null;
        facebookName = null;

        // Updates only the present data of the rankings rather than re-importing them.
        Global.Instance.Ranking.ImportOnlyPresent(response);

        // 完了状況
        if (putGiveEnergy.Complete != null) putGiveEnergy.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPutGiveEnergy()
    {
        yield return new WaitForSeconds(2);
        if (putGiveEnergy.Complete != null) putGiveEnergy.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It resends the stored sender and list.
    /// </summary>
    private void DoReloginDoPutGiveEnergy()
    {
        StartCoroutine("DoPutGiveEnergy");
    }


    // Private
    private void RequestPutGiveEnergy(NetworkHandleHolder<NetworkLoginManager> holder, string sender, string[] reciever)
    {
        // The holder, sender and recipient list are all stored before the coroutine starts,
        // because the coroutine reads fields only.
        putGiveEnergy = holder;
        facebookName = sender;
        // One entry per recipient ID. An empty array gives an empty list, and a null array throws
        // NullReferenceException before the coroutine starts.
        postList = new NetworkHelper.PutGiveEnergy.PostList[reciever.Length];
        for (int i = 0; i < reciever.Length; ++i)
        {
            postList[i] = new NetworkHelper.PutGiveEnergy.PostList();
            // Each entry carries only the recipient ID string.
            postList[i].friend_id = reciever[i];
        }
        holder.ReloginRetry = DoReloginDoPutGiveEnergy;
        holder.ReloginError = holder.Error;
        StartCoroutine("DoPutGiveEnergy");

    }

    // Public
    public void PutGiveEnergy(NetworkHandleHolder<NetworkLoginManager> holder, string sender, string[] reciever)
    {
        RequestPutGiveEnergy(holder, sender, reciever);
    }


    //------------------------------------------------------------------------
    // ログインボーナス受け取り
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> loginBonus;

    /// <summary>
    /// Claims the login bonus, imports the response into Global.Instance.User, and clears the
    /// LoginBonus flag.
    /// </summary>
    private IEnumerator DoPutLoginBonus()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutLoginBonus
            .Connect(this.UserId, this.ApiKey);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("loginBonus", con, loginBonus))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutLoginBonus response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutLoginBonus>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("loginBonus", response.Status, loginBonus))
        {
            yield break;
        }

        Global.Instance.User.Import(response);

        // Cleared only after the import.
        DirtyFlags.Remove(Network.DirtyFlag.Flag.LoginBonus);

        // 完了状況
        if (loginBonus.Complete != null) loginBonus.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after one second without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPutLoginBonus()
    {
        yield return new WaitForSeconds(1);
        if (loginBonus.Complete != null) loginBonus.Complete.Invoke(this);

    }

    // Public
    public void PutLoginBonus(NetworkHandleHolder<NetworkLoginManager> holder)
    {
        // No retry is wired, so status 9800 ends in Error unless the holder carries one.
        loginBonus = holder;
        StartCoroutine("DoPutLoginBonus");
    }

    //------------------------------------------------------------------------
    // プレゼントボックス受け取り
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putPostDelete;

    /// <summary>
    /// Receives one present, identified by postDeleteType and postDeleteId. It refreshes
    /// Global.Instance.Message and the post counts from the response, and also clears the gift
    /// fields.
    /// </summary>
    private IEnumerator DoPutPostDelete()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutPostDelete2
            .Connect(this.UserId, this.ApiKey, FB.UserId, this.postDeleteType, this.postDeleteId);
        while (!con.isDone)
        {
            yield return null;
        }

        // データ入れ込みは終わったので

        postList = null;
        // Cleared before the error checks, so the gift fields are emptied even when this request
        // fails.
        facebookName = null;

        //エラーチェック１
        if (DefaultCheckInvalidError("PutPostDelete", con, putPostDelete))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutPostDelete2 response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutPostDelete2>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("PutPostDelete", response.Status, putPostDelete))
        {
            yield break;
        }

        // データを更新
        Global.Instance.Message.Import(response);
        // The counts come from this response, so a separate GetPostData is not needed to update
        // them.
        Global.Instance.User.PostCount = (int)response.PostCount;
        Global.Instance.User.NewPostCount = (int)response.NewPostCount;

        // 完了状況
        if (putPostDelete.Complete != null) putPostDelete.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPutPostDelete()
    {
        yield return new WaitForSeconds(2);
        if (putPostDelete.Complete != null) putPostDelete.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It resends the stored type and id.
    /// </summary>
    private void DoPutPostDeleteRelogin()
    {
        StartCoroutine("DoPutPostDelete");
    }

    // Private
    private ushort postDeleteType = 0;
    /// <summary>
    /// Set together with postDeleteType by RequestPutPostDelete and read when the request is built.
    /// </summary>
    private uint postDeleteId = 0;

    /// <summary>
    /// Type and id are stored before the coroutine starts, and a retry resends the values stored
    /// here.
    /// </summary>
    private void RequestPutPostDelete(NetworkHandleHolder<NetworkLoginManager> holder, ushort posttype ,uint postid)
    {
        putPostDelete = holder;
        holder.ReloginRetry = DoPutPostDeleteRelogin;
        holder.ReloginError = holder.Error;
        postDeleteType = posttype;
        postDeleteId = postid;
        StartCoroutine("DoPutPostDelete");

    }

    // Public
    public void PutPostDelete(NetworkHandleHolder<NetworkLoginManager> holder, ushort posttype, uint postid)
    {
        RequestPutPostDelete(holder,posttype,postid);
    }

    //------------------------------------------------------------------------
    // プレゼントボックス既読システム
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putPostRead;

    /// <summary>
    /// Marks one present as read using postReadType and postReadId. The response is imported into
    /// both Global.Instance.Message and Global.Instance.User, and the gift fields are cleared.
    /// </summary>
    private IEnumerator DoPutPostRead()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutPostRead
            .Connect(this.UserId, this.ApiKey, FB.UserId, this.postReadType, this.postReadId);
        while (!con.isDone)
        {
            yield return null;
        }

        // 入れ込みデータ終わりましたので

        postList = null;
        // As in DoPutPostDelete, clearing happens before the error checks.
        facebookName = null;

        //エラーチェック１
        if (DefaultCheckInvalidError("putPostRead", con, putPostRead))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutPostRead response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutPostRead>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("putPostRead", response.Status, putPostRead))
        {
            yield break;
        }

        // データを更新
        Global.Instance.Message.Import(response);
        // The same response is also imported into the user record, after the message import.
        Global.Instance.User.Import(response);

        // 完了状況
        if (putPostRead.Complete != null) putPostRead.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPutPostRead()
    {
        yield return new WaitForSeconds(2);
        if (putPostRead.Complete != null) putPostRead.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It resends the stored type and id.
    /// </summary>
    private void DoPutPostReadRelogin()
    {
        StartCoroutine("DoPutPostRead");
    }

    // Private
    private ushort postReadType = 0;
    /// <summary>
    /// Set with postReadType by RequestPutPostRead.
    /// </summary>
    private uint postReadId = 0;

    /// <summary>
    /// Type and id are stored before the coroutine starts, because DoPutPostRead reads the fields.
    /// </summary>
    private void RequestPutPostRead(NetworkHandleHolder<NetworkLoginManager> holder, ushort posttype, uint postid)
    {
        putPostRead = holder;
        holder.ReloginRetry = DoPutPostReadRelogin;
        holder.ReloginError = holder.Error;
        postReadType = posttype;
        postReadId = postid;
        StartCoroutine("DoPutPostRead");

    }

    // Public
    public void PutPostRead(NetworkHandleHolder<NetworkLoginManager> holder, ushort posttype, uint postid)
    {
        RequestPutPostRead(holder, posttype, postid);
    }

    //------------------------------------------------------------------------
    // シェア制度
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putShare;

    /// <summary>
    /// Reports a share with the stored level and platform, both cast to ushort, then stores the new
    /// post count and whether the share produced a message.
    /// </summary>
    private IEnumerator DoPutShare()
    {
        // Reset at the start, so a failed or pending request makes DoesGetStaminaByShare return
        // false.
        putshare_getStamina = false;

        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutShare
            .Connect(this.UserId, this.ApiKey, (ushort)putshare_level, (ushort)putshare_platform, FB.UserId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("PutShare", con, putShare))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutShare response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutShare>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("PutShare", response.Status, putShare))
        {
            yield break;
        }

        Global.Instance.User.NewPostCount = (int)response.NewPostCount;
        // Only SendMessage == 1 counts as true.
        putshare_getStamina = (response.SendMessage == 1) ? true : false;

        // 完了状況
        if (putShare.Complete != null) putShare.Complete.Invoke(this);
    }

    /// <summary>
    /// Completes after two seconds, leaving putshare_getStamina unchanged.
    /// </summary>
    private IEnumerator DoNoNetworkPutShare()
    {
        yield return new WaitForSeconds(2);
        if (putShare.Complete != null) putShare.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It resends the stored level and platform.
    /// </summary>
    private void DoPutShareRelogin()
    {
        StartCoroutine("DoPutShare");
    }

    // Private
    private int putshare_level = 0;
    /// <summary>
    /// Platform value from RequestPutShare, sent as ushort.
    /// </summary>
    private int putshare_platform = 0;
    /// <summary>
    /// Result of the last share request. Read it through DoesGetStaminaByShare in or after the
    /// Complete callback.
    /// </summary>
    private bool putshare_getStamina = false;
    /// <summary>
    /// Level and platform are stored before the coroutine starts, and a retry resends them.
    /// </summary>
    private void RequestPutShare(NetworkHandleHolder<NetworkLoginManager> holder, int level, int sns)
    {
        putShare = holder;
        holder.ReloginRetry = DoPutShareRelogin;
        holder.ReloginError = holder.Error;
        putshare_level = level;
        putshare_platform = sns;
        StartCoroutine("DoPutShare");
    }

    // Public
    public void PutShare(NetworkHandleHolder<NetworkLoginManager> holder, int level, int sns)
    {
        RequestPutShare(holder, level, sns);
    }

    /// <summary>
    /// Returns false while a share request runs and after any failed one.
    /// </summary>
    public bool DoesGetStaminaByShare()
    {
        return putshare_getStamina;
    }


    //------------------------------------------------------------------------
    // ツナ缶購入データ書き込み
    // ハンドラ
    private NetworkHandleHolder<NetworkLoginManager> putTunaLiquidate;

    /// <summary>
    /// Sends the purchased product id and imports the response into Global.Instance.User on
    /// success. No dirty flag is cleared.
    /// </summary>
    private IEnumerator DoPutTunaLiquidate()
    {
        // URLとリクエストの生成とレスポンスの受け取り
        GameServer.Connection con = NetworkHelper
            .PutTunaLiquidate
            .Connect(UserId, ApiKey, postTunaLiquidate_productId);
        while (!con.isDone)
        {
            yield return null;
        }
        //エラーチェック１
        if (DefaultCheckInvalidError("putTunaLiquidate", con, putTunaLiquidate))
        {
            yield break;
        }

        httpResponseCode = con.responseStatus;
        NetworkHelper.PutTunaLiquidate response =
            NetworkHelper
            .Utility
            .UnpackResponse<NetworkHelper.PutTunaLiquidate>(con);

        // Nodeからのレスポンスコードを格納
        apiResponseCode = response.Status;

        //エラーチェック２
        if (!DefaultCheckResponse("putTunaLiquidate", response.Status, putTunaLiquidate))
        {
            yield break;
        }

        // 完了状況
        Global.Instance.User.Import(response);

        if (putTunaLiquidate.Complete != null) putTunaLiquidate.Complete.Invoke(this);
    }
    /// <summary>
    /// Completes after two seconds without a request.
    /// </summary>
    private IEnumerator DoNoNetworkPutTunaLiquidate()
    {
        yield return new WaitForSeconds(2);
        if (putTunaLiquidate.Complete != null) putTunaLiquidate.Complete.Invoke(this);

    }

    /// <summary>
    /// ReloginRetry target. It resends the stored product id.
    /// </summary>
    private void DoPutTunaLiquidateRelogin()
    {
        StartCoroutine("DoPutTunaLiquidate");
    }

    // Private
    private uint postTunaLiquidate_productId = 0;
    /// <summary>
    /// The product id is stored before the coroutine starts, because DoPutTunaLiquidate reads the
    /// field.
    /// </summary>
    private void RequestPutTunaLiquidate(NetworkHandleHolder<NetworkLoginManager> holder, uint productId)
    {
        putTunaLiquidate = holder;
        holder.ReloginRetry = DoPutTunaLiquidateRelogin;
        holder.ReloginError = holder.Error;
        postTunaLiquidate_productId = productId;
        StartCoroutine("DoPutTunaLiquidate");
    }

    // Public
    public void PutTunaLiquidate(NetworkHandleHolder<NetworkLoginManager> holder, uint productId)
    {
        RequestPutTunaLiquidate(holder, productId);
    }


    //------------------------------------------------------------------------
    //----                     各種プロパティの定義                       ----
    //------------------------------------------------------------------------
    // HTTPステータスコード
    private int httpResponseCode = 0;

    /** APIステータスコード */
    private int apiResponseCode = 0;

    /** プラットフォームID */
    public string PlatformId;

    /** UUID */
    public string UUID;

    /** APIキー */
    public string ApiKey;

    /** ユーザID */
    public uint UserId;

    /// <summary>
    /// Created in Awake with every flag set. Each successful fetch removes its own flag, so a flag
    /// still present means that data has not been loaded successfully since Awake.
    /// </summary>
    public Network.DirtyFlag DirtyFlags;

    //------------------------------------------------------------------------
    //------                     各種プロパティ                     ----------
    //------------------------------------------------------------------------

    // HTTPステータスコード
    public int HttpStatus
    {
        get
        {
            return httpResponseCode;
        }
    }

    // APIステータスコード
    public int ApiStatus
    {
        get
        {
            return apiResponseCode;
        }
    }

    /// <summary>
    /// Both branches of the conditional return apiResponseCode, so this always equals ApiStatus
    /// whatever the HTTP status. DoLoginWithFacebook compares it with 2702.
    /// </summary>
    public int RequestStatus
    {
        get
        {
            return (httpResponseCode != 200) ? apiResponseCode : apiResponseCode;
        }
    }


    //------------------------------------------------------------------------
    //------                     MonoBehaviour Override                 ----
    //------------------------------------------------------------------------
    protected override void Awake()
    {
        // Must exist before any request runs, because successful coroutines call
        // DirtyFlags.Remove.
        DirtyFlags = new Network.DirtyFlag();
        // Marks everything dirty, so no data counts as loaded until its fetch succeeds.
        DirtyFlags.Add(Network.DirtyFlag.Flag.All);
        Debug.Log("LoginManager Awake");
    }

    void Start()
    {
        Debug.Log("LoginManager Start");
    }

    /// <summary>
    /// Returns true when the connection failed, the reverse of DefaultCheckResponse. It logs the
    /// exception and invokes Error if it is set. Callers stop on true, before the status codes are
    /// updated.
    /// </summary>
    private bool DefaultCheckInvalidError(string helperName, Connection con, NetworkHandleHolder<NetworkLoginManager> handler)
    {
        // まずは受け取りを待つ
        if (con.isValidResponse == false)
        {
            Debug.Log(con.exception);
            Debug.Log(helperName + " Responce is Invalid ");
            if (handler.Error != null) handler.Error(this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only for status 0. Statuses 9900, 9800 and 9500 go to Maintenance, ReLogin or
    /// VersionDifferent when the matching handler member is set, and otherwise fall through to
    /// Error. For example, 9800 with ReloginRetry set starts ReLogin and returns false, while 9800
    /// without it logs the code and calls Error.
    /// </summary>
    private bool DefaultCheckResponse(string helperName, uint responseStatus, NetworkHandleHolder<NetworkLoginManager> handler)
    {
        // ステータスのログを出力
        if (helperName != null)
            Debug.Log(helperName + " Response Status: " + responseStatus);

        switch (responseStatus)
        {
            case 0: // 成功
                {
                    Debug.Log(helperName + " Success!");
                    return true;
                }
            case 9900: // メンテナンス中
                {
                    if (handler.Maintenance != null)
                    {
                        Debug.Log(helperName + " Now Mainteanance!");
                        handler.Maintenance(this);
                        return false; // trueにするとCompleteが呼ばれてしまうので潰す
                    }
                    break;
                }
            case 9800: // APIキー失効
                {
                    if (handler.ReloginRetry != null)
                    {
                        // ReLogin reports through the same handler. On success it calls
                        // ReloginRetry, which restarts the original coroutine with the new ApiKey.
                        ReLogin(handler);
                        return false;
                    }
                    break;
                }
            case 9500: // バージョン違い
                {
                    if (handler.VersionDifferent != null)
                    {
                        Debug.Log(helperName + " VersionDifferent!");
                        handler.VersionDifferent(this);
                        return false; // trueにするとCompleteが呼ばれてしまうので潰す
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }

        // それ以外はエラー
        Debug.Log(helperName + " Error: Error Code:" + responseStatus);
        // Every unhandled status ends here, including 9900 and 9500 when their callbacks are null,
        // and any unknown code.
        if (handler.Error != null) handler.Error(this);
        return false;
    }

    /// <summary>
    /// APIキー失効でのリロード処理
    /// </summary>
    /// <param name="handler"></param>
    private void ReLogin(NetworkHandleHolder<NetworkLoginManager> handler)
    {
        // ログイン情報を再設定しておく

        PostLogin(
            new NetworkHandleHolder<NetworkLoginManager>(
                (NetworkLoginManager manager) =>
                { //完了時
                    // Reached after PostLogin has stored a new ApiKey and UserId.
                    Debug.Log("** Relogin Complete! **");
                    // The retry restarts the original request by name. Its handler field still
                    // holds the same holder, so the final result reaches the first caller.
                    if (handler.ReloginRetry != null) handler.ReloginRetry();
                },
                (NetworkLoginManager manager) =>
                { //エラー時
                    Debug.Log("** Relogin Login Error **");
                    // Request methods set ReloginError to the holder's Error, so a failed relogin
                    // looks to the caller like an ordinary error.
                    if (handler.ReloginError != null) handler.ReloginError(this);
                },
                (NetworkLoginManager manager) =>
                { //ネットワークモード時
                    Debug.Log("** Relogin Now Maintenance **");
                    // Maintenance and version results of the relogin go straight to the original
                    // holder's callbacks.
                    if (handler.Maintenance != null) handler.Maintenance(this);
                },
                (NetworkLoginManager manager) =>
                { //バージョン異常時
                    Debug.Log("** Relogin Now Version Different **");
                    if (handler.VersionDifferent != null) handler.VersionDifferent(this);
                }
            )
        );
    }

}
