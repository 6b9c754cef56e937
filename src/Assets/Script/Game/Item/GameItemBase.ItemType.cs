public partial class GameItemBase {

	/// <summary>
	/// ドロップするアイテム番号(GameItemEntryControllerのアイテム番号)
	/// </summary>
	public static class ITEM_TYPE {
		public const int nomalItem = (int)MasterItem.ITEM_TYPE.COIN_1;	// 通常(コイン)
	}
}
