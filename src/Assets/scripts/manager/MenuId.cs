/// <summary>
/// メニューシーンの画面
/// </summary>
public enum MenuId
{
	None,
	Home,
	MarshalingStageSelect,
	MarshalingItemSelect,
	CharacterSelect,
	CardItemList,
	CardLibrary,
	Laboratory,
	Treasure,
}
