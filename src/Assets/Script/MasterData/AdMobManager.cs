/*
 * Drives banner and interstitial ads per screen from inspector-configured AdMobData entries, using
 * the i-mobile plugin and nend interstitials with their Android ids. Unless Global reports
 * IsAppPass, Start chains nend preloads one at a time: LoadInterstitial starts one load, and the
 * load callback marks it done and calls LoadInterstitial again. SetTarget or
 * InitializeInterstitial selects the current entry and registers it with i-mobile. Request then
 * shows that entry, optionally only on every Impressions-th call, and stores the caller's
 * callbacks for the ad event handlers. AdShow and AdHide toggle the banner view.
 */
using System;
using UnityEngine;
using IF.NendUnityPlugin.Ad;


public class AdMobManager : MonoBehaviour {

    /// <summary>
    /// One inspector entry per screen target. Find returns the first entry for a target, so a
    /// duplicate target never takes effect.
    /// </summary>
    [System.Serializable]
    public class AdMobData
    {
        /// <summary>
        /// 広告群
        /// </summary>
        public Target target;
        /// <summary>
        /// 広告の位置
        /// </summary>
        public Position position;
        /// <summary>
        /// カウント管理する
        /// </summary>
        public bool impressions;
        /// <summary>
        /// 現在のカウント値
        /// </summary>
        public int impressionsCount;
        /// <summary>
        /// 種類
        /// </summary>
        public Type type;
        /// <summary>
        /// サイズ
        /// </summary>
        public Size size;
        public string iMobileSpotID_iPhone;
        public string iMobileSpotID_Android;



        //nend
        public string nendApyKey_iPhone;
        public string nendSpotId_iPhone;
        public string nendApyKey_Andorid;
        public string nendSpotId_Android;
        public GameObject nendBannerObjectSrc;
        GameObject nendBannerObjectcoply;
        /// <summary>
        /// Set by the nend load callback and cleared when Request shows the ad, so a nend
        /// interstitial is shown only after a finished load.
        /// </summary>
        public bool nendDataLoaded;
        //nendここまで

        int adViewId = -1;
        /// <summary>
        /// Stays -1 until a banner Request stores the view id returned by show; AdShow and AdHide
        /// skip negative ids.
        /// </summary>
        public int AdViewId
        {
            get { return adViewId; }
            set { adViewId = value; }
        }



        //---------------------------------------------------
        public enum Position
        {
            Bottom,
            Top
        }

        public enum Size
        {
            banner_320_50,//320×50サイズ（通常バナー）
            mediumRectangle_300_250,//300×250サイズ（中型）
            iABBanner_468_60,//468×60サイズ（タブレット用）
            leaderboard_728_90,//728×90サイズ（高さを抑えたタブレット用）
            smartbanner,//iPhone/iPadの画面の大きさに応じて表示されるサイズ
            wall//壁バナー（スクロールとか関係なく最下部にくっついてる）
        }
        /// <summary>
        /// 広告を使うシーン　この名前に基づいてAdmobManagerに登録してあるデータを取らせる
        /// </summary>
        public enum Target
        {
            nothing,//何もしない(未登録)
            startup,//起動時連続してロード
            menu,//メニュー画面表示
            result,//リザルト画面表示
            wall//リザルト画面表示
        }

        public enum Type
        {
            banner,
            interstitial
        }
    }

    /// <summary>
    /// テスト用
    /// </summary>
    public bool OnHideCommand = false;//Hide操作をコントロールする機能。タイトルからゲーム開始するまではSetTargetで即時表示している。これのせいでゲーム開始時一瞬消えない。これを解消するために二重にコントロールしたいからこの機能を追加した。※危ないかも
    /// <summary>
    /// ここで指定した数値分、遷移をしたときに表示される　0は初期値・使用しない
    /// </summary>
    public int Impressions = 0;
    public string iosTestDeviceIDs;
    public string androidTestDeviceIDs;
    public string iMobilePublisherID;
    public string iMobileMediaID_iPhone;
    public string iMobileMediaID_Android;
    public AdMobData[] adMobData;
    /// <summary>
    /// The entry chosen by SetTarget or InitializeInterstitial. It is null before either runs, and
    /// most public methods return early while it is null.
    /// </summary>
    AdMobData targetData_ = null;


