using System;
using UnityEngine;

public class MasterAchievement : ScriptableObject
{
	public enum CLEAR_CONDITION
	{
		DIFFICULTY = 0,			//ゲーム難易度指定
		STAGE,					//ステージ指定
		CHARACTER_UNLOCK,		//キャラ種類数
		CARD_COMPLETE,			//カード完成数
		ENEMY_DESTROYED,		//敵の破壊数
		SUBBOSS_DESTROYED,		//サブボスの破壊数
		BOSS_DESTROYED,			//ボスの破壊数
		SCORE,					//スコア
		COIN_NUM,				//所持総コイン数
		SET_LEADER,				//リーダー指定
		TREASURE_GET,			//お宝設置数
		PLAYTIME,				//累計プレイ時間
		NUM_MAX,
	}


	[Serializable]
	public class Detail
	{
		public string id;		//実績の番号
		public string id_apppass;
		public CLEAR_CONDITION condition;
		public int value;

	}
	public Detail[] details;

}
