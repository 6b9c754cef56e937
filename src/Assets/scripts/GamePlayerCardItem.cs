/// <summary>
/// Stores four card slots, each with an item type, name, level and power. SetCardItemId fills a
/// slot from master data, and GetCardItemPower looks a type up across slots, returning 0 when none
/// holds it.
/// </summary>
public class GamePlayerCardItem
{
	public const int CARD_FRAME_NUM = 4;
	public MasterCardItem.TYPE[] UseCardItemId = new MasterCardItem.TYPE[4];
	public string[] UserCardItemName = new string[4];
	public int[] UserCardItemLevel = new int[4];
	public float[] UserCardItemPower = new float[4];
	public GamePlayerCardItem()
	{
	}

	public void SetCardItemId(int no, int id, int Lv)
	{
		if (id >= 5)
		{
			id = 0;
		}
		this.UseCardItemId[no] = (MasterCardItem.TYPE)id;
		if (id == 0)
		{
			this.UserCardItemLevel[no] = 0;
			this.UserCardItemName[no] = "NONE";
		}
		else
		{
			int id2 = id;
			MasterData instance = SingletonMonoBehaviour<MasterData>.Instance;
			MasterCardItem.Detail detail = instance.CardItems.FindID(id2);
			this.UserCardItemLevel[no] = Lv;
			// Lv indexes UpNum directly, so it must lie within that array.
			this.UserCardItemPower[no] = detail.UpNum[Lv];
			this.UserCardItemName[no] = detail.Name;
		}
	}

	public string GetCardItemName(int no)
	{
		return this.UserCardItemName[no];
	}

	public MasterCardItem.TYPE GetCardItemId(int no)
	{
		return this.UseCardItemId[no];
	}

	public float GetCardItemPower(MasterCardItem.TYPE stItem)
	{
		for (int i = 0; i < this.UseCardItemId.Length; i++)
		{
			// Only the first slot holding the type counts; a duplicate in a later slot is ignored.
			if (this.UseCardItemId[i] == stItem)
			{
				return this.UserCardItemPower[i];
			}
		}
		return 0f;
	}
}
