/*
 * Keeps one flag per master trick entry and tracks whether any flag has changed. Initialize sizes
 * the array from master data and fills it randomly, and Import overwrites it from index 0.
 */
using UnityEngine;

[System.Serializable]
public class TrickFlagData {

	#region member
	private bool[] flags;
	private bool isDirty;
	#endregion

	#region properties
	public bool this[int index]
	{
		get
		{
			return flags[index];
		}
		set
		{
			// Only an actual change marks the data dirty, and the mark stays until a caller clears
			// IsDirty.
			if (flags[index] != value)
			{
				flags[index] = value;
				isDirty = true;
			}
		}
	}

	public bool IsDirty
	{
		get
		{
			return isDirty;
		}
		set
		{
			isDirty = value;
		}
	}
	#endregion

	#region methods
	public TrickFlagData()
	{

	}

	/// <summary>
	/// フラグ情報を初期化する
	/// </summary>
	public void Initialize()
	{
		flags = new bool[SingletonMonoBehaviour<MasterData>.Instance.Trick.Details.Length];
		for (int i = 0; i < SingletonMonoBehaviour<MasterData>.Instance.Trick.Details.Length; i++)
		{
			flags[i] = Random.Range(0, 2) == 0 ? false : true;
		}
	}

	/// <summary>
	/// フラグ情報をインポートする
	/// </summary>
	/// <param name="import_flags">インポートフラグ</param>
	public void Import(bool[] import_flags)
	{
		// Initialize must run first. A shorter input leaves the later flags at their random
		// values, and this import does not mark the data dirty.
		for (int i = 0; i < import_flags.Length; i++)
		{
			flags[i] = import_flags[i];
		}
	}

	#endregion
}
