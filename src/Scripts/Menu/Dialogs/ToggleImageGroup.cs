using UnityEngine;

/// <summary>
/// 画像でオン/オフなどを切りかえるトグル: 選ばれている番号の画像だけを表示する
/// タップで次の番号へ切りかわり、番号が変わると EventOnChangeValue を呼ぶ
/// </summary>
public class ToggleImageGroup : MonoBehaviour
{
	public delegate void ChangeValueHandler(int value);
	public event ChangeValueHandler EventOnChangeValue;

	[SerializeField]
	private GameObject[] Images;	// 番号ごとの画像 (0:オフ 1:オン)

	private int selectIndex;

	public int SelectIndex
	{
		get { return selectIndex; }
		set
		{
			bool changed = (selectIndex != value);
			SetlectIndexNoEvent(value);
			if (changed && EventOnChangeValue != null)
			{
				EventOnChangeValue(value);
			}
		}
	}

	/// <summary>
	/// イベントを呼ばずに番号を変える
	/// </summary>
	public void SetlectIndexNoEvent(int index)
	{
		selectIndex = index;
		for (int i = 0; i < Images.Length; i++)
		{
			Images[i].SetActive(i == index);
		}
	}

	void OnClick()
	{
		SelectIndex = (selectIndex + 1) % Images.Length;
	}
}
