using System;

/**
 * ログインボーナス情報の構造体
 */
[Serializable]
public class UserLoginData
{
	public int DaysCount;				//ログイン日数

	public int LoginRap;				//ログイン周回数

	public bool IsBonusAvailable;		//ボーナス受け取り可能フラグ

	public TypeLoginBonus BonusType;	//ボーナスの種類

	public int BonusId;					//ボーナスのID (ネコのときはキャラID)

	public int BonusCount;				//ボーナスの個数
}
