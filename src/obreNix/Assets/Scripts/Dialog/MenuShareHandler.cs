/*
 * Shares a text, picked at random from master data, to Facebook, Twitter or Line, then reports the
 * share to the server. Twitter and Line open a web URL with escaped text and report at once.
 * Facebook needs a login and reports only from its completion callback. Each report sends
 * StageLevel and the SNS number, and the result dialog opens when the server says stamina was
 * given.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// メニューの共有ダイアログのハンドラ
/// </summary>
public class MenuShareHandler : MonoBehaviour
{
	/// <summary>
	/// ダイアログ
	/// </summary>
	[SerializeField]
	MenuBaseDialog dialog;

	[SerializeField]
	MenuBaseDialog resultDialog;

	[SerializeField]
	MenuManager menuManager;


	/// <summary>
	/// Sized by NUM (4) and indexed by the enum values 1 to 3, so slot 0 is not used. A slot is set
	/// only after a successful report, so a failed report can be sent again on the next share.
	/// </summary>
	bool[] AlreadySendMessage = new bool[(int)SNSType.NUM];

	/// <summary>
	/// シェアするステージの種類
	/// </summary>
	public int StageLevel { private get; set; }

	/// <summary>
	/// シェアするSNSの種類
	/// </summary>
	public enum SNSType
	{
		Twitter = 1,
		Line = 2,
		Facebook = 3,
		NUM
	}

	/// <summary>
	 /// Facebookでシェアする
	 /// </summary>
	public void OnClickFacebookButton()
	{
		// With no Facebook login the tap does nothing, and nothing is reported.
		if (!FB.IsLoggedIn) {
			return;
		}

		FacebookController.FacebookFeedDetail detail = new FacebookController.FacebookFeedDetail();

		string message = GetMessage();
		
		detail.title = "みっちりねこ くらいしす";
		if(Global.Instance.IsAppPass){
			detail.title += "App Pass"; 
		}
		
		detail.titleDescription = "みっちり宇宙でシューティングにゃ!";
		detail.gameDescription  = message + " " + OpenUrl.MitchiriHP;
		detail.linkiPhone       = OpenUrl.MitchiriHP;
		detail.linkAndroid      = OpenUrl.MitchiriHP;
		detail.pictureURL       = "http://assets.game.example/crisis/notice/img/mitchiricrisis.png";
		
		SingletonMonoBehaviour<FacebookController>.Instance.FacebookFeed(
			detail, 
			OnCompleteFacebookFeed, 
			OnErrorFacebookFeed);

		
	}
	
	/// <summary>
	/// Facebookシェア処理が完了した場合のハンドラ
	/// </summary>
	private void OnCompleteFacebookFeed()
	{
    	PutShareMessage(SNSType.Facebook);
	}
	
	/// <summary>
	/// シェア処理が失敗した場合のハンドラ
	/// </summary>
	private void OnErrorFacebookFeed()
	{

	}

	/// <summary>
	 /// Twiterでシェアする
	 /// </summary>
	public void OnClickTwitterButton()
	{
		string message = GetMessage();

		// The message, home page link and hashtags are escaped together and appended to the
		// Twitter base URL.
		string uri = OpenUrl.TwitterURL + WWW.EscapeURL(message + " " + OpenUrl.MitchiriHP + " #みっちりねこ #みっちりねこくらいしす!");
		Application.OpenURL(uri);
		
		PutShareMessage(SNSType.Twitter);
	}

	/// <summary>
	 /// Lineでシェアする
	 /// </summary>
	public void OnClickLineButton()
	{
		string message = GetMessage();
		
		// Line's text is escaped with an explicit UTF-8 encoding.
		string uri = OpenUrl.LineURL + WWW.EscapeURL(message + " " + OpenUrl.MitchiriHP, Encoding.UTF8);
		Application.OpenURL(uri);
		
		PutShareMessage(SNSType.Line);
	}

	/// <summary>
	 /// マスターの共有テキストから、ランダムに一文取得し返す
	 /// </summary>
	private string GetMessage()
	{
		MasterShare share = SingletonMonoBehaviour<MasterData>.Instance.ShareText;
		int length = share.details.Length;
		// The integer Random.Range excludes its upper bound; with 3 details the index is 0, 1 or
		// 2.
		int index = UnityEngine.Random.Range(0, length);
		return share.details[index].text;
	}

	/// <summary>
	 /// シェア通知のメッセージ送信
	 /// </summary>
	private void PutShareMessage(SNSType sns)
	{
		// Only one successful report is sent per SNS for the life of this component.
		bool isSend = AlreadySendMessage[(int)sns];
		if (isSend) {
			return;
		}

		//ユーザーロック
        menuManager.ScreenLock();
        menuManager.ConnectingIndicatorPlay();

		
		//シェアの通知
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.PutShare(
			//成功
        	new NetworkHandleHolder<NetworkLoginManager>(
            	delegate(NetworkLoginManager manager) {
				
                    //ユーザーアンロック
                    menuManager.ScreenUnlock();
					menuManager.ConnectingIndicatorStop();
					
                	// Set inside the success callback only, after the screen has been unlocked.
                	AlreadySendMessage[(int)sns] = true;
					
					// The stamina message appears only when the server reports stamina from this
					// share and a result dialog is assigned.
					if(manager.DoesGetStaminaByShare() && resultDialog != null)
					{
						UILabel label = GameObjectUtil.FindChildObjectComponent<UILabel>(resultDialog.gameObject, "LabelText");
						if (label != null) {
							label.text = "行動力をプレゼントしましたにゃ！";
						}
						resultDialog.Open();
					
				}
            },
				//失敗
            delegate(NetworkLoginManager manager) {
				
                //ユーザーアンロック
                menuManager.ScreenUnlock();
				menuManager.ConnectingIndicatorStop();

                // A null handler array is passed, so closing this error box runs no follow-up.
                menuManager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus, null);
            },
				//メンテ
            delegate(NetworkLoginManager manager) {
                menuManager.NetworkConnectionMaintenanceHandler();
            },
				//クライアントバージョン
            delegate(NetworkLoginManager manager) {
                menuManager.NetworkConnectionVersionDifferenceHandler();
            }), 
			StageLevel, 
			(int)sns);
		
	}
}
