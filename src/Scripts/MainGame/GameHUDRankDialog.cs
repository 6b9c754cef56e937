/*
 * Recomputes the player's place in the friend ranking for the score just earned and lays out the
 * ranking rows for the result animation. SetRankNo finds or appends the player's entry in
 * Global.Instance.Ranking.Friend and shifts the entries between the old and new slots down by one.
 * It then writes the player into the new slot and renumbers the ranks, all in place. The player's
 * new index goes to the four SetView methods, which choose neighbouring entries and movement and
 * arrow modes for the top, center, bottom and player rows.
 */
using UnityEngine;

public class GameHUDRankDialog : MonoBehaviour {

	[SerializeField]
	GameHUDRankObject topRankObject = null;
	[SerializeField]
	GameHUDRankObject centerRankObject = null;
	[SerializeField]
	GameHUDRankObject bottomRankObject = null;

	[SerializeField]
	GameHUDRankObject myRankObject = null;

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	// ランキングのセット
	public void SetRankNo( int userScore )
	{
		// まずは、自分のスコアを求める
		RankingData rankData = Global.Instance.Ranking;
		RankingData.Detail myRanker = null;
		myRanker = new RankingData.Detail();

		// Stays true when the player isn't in the list. myOldNo then stays one past the last
		// existing entry.
		bool bNeko = true;
		int myOldNo = rankData.Friend.Count;
		
		// CATの中から自分が居るかチェック
		if( FB.IsLoggedIn )
		{
			// Logged-in players are matched by Facebook id, and others by the login manager's user
			// id.
			for( int i=0; i<rankData.Friend.Count; i++ )
			{
				if( FB.UserId == rankData.Friend.Ranks[i].FacebookId )
				{
					ChgangeRankData( ref myRanker, rankData.Friend.Ranks[i] );
					myOldNo = i;
					
					bNeko = false;
					break;
				}	
			}
		}
		else
		{
			for( int i=0; i<rankData.Friend.Count; i++ )
			{
				if( NetworkLoginManager.Instance.UserId == rankData.Friend.Ranks[i].UserId )
				{
					ChgangeRankData( ref myRanker, rankData.Friend.Ranks[i] );
					myOldNo = i;
					
					bNeko = false;
					break;
				}	
			}
		}
		
		if( bNeko==true )
		{
			myRanker.UserId = NetworkLoginManager.Instance.UserId;
			myRanker.FacebookId = FB.UserId;
			myRanker.Rank = rankData.Friend.Count;		//一番最後に設定しとく
			
		}
		
		// ユーザータイプ
		if( FB.IsLoggedIn )
			myRanker.UserType = 0;
		else
			myRanker.UserType = 1;
		

		// ユーザー名
		if( FB.IsLoggedIn )
		{
			//ユーザーネームは、自分で更新
			myRanker.UserName = rankData.Friend.MyRank.UserName;
		}
		else
		{
			myRanker.UserName = Global.Instance.User.UserName;
		}

		myRanker.UserAvatorUrl = rankData.Friend.MyRank.UserAvatorUrl;
		myRanker.UserAvatorTexture = rankData.Friend.MyRank.UserAvatorTexture;


		myRanker.LeaderNekoId = Global.Instance.User.UseCharacterId;

		// ステージデータ
		myRanker.StageId = (uint)GameMainController.GetInstance().stage.GetStageNo();
		myRanker.StageLevel = (uint)GameMainController.GetInstance().stage.StageLv;

		// ネコのランキングに入ってなかった場合は、一番最後に追加する
		if( bNeko == true )
		{
			// A newcomer is appended with score 0.
			myRanker.Score = 0;
			RankingData.Detail InsertData = new RankingData.Detail();
			ChgangeRankData( ref InsertData, myRanker );
			rankData.Friend.AddRankerDetail( InsertData );
		}

		



		// 順位を求める
		// 自分の場所をみつける
		int myAryNo = rankData.Friend.Count;
		// Finds the first slot whose score the new score meets or beats. With scores 900, 700,
		// 500, 300 and a new score of 800, that is slot 1.
		for( int no=0; no<rankData.Friend.Count; no++ )
		{
			if( userScore >= rankData.Friend.Ranks[no].Score )
			{
				myAryNo = no;
				break;
			}
		}

		// Copies each slot from the one above, walking from the old slot down to just below the
		// new one. Entries ranked worse than the player's old rank are skipped. With the player at
		// slot 3, slot 3 takes 500 and slot 2 takes 700, then slot 1 gets the player.
		for( int no = myOldNo; no>myAryNo; no-- )
		{
			if( myRanker.Rank < rankData.Friend.Ranks[no].Rank )
				continue;
			
			ChgangeRankData( ref rankData.Friend.Ranks[no], rankData.Friend.Ranks[no-1]);
		}

		
		// 自分をランキングにセットしてあげる
		myRanker.Score = userScore;
		ChgangeRankData( ref rankData.Friend.Ranks[myAryNo], myRanker );
		

		// 順位を更新
		int rankCount = 0;
		int shokaiNum = 0;
		int p = -1;
		// Equal scores share a rank, and the next distinct score takes its position, so 900, 800,
		// 800, 500 rank 1, 2, 2, 4.
		for( int no=0; no<rankData.Friend.Count; no++ )
		{
			rankCount++;
			if (p != rankData.Friend.Ranks[no].Score)
			{
				shokaiNum= rankCount;
				p = rankData.Friend.Ranks[no].Score;
			}
			rankData.Friend.Ranks[no].Rank= shokaiNum;

		}


		SetView_TopRankObject( myAryNo, ref rankData );
		SetView_CenterRankObject( myAryNo, ref rankData );
		SetView_BottomRankObject( myAryNo, ref rankData );
		SetView_MyRankObject( myAryNo, ref rankData );
	}

	
	// ランキングデータの変更
	void ChgangeRankData( ref RankingData.Detail rankTagData, RankingData.Detail rankSrcData )
	{
		// Copies field by field into the existing target object, so each slot keeps its own
		// instance.
		rankTagData.FacebookId = rankSrcData.FacebookId;
		rankTagData.UserId = rankSrcData.UserId;
		rankTagData.UserName = rankSrcData.UserName;
		rankTagData.Score = rankSrcData.Score;
		rankTagData.Rank = rankSrcData.Rank;
		rankTagData.UserType = rankSrcData.UserType;
		rankTagData.UserAvatorUrl = rankSrcData.UserAvatorUrl;
		rankTagData.UserAvatorTexture = rankSrcData.UserAvatorTexture;
		
		rankTagData.LeaderNekoId = rankSrcData.LeaderNekoId;
		rankTagData.LeaderNekoLevel = rankSrcData.LeaderNekoLevel;
		rankTagData.LeaderNekoPower = rankSrcData.LeaderNekoPower;
		
		rankTagData.StageId = rankSrcData.StageId;
		rankTagData.StageLevel = rankSrcData.StageLevel;
	}

