/*
 * Fetches the user's card collection from the game server for the collection screen. OnConnect
 * sends the request with the base class's UserId and ApiKey. OnGetResponse unpacks the reply,
 * stores the card list in ReturnCardList on status 0, and unlocks the card-complete achievement
 * when the server reports every card collected.
 */
using UnityEngine;

// カード図鑑ネットワーク処理.
public class MenuCardCollectionNetworkManager : MenuNetworkBase {

	// カード情報
	public NetworkHelper.GetCardList.CardListList[] ReturnCardList { get; protected set; }

	//---------------------------------------------------------------

	public MenuCardCollectionNetworkManager() { }

	//---------------------------------------------------------------

	/// <summary>
	///  通信予約直前で設定を行います。
	/// </summary>
	protected override void OnInit()
	{

	}

	/// <summary>
	/// 通信要求を行います。
	/// </summary>
	protected override GameServer.Connection OnConnect()
	{
		GameServer.Connection ret = NetworkHelper.GetCardList.Connect( UserId, ApiKey );
		return ret;
	}

	/// <summary>
	/// レスポンスを処理します。
	/// </summary>
	/// <returns></returns>
	protected override bool OnGetResponse( GameServer.Connection con )
	{
		NetworkHelper.GetCardList response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.GetCardList>( con );

		ushort status = response.Status;

		// Connection Error
		if( CheckReturnStatus( status ) == false )
		{
			// Network Error
			if( CheckRetusnStatusSystemError() == true )
			{
				// False is returned only for a failing status that is also a system error; every
				// other status, including other failures, returns true.
				return false;
			}
		}
		else if( status == 0 )
		{
			// 返値をプロパティにセット
			ReturnCardList = response.CardList;

			// The achievement is unlocked on every successful fetch that reports AllComplete as 1.
			if( response.AllComplete == 1 ) {
				AchievementManager.UnlockAchievement( MasterAchievement.CLEAR_CONDITION.CARD_COMPLETE, 1 );
			}
			
		}
		return true;
	}
}
