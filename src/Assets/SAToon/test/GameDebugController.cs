/*
 * Debug start screen drawn with IMGUI. It lets a tester choose stage level, starting stage, four
 * item levels and the leader character, starting from the values already in Global. One button
 * loads Stage01 unchanged. The other writes the choices into Global.GameArgument and the user's
 * card items before loading a scene.
 */
using UnityEngine;



public class GameDebugController : MonoBehaviour
{
	private MasterData master;

	private int		mStageLv = 1;
	private int		mStageNo = 1;
	private string	mStageName;
	
	private int[]	mItemLv = new int[4];
	
	private int		mLeaderCatId = 1;
	private string	mLeaderCatName;

	
	private bool	mPlayBonusGame = false;
	


	// Use this for initialization
	void Start ()
	{
		master = SingletonMonoBehaviour<MasterData>.Instance;

		// Each value is seeded from the current global game arguments, and a 0 is treated as 1.
		mLeaderCatId = SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId;
		mStageLv = SingletonMonoBehaviour<Global>.Instance.GameArgument.Level;
		if( mStageLv == 0 )
		{
			mStageLv = 1;
		}
		mStageNo = SingletonMonoBehaviour<Global>.Instance.GameArgument.Stage;
		if( mStageNo == 0 )
		{
			mStageNo = 1;
		}
		SetStageName();

		DebugMethod_AllItemOpen();
		
		

		mLeaderCatName	= master.Characters.FindID( mLeaderCatId ).name;

		return;
	}


	/// <summary>
	/// Only stage numbers 1 to 6 have names; any other number leaves the previous name, which
	/// starts out null.
	/// </summary>
	void SetStageName()
	{
		switch( mStageNo )
		{
			case 1:
				mStageName = "宇宙";
				break;
			case 2:
				mStageName = "遺跡";
				break;
			case 3:
				mStageName = "月面";
				break;
			case 4:
				mStageName = "アステロイドベルト";
				break;
			case 5:
				mStageName = "プロミネンス";
				break;
			case 6:
				mStageName = "UFO内部";
				break;
		}
		return;
	}


	void SetLeaderCatName()
	{
		mLeaderCatName = master.Characters.FindID( mLeaderCatId ).name;
		return;
	}
	
	
	/// <summary>
	/// GUI.Button returns true on the frame it is clicked, so each press moves a value by one step.
	/// </summary>
	void OnGUI()
	{
		
		GUI.Label( new Rect( 180, 70, 640, 60 ), "ステージＬＶ : " + mStageLv );
		if( GUI.Button( new Rect( 100, 70, 60, 60 ), "+" ) )
		{
			mStageLv++;
			// Stage level wraps within 1 to 10 in both directions.
			if( 10 < mStageLv )
			{
				mStageLv = 1;
			}
		}
		if( GUI.Button( new Rect( 20, 70, 60, 60 ), "-" ) )
		{
			mStageLv--;
			if( mStageLv < 1 )
			{
				mStageLv = 10;
			}
		}
		
		GUI.Label( new Rect( 180, 140, 640, 60 ), "開始ステージ : " + mStageName );
		if( GUI.Button( new Rect( 100, 140, 60, 60 ), "+" ) )
		{
			mStageNo++;
			// Stage number wraps within 1 to 6, and the label is refreshed after each change.
			if( 6 < mStageNo )
			{
				mStageNo = 1;
			}
			SetStageName();
		}
		if( GUI.Button( new Rect( 20, 140, 60, 60 ), "-" ) )
		{
			mStageNo--;
			if( mStageNo < 1 )
			{
				mStageNo = 6;
			}
			SetStageName();
		}
		
		GUI.Label( new Rect( 180, 210, 320, 60 ), "アイテム１ : みっちりスタート" );
		GUI.Label( new Rect( 400, 210, 320, 60 ), "LV : " + mItemLv[ 0 ] );
		if( GUI.Button( new Rect( 100, 210, 60, 60 ), "+" ) )
		{
			mItemLv[ 0 ]++;
			// The first item wraps within 0 to 5; the other three items wrap within 0 to 50.
			if( 5 < mItemLv[ 0 ] )
			{
				mItemLv[ 0 ] = 0;
			}
		}
		if( GUI.Button( new Rect( 20, 210, 60, 60 ), "-" ) )
		{
			mItemLv[ 0 ]--;
			if( mItemLv[ 0 ] < 0 )
			{
				mItemLv[ 0 ] = 5;
			}
		}
		
		GUI.Label( new Rect( 180, 280, 640, 60 ), "アイテム２ : スコア大盛り" );
		GUI.Label( new Rect( 400, 280, 320, 60 ), "LV : " + mItemLv[ 1 ] );
		if( GUI.Button( new Rect( 100, 280, 60, 60 ), "+" ) )
		{
			mItemLv[ 1 ]++;
			if( 50 < mItemLv[ 1 ] )
			{
				mItemLv[ 1 ] = 0;
			}
		}
		if( GUI.Button( new Rect( 20, 280, 60, 60 ), "-" ) )
		{
			mItemLv[ 1 ]--;
			if( mItemLv[ 1 ] < 0 )
			{
				mItemLv[ 1 ] = 50;
			}
		}
		
		GUI.Label( new Rect( 180, 350, 640, 60 ), "アイテム３ : ガンガンいくにゃ" );
		GUI.Label( new Rect( 400, 350, 320, 60 ), "LV : " + mItemLv[ 2 ] );
		if( GUI.Button( new Rect( 100, 350, 60, 60 ), "+" ) )
		{
			mItemLv[ 2 ]++;
			if( 50 < mItemLv[ 2 ] )
			{
				mItemLv[ 2 ] = 0;
			}
		}
		if( GUI.Button( new Rect( 20, 350, 60, 60 ), "-" ) )
		{
			mItemLv[ 2 ]--;
			if( mItemLv[ 2 ] < 0 )
			{
				mItemLv[ 2 ] = 50;
			}
		}
		
		GUI.Label( new Rect( 180, 420, 640, 60 ), "アイテム４ : ねこにコイン" );
		GUI.Label( new Rect( 400, 420, 320, 60 ), "LV : " + mItemLv[ 3 ] );
		if( GUI.Button( new Rect( 100, 420, 60, 60 ), "+" ) )
		{
			mItemLv[ 3 ]++;
			if( 50 < mItemLv[ 3 ] )
			{
				mItemLv[ 3 ] = 0;
			}
		}
		if( GUI.Button( new Rect( 20, 420, 60, 60 ), "-" ) )
		{
			mItemLv[ 3 ]--;
			if( mItemLv[ 3 ] < 0 )
			{
				mItemLv[ 3 ] = 50;
			}
		}
		
		GUI.Label( new Rect( 180, 490, 640, 60 ), "リーダーねこ : " + mLeaderCatName );
		if( GUI.Button( new Rect( 100, 490, 60, 60 ), "+" ) )
		{
			mLeaderCatId++;
			// The leader ID runs from 1 to details.Length - 1; with 8 details, that is IDs 1 to 7.
			if( master.Characters.details.Length - 1 < mLeaderCatId )
			{
				mLeaderCatId = 1;
			}
			SetLeaderCatName();
		}
		if( GUI.Button( new Rect( 20, 490, 60, 60 ), "-" ) )
		{
			mLeaderCatId--;
			if( mLeaderCatId < 1 )
			{
				mLeaderCatId = master.Characters.details.Length - 1;
			}
			SetLeaderCatName();
		}
		
		
		

		
		
		if( GUI.Button( new Rect( 100, 700, 160, 60 ), "反映させずに開始" ) )
		{
			PlayGameNonDebugSetting();
		}
		if( GUI.Button( new Rect( 320, 700, 160, 60 ), "反映させて開始" ) )
		{
			PlayGameDebugSetting();
		}
		
		return;
	}
	
	
	/// <summary>
	/// Starts the stage without writing any of the chosen values.
	/// </summary>
	void PlayGameNonDebugSetting()
	{
		Application.LoadLevel( "Stage01" );
		return;
	}


