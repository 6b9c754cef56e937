namespace Mitchiri
{
	/// <summary>
	/// KPI計測するイベント
	/// </summary>
	public enum KPIEvent
	{
		Prologue,			// プロローグ閲覧
		UnlockCharacter,	// キャラ解放 (キャラID)
		ItemUse,			// アイテム使用 (アイテム種類)
		ItemLevelUp,		// アイテムレベルアップ (アイテム種類, レベル)
		Difficulty,			// プレイした難易度
		Score,				// スコア
	}
}