    /// <summary>
    /// Each Request that gets past its guards replaces all four callbacks, including with null for
    /// arguments left out.
    /// </summary>
    System.Action<string> AdFailedToLoad_ = null;
    System.Action AdClosed_ = null;
    System.Action AdLeftApplication_ = null;
    System.Action AdOpened_ = null;


    static AdMobManager instance_ = null;
    public static AdMobManager Instance
    {
        get { return instance_; }
    }

    System.Random interstitialDecision_;
    public void Awake()
    {
        // The first instance becomes the persistent singleton; any later copy destroys its own
        // GameObject.
        if (instance_ == null)
        {
            interstitialDecision_ = new System.Random();
            instance_ = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    bool nendFinish_ = true;
    public void Start()
    {
        
        if (!Global.Instance.IsAppPass)
        {
            LoadInterstitial();
            // Registers this object by name as the i-mobile observer; the imobileSdkAds methods
            // below are named to receive its notifications.
            IMobileSdkAdsUnityPlugin.addObserver("AdMobManager");
        }
        
    }

    /// <summary>
    /// ロード完了させるために個数把握してロードを抜けるタイミング作っとく
    /// </summary>
    public int loadCount_ = 0;
    /// <summary>
    /// Starts at most one nend load per call: the first interstitial entry that is not loaded and
    /// has both key and spot id. Example with four entries, two of them interstitials with ids: two
    /// callbacks leave loadCount_ at 2, which is below 4, so the method runs again, finds both
    /// loaded, starts nothing, and the chain ends.
    /// </summary>
    private void LoadInterstitial()
    {
        if (loadCount_ >= adMobData.Length)
        {
            return;
        }
        foreach (var data in adMobData)
        {
            if (data.type != AdMobData.Type.interstitial)
            {
                Debug.Log("インタースティシャル広告ではないので飛ばします");
                continue;
            }


            // The callback is installed once, before the first load, so every completion reaches
            // OnFinishLoadInterstitialAd.
            if (!nendCallbackAlreadySetup)
            {
                
                //起動時初期化処理を開始する
                NendAdInterstitial.Instance.Callback = new NendAdInterstitialCallbackImpl();
                nendCallbackAlreadySetup = true;
            }
            string spotId = null;
            string apiKey = null;
            spotId = data.nendSpotId_Android;
            apiKey = data.nendApyKey_Andorid;
            if (data.nendDataLoaded)
            {
                Debug.Log("data = " + spotId + " は読み込み済みのため飛ばします");
            }
            else if(string.IsNullOrEmpty(apiKey) || string.IsNullOrEmpty(spotId))
            {
                Debug.Log("データがないので飛ばします");
            }
            else
            {
                Debug.Log("data = " + spotId + " をロードします");
                NendAdInterstitial.Instance.Load(apiKey, spotId);
                // Stops after one load; the next one starts from the load callback.
                break;
            }
            
        }
    }





    /// <summary>
    /// 指定ターゲット用のAdmobDataを
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    AdMobData Find(AdMobData.Target target)
    {
        // Linear search by target, or null. InitializeInterstitial and SetTarget read the result's
        // type directly, so each target passed to them needs an entry.
        for (int i = 0; i < adMobData.Length; i++)
        {
            if (adMobData[i].target == target)
            {
                return adMobData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Matches on the Android nend spot id and skips entries without one.
    /// </summary>
    AdMobData FindByNendSpotId(string spotId)
    {
        foreach(var data in adMobData)
        {
            string data_spotId = null;
            data_spotId = data.nendSpotId_Android;
            if(!string.IsNullOrEmpty(data_spotId) && data_spotId == spotId)
            {
                return data;
            }
        }

        return null;
    }

    /// <summary>
    /// Last selected target. Its default is the enum's first member, nothing, so SetTarget(nothing)
    /// on a fresh manager changes nothing.
    /// </summary>
    AdMobData.Target targetBK_;


    /// <summary>
    /// [前提] 何ターゲットでもインタースティシャル広告するなら必ず初期化する
    ///        
    /// ゲーム開始時、全ゲーム開始前には初期化しておこう　バナーではない
    /// </summary>
    /// <param name="target"></param>
    public void InitializeInterstitial(AdMobData.Target target)
    {
        // Recording the target here means a later SetTarget with the same target skips
        // re-registration and keeps the impression settings.
        targetBK_ = target;
        targetData_ = Find(target);
        if (targetData_.type == AdMobData.Type.interstitial)
        {
            InterstatialInit();
        }

    }

    void InterstatialInit()
    {
        // Registers and starts the full-screen spot only when an Android i-mobile spot id is set;
        // otherwise it does nothing.
        if(!string.IsNullOrEmpty(targetData_.iMobileSpotID_Android))
        {
        IMobileSdkAdsUnityPlugin.registerFullScreen(iMobilePublisherID,iMobileMediaID_Android, targetData_.iMobileSpotID_Android);
        IMobileSdkAdsUnityPlugin.start();
             return;
        }


        
    }

    void IMobileBannerInit()
    {

        // Banner entries without an Android i-mobile spot id are not registered.
        if(string.IsNullOrEmpty(targetData_.iMobileSpotID_Android))
        {
            return;
        }
    
        IMobileSdkAdsUnityPlugin.registerInline(iMobilePublisherID,iMobileMediaID_Android,targetData_.iMobileSpotID_Android);
        IMobileSdkAdsUnityPlugin.start(targetData_.iMobileSpotID_Android);
        
      
    }

    /// <summary>
    /// public版は
    /// 基本はInitで行う
    /// バナーだと引数のシーンに飛んだときに有効になるようにする
    /// </summary>
    public void SetTarget(AdMobData.Target target)
    {
        // Repeated calls with the current target return without touching any state.
        if (targetBK_ != target)
        {
            targetBK_ = target;

            // Each target change resets Impressions to 3 and clears OnHideCommand, so Request can
            // act again.
            Impressions = 3;
            OnHideCommand = false;
            isRequest_ = false;
            
            //新しく設定した物を使用する
            targetData_ = Find(target);
            

            if (targetData_.type == AdMobData.Type.banner)
            {
                IMobileBannerInit();

                isBannerLoaded_ = false;
            }

            if (targetData_.type == AdMobData.Type.interstitial)
            {
                InterstatialInit();
            }

        }
        
    }


    /// <summary>
    /// Requestをせずとも、ボタン事前描画をするのに使用する
    /// Requestしたかどうかの予報をする
    /// </summary>
    /// <returns>true:request()する false:request()しない 表示されない</returns>
    public bool RequestForecast()
    {
        // Predicts the counting in Request. With Impressions 3, a count of 1 gives 2 >= 3, false;
        // a count of 2 gives 3 >= 3, true. It does not consult the entry's impressions flag or
        // OnHideCommand.
        return targetData_ != null ? targetData_.impressionsCount + 1 >= Impressions : false;


    }

    bool isRequest_ = false;
    bool isBannerLoaded_ = false;
    public void Request(System.Action<string> AdFailedToLoad = null,
                        System.Action AdClosed = null,
                        System.Action AdLeftApplication = null,
                        System.Action AdOpened = null,
                        bool countctl = true)
    {

        // While OnHideCommand is set, nothing is shown and no callback is stored, until SetTarget
        // changes target.
        if (OnHideCommand)
        {
            return;
        }

        if (targetData_ == null)
        {
            return;
        }
        if (isRequest_)
        {
            return;
        }

        AdFailedToLoad_ = AdFailedToLoad;
        AdOpened_ = AdOpened;
        AdClosed_ = AdClosed;
        AdLeftApplication_ = AdLeftApplication;


        // Passing false skips impression counting and shows right away.
        if (countctl)
        {
            //ここでターゲットの広告予約をする
            if (targetData_.impressions)
            {
                targetData_.impressionsCount += 1;
                // With Impressions 3, calls 1 and 2 raise the count to 1 and 2 and only fire
                // AdClosed_. Call 3 reaches 3, resets the count to 0 and shows. Entries with
                // impressions off show on every call.
                if (targetData_.impressionsCount >= Impressions)
                {
                    targetData_.impressionsCount = 0;
                }
                else
                {
                    // Firing the close callback on a skipped showing lets the caller continue as
                    // if an ad had been closed.
                    if (AdClosed_ != null)
                    {
                        AdClosed_();
                    }   
                    return;
                }

            }
        }

        if (targetData_.type == AdMobData.Type.banner)
        {
            string SpotID = null;
            SpotID = targetData_.iMobileSpotID_Android;

            IMobileSdkAdsUnityPlugin.AdValignPosition vPos = (targetData_.position == AdMobData.Position.Top) ?
                IMobileSdkAdsUnityPlugin.AdValignPosition.Top :
                IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom;


            // The returned view id is kept for later AdShow and AdHide calls.
            targetData_.AdViewId = IMobileSdkAdsUnityPlugin.show(
                SpotID, //広告枠を指定するspotIDを設定
                IMobileSdkAdsUnityPlugin.AdType.Banner, //320*50の広告を表示する
                IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, //水平方向中央に配置
                vPos);
            
            isRequest_ = false;


        }
        if (targetData_.type == AdMobData.Type.interstitial)
        {
            string SpotID = null;
            SpotID = targetData_.iMobileSpotID_Android;
            // i-mobile takes priority. nend is used only when no i-mobile spot id is set and the
            // nend ad has finished loading; otherwise this branch shows nothing.
            if (!string.IsNullOrEmpty(SpotID))
            {
                IMobileSdkAdsUnityPlugin.show(SpotID);//これはバンバン開くから上と下で分けて運用するしかない
                isRequest_ = false;
                return;
            }

            SpotID = targetData_.nendSpotId_Android;
            if (!string.IsNullOrEmpty(SpotID) && targetData_.nendDataLoaded)
            {
                NendAdInterstitial.Instance.Show(SpotID);
                // The loaded flag is cleared and a reload starts at once; the load callback sets
                // the flag again when the new ad is ready.
                targetData_.nendDataLoaded = false;
                NendAdInterstitial.Instance.Load(targetData_.nendApyKey_Andorid, SpotID);
            }

        }








    }

    private void HandleAdLoaded(object sender, EventArgs args)
    {


        // Only banner entries track a loaded flag.
        if (targetData_.type == AdMobData.Type.banner)
        {
            isBannerLoaded_ = true;
        }

        isRequest_ = false;

    }

    private void HandleAdClosing(object sender, EventArgs args)
    {

    }

    private void HandleAdOpened(object sender, EventArgs args)
    {

        // Each of these handlers forwards to the callback stored by the latest Request, if one was
        // given.
        if (AdOpened_ != null)
        {
            AdOpened_();

            
        }
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {

        if (AdClosed_ != null)
        {
            AdClosed_();

        }
    }
    private void HandleAdLeftApplication(object sender, EventArgs args)
    {

        if (AdLeftApplication_ != null)
        {
            AdLeftApplication_();


        }
    }

    /// <summary>
    /// Only makes an already shown banner visible; before a banner Request has returned a view id,
    /// it does nothing.
    /// </summary>
    public void AdShow()
    {
        if (targetData_ == null)
        {
            return;
        }


        if (targetData_.AdViewId >= 0)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(targetData_.AdViewId, true);
        }

    }


    public void AdHide()
    {
        if (targetData_ == null)
        {
            return;
        }

        if (targetData_.AdViewId >= 0)
        {

            IMobileSdkAdsUnityPlugin.setVisibility(targetData_.AdViewId, false);
        }

    }

    public void AdDestroy()
    {
        if (targetData_ == null)
        {
            return;
        }
        isRequest_ = false;

    }

    /// <summary>
    /// Dismisses only a nend interstitial; i-mobile interstitials are not closed here.
    /// </summary>
    public void AdInterstitialHide()
    {
        if (targetData_ == null)
        {
            return;
        }
        if (targetData_.type == AdMobData.Type.interstitial)
        {
            string SpotID = null;
            SpotID = targetData_.nendSpotId_Android;
            if (!string.IsNullOrEmpty(SpotID))
            {
                NendAdInterstitial.Instance.Dismiss();

            }


        }
    }

    void imobileSdkAdsSpotDidReady(string value)
    {
       
    }


    void imobileSdkAdsSpotDid(string value)
    {

    }

    /// <summary>
    /// When i-mobile reports a spot shown, the banner counts as loaded and the request flag is
    /// cleared.
    /// </summary>
    void imobileSdkAdsSpotDidShow(string value)
    {
        isBannerLoaded_ = true;
        isRequest_ = false;
    }

    void imobileSdkAdsSpotDidClick(string value)
    {

    }

    void imobileSdkAdsSpotDidClose(string value)
    {

       
        
    }

    /// <summary>
    /// Makes sure the nend callback object is installed only once, by the first LoadInterstitial
    /// pass that reaches an interstitial entry.
    /// </summary>
    bool nendCallbackAlreadySetup = false;
    //nendここから


    public class NendAdInterstitialCallbackImpl : NendAdInterstitialCallback, NendAdInterstitialCallbackWithSpot
    {

        /// <summary>
        /// Loads for spots that match no entry are ignored. Otherwise the entry is marked loaded,
        /// loadCount_ is raised and LoadInterstitial runs again until loadCount_ reaches the entry
        /// count. It reaches the manager through the static instance, so that singleton must exist.
        /// </summary>
        public void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode, string spotId)
        {
            var data = instance_.FindByNendSpotId(spotId);
            if(data != null)
            {
                Debug.Log("OnFinishLoadInterstitialAd nendDataLoaded spotid:" + spotId);
                data.nendDataLoaded = true;

                AdMobManager.Instance.loadCount_ += 1;

                if (AdMobManager.Instance.loadCount_ >= AdMobManager.Instance.adMobData.Length)
                {
                    Debug.Log("全てロードしたので終了");
                }
                else
                {
                    AdMobManager.Instance.LoadInterstitial();
                }
               
            }
        }

        /// <summary>
        /// A click is handled like a close, firing the AdClosed_ callback stored by the latest
        /// Request.
        /// </summary>
        public void OnClickInterstitialAd(NendAdInterstitialClickType clickType, string spotId)
        {

            if (instance_.AdClosed_ != null)
            {
                instance_.AdClosed_();
            }
        }

        public void OnShowInterstitialAd(NendAdInterstitialShowResult showResult, string spotId)
        {
        }

        // not implements.
        #region fail implemented method

        public void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode)
        {
        }

        /// <summary>
        /// These overloads take no spot id and, like the one above, do nothing; only the spot-id
        /// versions act.
        /// </summary>
        public void OnClickInterstitialAd(NendAdInterstitialClickType clickType)
        {
        }

        public void OnShowInterstitialAd(NendAdInterstitialShowResult showResult)
        {
        }
        #endregion
    }
    //nendここまで


}