	/// <summary>
	/// Shows the entry above the player, or slot 1 animated down when the player is first. In the
	/// last two slots of four or more, or slot 2 of three, it shows two above: five entries with
	/// the player at slot 4 shows slot 2.
	/// </summary>
	void SetView_TopRankObject( int aryNo, ref RankingData rankData )
	{
		int rankDistance = -1;
		
		if( aryNo == 0 )
			rankDistance = 1;
		
		switch( rankData.Friend.Count )
		{
		case 1:
			topRankObject.SetVisible( false );
			return;
			
		case 2:

			break;

		case 3:
			if( aryNo == 2 )
				rankDistance = -2;

			break;

		default:
			if( aryNo >= rankData.Friend.Count-2 )
				rankDistance = -2;

			break;

		}

		int no = aryNo + rankDistance;
		RankingData.Detail WkData = rankData.Friend.Ranks[no];

		if( aryNo == 0 )
			topRankObject.SetRankObject( ref WkData, GameHUDRankObject.MOVE_MODE.DOWN_CENTER, GameHUDRankObject.ARROW_MODE.DOWN );
		else
			topRankObject.SetRankObject( ref WkData, GameHUDRankObject.MOVE_MODE.NONE, GameHUDRankObject.ARROW_MODE.NONE );
	}