	/// <summary>
	/// The chosen character is applied first, then the item list, and last the level and stage
	/// before the scene load.
	/// </summary>
	void PlayGameDebugSetting()
	{
		SingletonMonoBehaviour<Global>.Instance.GameArgument.CharacterId = mLeaderCatId;

		{
			NetworkHelper.GetItemList getItemList = new NetworkHelper.GetItemList();
			// All four entries are created, even for items left at level 0.
			getItemList.ItemList = new NetworkHelper.GetItemList.ItemListList[ 4 ];
			
			for( int i = 0; i < 4; ++i )
			{
				getItemList.ItemList[ i ] = new NetworkHelper.GetItemList.ItemListList();
				
				// An item at level 0 keeps a default-built entry and adds no use item.
				if( mItemLv[ i ] <= 0 )
				{
					continue;
				}
				
				// Levels are at most 50 here, so the ushort cast keeps them exactly.
				getItemList.ItemList[ i ].ItemLevel = (ushort)mItemLv[ i ];
				getItemList.ItemList[ i ].ItemCount = 1;
				
				// The item slot maps to item ID i + 1 and to the matching card item type added to
				// UseItem.
				switch( i )
				{
					case 0:
						SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem.Add( MasterCardItem.TYPE.NEKO_PLUS );
						getItemList.ItemList[ i ].ItemId = 1;
						break;
					case 1:
						SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem.Add( MasterCardItem.TYPE.SCORE_UP );
						getItemList.ItemList[ i ].ItemId = 2;
						break;
					case 2:
						SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem.Add( MasterCardItem.TYPE.ATK_UP );
						getItemList.ItemList[ i ].ItemId = 3;
						break;
					case 3:
						SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem.Add( MasterCardItem.TYPE.COIN_UP );
						getItemList.ItemList[ i ].ItemId = 4;
						break;
				}
			}
			
			SingletonMonoBehaviour<Global>.Instance.User.CardItems.Import( getItemList );

		}

		SingletonMonoBehaviour<Global>.Instance.GameArgument.Level = mStageLv;
		SingletonMonoBehaviour<Global>.Instance.GameArgument.Stage = mStageNo;
		
		// The bonus flag selects BonusStage instead of Stage01.
		if( mPlayBonusGame )
		{
			Application.LoadLevel( "BonusStage" );
		}
		else
		{
			Application.LoadLevel( "Stage01" );
		}

		return;
		

	}



	void DebugMethod_AllItemOpen()
	{
		return;
	}
}
