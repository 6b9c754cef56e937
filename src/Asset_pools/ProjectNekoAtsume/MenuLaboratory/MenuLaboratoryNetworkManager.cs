/*
 * Sends the item level-up request for ParamItemId and unpacks the server's reply into the Return
 * fields. OnConnect builds the request from the user ID, the API key and the item's numeric type.
 * OnGetResponse returns false only when the status fails its check and counts as a system error.
 * It copies the coin, tuna and item values only when the status is 0.
 */
using UnityEngine;
using static GameServer;

public class MenuLaboratoryNetworkManager : MenuNetworkBase
{
	// レスポンスパラメータ
	public int ReturnCatCoin;		// 猫コイン
	public int ReturnGoldTuna;		// ゴールドツナ缶
	public int ReturnItemID;
	public int ReturnItemLevel;
	public int ReturnItemCount;

	// リクエストパラメータ
	public MasterCardItem.TYPE ParamItemId;

	// 関数
	// 初期化
	override protected void OnInit()
	{
		// なし
	}

	// 通信の接続
	override protected Connection OnConnect()
	{
		// The item type is sent as its numeric enum value.
		Connection con = NetworkHelper.PutItemLevelup.Connect( UserId, ApiKey, (uint)(int)ParamItemId );
		return con;
	}

	// レスポンスの取得、開封
	override protected bool OnGetResponse( Connection con )
	{
		NetworkHelper.PutItemLevelup response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutItemLevelup>( con );

		// レスポンスステータスの確認
		if( CheckReturnStatus( response.Status ) == false ){
			// システムエラーか確認
			if( CheckRetusnStatusSystemError() ){
				return false;
			}
		}
		// 各値の解析
		else if( response.Status == 0 ){
			ReturnCatCoin = (int)response.CatCoin;
			ReturnGoldTuna = (int)response.GoldTuna;
			ReturnItemID = (int)response.ItemId;
			ReturnItemLevel = response.ItemLevel;
			ReturnItemCount = (int)response.ItemCount;
		}

		// Non-system error statuses also return true, leaving the Return fields at their earlier
		// values.
		return true;
	}
}
