using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Facebook;
using Facebook.MiniJSON;

public class FacebookController : SingletonMonoBehaviour<FacebookController>{
	private delegate void Updator();

	public class FacebookFeedDetail
	{
		//投稿リンク先となるタイトル
		public string linkiPhone;
		public string linkAndroid;
		//任意のタイトル
		public string title;
		//タイトル下に表示される説明
		public string titleDescription;
		//プレビューに表示されるゲーム説明
		public string gameDescription;
		//かわいい写真
		public string pictureURL;
	}

	//--------------
	private Updator updator_;
	private int errorCount_;
	private string errorMessage_;

	//--------------
	private bool isProcessing_;
	public bool isProcessing{
		get { return isProcessing_; }
	}

	//--------------
	private bool facebookLoginStatus_;
	public bool facebookLoginStatus{
		get { return facebookLoginStatus_; }
	}

	private bool facebookInviteStatus_;
	public bool facebookInviteStatus{
		get { return facebookInviteStatus_; }
	}

	private bool facebookFeedStatus_;
	public bool facebookFeedStatus{
		get { return facebookFeedStatus_; }
	}

	private System.Action Error;
	private System.Action InitEnd;
	private System.Action LoginEnd;
	private System.Action InviteEnd;
	private System.Action FeedEnd;

	private string facebookMyPicture_;
	public string faceboookMyPicture{
		get { return facebookMyPicture_; }
	}

	private string facebookMyNickname_;
	public string facebookMyNickname{
		get { return facebookMyNickname_; }
	}

	private string[] facebookInviteList_;
	public string[] facebookInviteList{
		get { return facebookInviteList_; }
	}

	//-------------------------

	private bool initToLoginFlag_;
	void Start () {
	}

	void Update () {
		if( updator_ != null ){
			updator_();
		}
	}

	public void FacebookInit( System.Action onComplete = null )
	{
		InitEnd = onComplete;

		isProcessing_ = true;
		StartCoroutine("FBInit");
	}

	public void FacebookInitToLogin( System.Action onComplete = null, System.Action onError = null )
	{
		LoginEnd = onComplete;
		Error = onError;
		updator_ = null;

		initToLoginFlag_ = true;
		isProcessing_ = true;
		StartCoroutine("FBInit");
	}

	private IEnumerator FBInit()
	{
		FB.Init(FacebookInitCallBack, OnHideUnity);
		yield return null;
	}

	private void FacebookInitCallBack()
	{
		isProcessing_ = false;

		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

		if( initToLoginFlag_ ){
			updator_ = FacebookLoginStart;
		}
		else if( InitEnd != null ){
			InitEnd();
		}
	}

	private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

	public void FacebookLogin( System.Action onComplete = null, System.Action onError = null )
	{
		LoginEnd = onComplete;
		Error = onError;
		updator_ = FacebookLoginStart;
	}

	private void FacebookLoginStart()
	{
		updator_ = null;
		isProcessing_ = true;

		errorCount_ = 0;
		errorMessage_ = null;
		StartCoroutine("FBLogin");
	}

	private IEnumerator FBLogin()
	{
		FB.Login("email,publish_actions,user_friends", FBLoginCallback);
		yield return null;
	}

	private void FBLoginCallback(FBResult result)
	{
		if (result.Error != null){
			errorCount_++;
			if( errorCount_ > 3 ){
				updator_ = ShowFacebookError;
				errorMessage_ = result.Error;
			}else{
				updator_ = FacebookLoginStart;
			}
		}
		else if (!FB.IsLoggedIn)
		{
			updator_ = FacebookLoginCancel;
		}
		else
		{
			Debug.Log("FacebookController Facebook Login!");

			// Print current access token's User ID
			Debug.Log("FacebookController Facebook ID = " + FB.UserId);

			updator_ = FacebookGetMyInfo;
		}
	}

	public void FacebookGetMyInfo()
	{
		updator_ = null;
		StartCoroutine("FBGetMyInfo");
	}

	private IEnumerator FBGetMyInfo()
	{
		string ApiQuery = "me?fields=id,name,picture.width(80).height(80)&locale=ja_JP";
		FB.API (ApiQuery, HttpMethod.GET, FBGetMyInfoCallBack);
		yield return null;
	}


	private void FBGetMyInfoCallBack(FBResult result)
	{
		if (result.Error == null)
		{
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			System.Collections.IDictionary picture_dict = (System.Collections.IDictionary)dict["picture"];
			System.Collections.IDictionary data_dict = (System.Collections.IDictionary)picture_dict["data"];
			facebookMyPicture_ = (string)data_dict["url"];
			Debug.Log((string)data_dict["url"]);
			facebookMyNickname_ = (string)dict["name"];
			Global.Instance.User.UserName = facebookMyNickname;
			updator_ = FacebookLoginComplete;
		}
		else
		{
			updator_ = ShowFacebookError;
			errorMessage_ = result.Error;
		}

	}

