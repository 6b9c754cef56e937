/**
 * ログインボーナスの種類 (サーバのBonusTypeの値: メールのアイテム種類と同じく 1 コイン, 2 スタミナ)
 */
public enum TypeLoginBonus
{
	Coin = 1,		//コイン
	Stamina = 2,	//スタミナ
	Neko = 5,		//ネコ
}
