/*
 * Drives the home screen panel. Open shows the mission area, slides the panel in from the bottom,
 * and fills the daily-mission gauge and label plus the user's name and high score from global user
 * data. Each In method refreshes the sale badge, activates the panel and starts a tween to the
 * centre. The Out methods only tween away, and OnFinishTweenOut deactivates the panel afterwards.
 * Update rewrites the ranking countdown every frame, and the profile and shop buttons open their
 * dialogs.
 */
using System;

using UnityEngine;

/// <summary>
/// ホーム画面の管理
/// </summary>
public class MenuHomeManager : MonoBehaviour
{
	public MenuManager					Manager;				// 親のマネージャ
	public MenuCockpitPanel				CockpitPanel;			// コクピットパネル
	public GameObject					RootPanel;
	public GameObject					RootMission;
	public GameObject					RootBonusPlay;
	public MenuProfileDialogManager		ProfileDialog;			// プロフィールダイアログ

	[SerializeField]
	UILabel					userName;				// ユーザー名
	[SerializeField]
	UILabel					userScore;				// ユーザースコア

	[SerializeField]
	UISprite				userDefaultAvator;		// ユーザーのアバター(Icon)
	[SerializeField]
	UITexture				userPictureAvator;		// ユーザーのアバター(画像)

	public MenuContentsTweener	ContentsPositionTweener;// コンテンツをトゥイーンで動かす用のコンチェルトクラス
	[SerializeField]
	UILabel                     labelRankingRemineTime;		//ランキング更新の残り時間
	[SerializeField]
	UIProgressBar               dailyMissionProgress;		//デイリーミッション全体の進行度


	private bool                isBalloonPress = false;		//チップを押したかどうか

	[SerializeField]
	UILabel                     labelDailyMission;		    //みんなのミッション

	[SerializeField]
	MenuShopDialogManager       ShopDialog;         //課金画面

	[SerializeField]
	UISprite eventSprite;

	public void Open()
	{
		this.RootMission.SetActive( true );

		this.BottomIn();

		// デイリーミッションの表示を更新
		this.dailyMissionProgress.value = Global.Instance.User.DailyMissionProgress * 0.01f;
		
		if( this.labelDailyMission != null )
		{
			string dailyMissionText = Global.Instance.User.DailyMissionText;

			if( dailyMissionText == null )
			{
				dailyMissionText = string.Empty;
			}
			
			// Once progress reaches 100, a fixed message replaces the mission text. Otherwise a
			// null mission text shows as empty.
			if( Global.Instance.User.DailyMissionProgress >= 100.0f )
			{
				this.labelDailyMission.text = "次のミッションは24:00からはじまるにゃ";
			}
			else
			{
				this.labelDailyMission.text = dailyMissionText;
			}
		}
		
		this.userName.text = Global.Instance.User.UserName;
		this.userScore.text = Global.Instance.User.HighScore.ToString( "D" );
	}

	void ChangeEvent()
	{
		// The badge shows only while a gem sale event is running.
		eventSprite.gameObject.SetActive(Global.Instance.EventData.IsEvent(TypeEvent.GemSale));
	}

	public void BottomIn()
	{
		ChangeEvent();

		this.RootPanel.SetActive(true);
		this.ContentsPositionTweener.BottomToCenter();
	}

	public void LeftIn()
	{
		ChangeEvent();
		
		this.RootPanel.SetActive(true);

		this.ContentsPositionTweener.LeftToCenter();
	}

	public void LeftOut()
	{
		this.ContentsPositionTweener.CenterToLeft();
	}

	public void RightIn()
	{
		ChangeEvent();

		this.RootPanel.SetActive(true);

		this.ContentsPositionTweener.RightToCenter();
	}

	public void RightOut()
	{
		this.ContentsPositionTweener.CenterToRight();
	}

	public void OnClickProfileButton()
	{
		ChangeEvent();

		this.ProfileDialog.Open();
	}

	public void OnClickStartBonusStageButton()
	{

	}

	public void OnFinishTweenOut()
	{
		// パネルを非表示
		this.RootPanel.SetActive(false);
	}


	///ランキング更新までの残り時間を表示する
	public void Update()
	{
		
		System.TimeSpan remineTime = Global.Instance.User.RankingExpireTime - System.DateTime.Now;
		// Dashes are shown instead of numbers when the span is 7 days or more, or when any part of
		// it is negative, which means the expiry has passed.
		if (remineTime.Days >= 7 || remineTime.Days < 0 || remineTime.Hours < 0 || remineTime.Minutes < 0)
		{
			labelRankingRemineTime.text =  "[ランキング更新]あと-日--時間--分";
		}
		else
		{
			// Example: 2 days, 5 hours and 3 minutes left shows 2日05時間03分. Days are not padded,
			// but hours and minutes are.
			labelRankingRemineTime.text =  "[ランキング更新]あと" + remineTime.Days + "日" + remineTime.Hours.ToString("D2") + "時間"+ remineTime.Minutes.ToString("D2") + "分";

		}

	}

	public void OnClickShopButton()
	{
		ChangeEvent();
		// Tags the purchase source as Home and turns off the stamina-attention return before the
		// shop opens.
		this.ShopDialog.KPIFrom = "Home";
		this.ShopDialog.ReturnStaminaAttention = false;
		this.ShopDialog.Open();
	}
}