	private void FacebookLoginComplete()
	{
		updator_ = null;
		isProcessing_ = false;

		initToLoginFlag_ = false;
		facebookLoginStatus_ = true;

		if( LoginEnd != null ){
			LoginEnd();
		}
	}

	private void FacebookLoginCancel()
	{
		updator_ = null;
		isProcessing_ = false;

		initToLoginFlag_ = false;
		facebookLoginStatus_ = false;

		if( LoginEnd != null ){
			LoginEnd();
		}
	}

	public void FacebookLogout()
	{
		if (!FB.IsLoggedIn)
		{
			return;
		}
		facebookLoginStatus_ = false;
		facebookMyPicture_ = null;
		facebookMyNickname_ = null;
		FB.Logout();
	}

	public void FacebookFriendInvite(string title, string message, System.Action onComplete = null, System.Action onError = null)
	{
		if (!FB.IsLoggedIn)
		{
			return;
		}
		InviteEnd = onComplete;
		Error = onError;
		facebookInviteStatus_ = false;

		string JsonParam = "[\"app_non_users\"]";
		FB.AppRequest(
			message,				// メッセージ内容
			null,
			JsonParam,
			null,
			null,
			null,
			string.Empty,
			title,					// タイトル
			FacebookFriendInviteCallback
		);
	}

	private void FacebookFriendInviteCallback(FBResult result)
	{
		if (result.Error == null)
		{
			Debug.Log(result.Text);
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			//dict["request"] -> リクエストコード
			//dict["to"]      -> 送信したユーザの友達ID リスト
			if (dict.ContainsKey("request") && dict.ContainsKey("to"))
			{
				var requestCode = (string)dict["request"];
				Debug.Log("requesetcode:" + requestCode);

				//友達リストを取得
				var friends = (System.Collections.IList)dict["to"];
				facebookInviteList_ = new string[friends.Count];
				int i = 0;
				foreach(string friend in friends)
				{
					Debug.Log("friend:" + friend);
					facebookInviteList_[i] = friend;
					i++;
				}
				facebookInviteStatus_ = true;
			}
			else
			{
				if (dict.ContainsKey("cancelled"))
				{
					Debug.Log("invite cancel");
				}
				else if (dict.ContainsKey("error"))
				{
					Debug.Log("invite cancel click android");
				}
				else if (dict.ContainsKey("error_code"))
				{
					Debug.Log("invite cancel click iOS");
				}
				facebookInviteStatus_ = false;
			}

			if( InviteEnd != null ){
				InviteEnd();
			}
		}
		else
		{
			updator_ = ShowFacebookError;
			errorMessage_ = result.Error;
		}
	}

	public void FacebookFeed(FacebookFeedDetail detail, System.Action onComplete = null, System.Action onError = null)
	{
		if (!FB.IsLoggedIn)
		{
			return;
		}
		FeedEnd = onComplete;
		Error = onError;
		facebookFeedStatus_ = false;

		string link;
		if( string.IsNullOrEmpty(detail.linkAndroid) ){
			link = "http://www.game-site.example";
		}
		else{
			link = detail.linkAndroid;
		}

		FB.Feed(
			string.Empty,
			link,		// 投稿リンク先
			detail.title,	//任意のタイトル
			detail.titleDescription,	//タイトル下に表示される説明
			detail.gameDescription,	//プレビューに表示されるゲーム説明
			detail.pictureURL,//アップロードする画像
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			FacebookFeedCallBack
		);
	}

	private void FacebookFeedCallBack(FBResult result)
	{
		if (result.Error == null)
		{
			Debug.Log(result.Text);
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (dict.ContainsKey("post_id"))
			{
				var post_id = (string)dict["post_id"];
				Debug.Log("iOS post_id = " + post_id);
				facebookFeedStatus_ = true;
			}else if (dict.ContainsKey("id"))
			{
				var post_id = (string)dict["id"];
				Debug.Log("Android post_id = " + post_id);
				facebookFeedStatus_ = true;
			}
			else
			{
				if (dict.ContainsKey("cancelled"))
				{
					Debug.Log("feed cancel");
				}
				facebookFeedStatus_ = false;
			}

			if( FeedEnd != null ){
				FeedEnd();
			}
		}
		else
		{
			updator_ = ShowFacebookError;
			errorMessage_ = result.Error;
		}
	}

	private void ShowFacebookError()
	{
		updator_ = null;
		if (Error != null)
		{
			Error();
		}
		Debug.Log("FacebookController Error Message = " + errorMessage_);
	}
}