	/// <summary>
	/// Shows the entry below the player, or two below when the player is first, and animates it
	/// down. In the last two slots, or slot 2 of three, it shows the entry above without animation.
	/// </summary>
	void SetView_CenterRankObject( int aryNo, ref RankingData rankData )
	{
		GameHUDRankObject.MOVE_MODE moveMode = GameHUDRankObject.MOVE_MODE.NONE;
		GameHUDRankObject.ARROW_MODE arrowMode = GameHUDRankObject.ARROW_MODE.NONE;
		
		int rankDistance = 1;
		
		if( aryNo == 0 )
			rankDistance = 2;
		
		switch( rankData.Friend.Count )
		{
		case 1:
		case 2:
			centerRankObject.SetVisible( false );
			return;
			
		case 3:
			if( aryNo == 2 )
				rankDistance = -1;
			
			break;
			
		default:
			if( aryNo >= rankData.Friend.Count-2 )
				rankDistance = -1;
			
			break;
			
		}

		// 真ん中のランキングの時は、アニメーションさせる
		if( rankDistance >= 1 )
		{
			moveMode = GameHUDRankObject.MOVE_MODE.DOWN_BOTTOM;
			arrowMode = GameHUDRankObject.ARROW_MODE.DOWN;
		}
		
		int no = aryNo + rankDistance;
		RankingData.Detail WkData = rankData.Friend.Ranks[no];
		
		centerRankObject.SetRankObject( ref WkData, moveMode, arrowMode );
	}

	/// <summary>
	/// Shows two below the player, or three below when the player is first, animated out of the
	/// ranking. When the player is second to last it shows one below, and it is hidden when the
	/// player is last.
	/// </summary>
	void SetView_BottomRankObject( int aryNo, ref RankingData rankData )
	{
		int rankDistance = 2;
		
		if( aryNo == 0 )
			rankDistance = 3;

		
		switch( rankData.Friend.Count )
		{
		case 1:
		case 2:
		case 3:
			bottomRankObject.SetVisible( false );
			return;

		default:
			int distance = rankData.Friend.Count-aryNo;
			if( distance == 2 )
			{
				rankDistance = 1;
			}
			else
			if( distance == 1 )
			{
				bottomRankObject.SetVisible( false );
				return;
			}
			break;
		}
		
		int no = aryNo + rankDistance;
		RankingData.Detail WkData = rankData.Friend.Ranks[no];


		bottomRankObject.SetRankObject( ref WkData, GameHUDRankObject.MOVE_MODE.DOWN_RANKOUT, GameHUDRankObject.ARROW_MODE.DOWN );
	}

	/// <summary>
	/// Chooses the player row's entry point to match the neighbours placed above: top when first,
	/// otherwise center or bottom.
	/// </summary>
	void SetView_MyRankObject( int aryNo, ref RankingData rankData )
	{
		GameHUDRankObject.MOVE_MODE moveMode = GameHUDRankObject.MOVE_MODE.NONE;
		
		if( aryNo == 0 )
		{
			moveMode = GameHUDRankObject.MOVE_MODE.LEFT_IN_TOP;
		}
		else
		{
			switch( rankData.Friend.Count )
			{
			case 2:
				moveMode = GameHUDRankObject.MOVE_MODE.LEFT_IN_CENTER;
				
				break;
				
			case 3:
				if( aryNo == 2 )
					moveMode = GameHUDRankObject.MOVE_MODE.LEFT_IN_BOTTOM;
				else
					moveMode = GameHUDRankObject.MOVE_MODE.LEFT_IN_CENTER;
				
				break;
				
			default:
				if( aryNo >= Global.Instance.Ranking.Friend.Count-2 )
					moveMode = GameHUDRankObject.MOVE_MODE.LEFT_IN_BOTTOM;
				else
					moveMode = GameHUDRankObject.MOVE_MODE.LEFT_IN_CENTER;
				
				break;
				
			}
		}
		
		
		RankingData.Detail WkData = rankData.Friend.Ranks[aryNo];

		myRankObject.SetRankObject( ref WkData, moveMode, GameHUDRankObject.ARROW_MODE.UP );
	}
}
