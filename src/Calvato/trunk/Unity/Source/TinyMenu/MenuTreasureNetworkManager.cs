/*
 * Sends the put-treasure request and holds the server's reply for MenuTreasureManager's handlers.
 * OnConnect builds the request from UserId, ApiKey and FB.UserId. OnGetResponse unpacks the reply
 * and copies its fields into the public Return values, which the handlers then apply to user data.
 */
using UnityEngine;

public class MenuTreasureNetworkManager : MenuNetworkBase
{
	public int ReturnCatCoin;
	public int ReturnEmissionType;	// 1:カード, 2:ネコ玉
	public int ReturnEmissionCardId;	// カードID
	public int ReturnEmissionCatCoin;
	public int ReturnComplete;	// コンプリートしたか？
	public int ReturnCompletePage; //コンプリートしたあつめにゃんこのページ
	public int ReturnAllComplete;		//全コンプリート
	
	public int ReturnPostCount; // お知らせ件数
	public int ReturnNewPostCount; // 新規お知らせ件数
	public int ReturnCatRescued;
	
	protected override void OnInit()
	{
	}
	
	protected override GameServer.Connection OnConnect()
	{
		GameServer.Connection con = NetworkHelper.PutTreasure2.Connect(
			UserId,
			ApiKey,
			FB.UserId
			);
		
		return con;
	}
        	
	protected override bool OnGetResponse(GameServer.Connection con)
	{		
		NetworkHelper.PutTreasure2 GameServerReturn = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutTreasure2>(con);
		
		// A status that fails the check returns false only for a system error. Otherwise the
		// method returns true with every Return field left from the previous request.
		if (CheckReturnStatus(GameServerReturn.Status) == false)
		{
			if (CheckRetusnStatusSystemError() == true)
			{
				return false;
			}
		}
		else if(GameServerReturn.Status == 0)
		{
			//製品　データ更新はハンドラ側にやらせる
			ReturnCatCoin				= (int)GameServerReturn.CatCoin;
			ReturnEmissionType			= GameServerReturn.EmissionType;
			ReturnEmissionCardId		= (int)GameServerReturn.EmissionCardId;
			ReturnEmissionCatCoin		= (int)GameServerReturn.EmissionCatCoin;
			ReturnComplete				= GameServerReturn.Complete;
			ReturnAllComplete			= GameServerReturn.AllComplete;
			ReturnCompletePage			= GameServerReturn.CompletePage;
			ReturnPostCount				= (int)GameServerReturn.PostCount;
			ReturnNewPostCount			= (int)GameServerReturn.NewPostCount;
			ReturnCatRescued			= (int)GameServerReturn.CatRescued;
			
		}
		
		return true;
		
	}
}
