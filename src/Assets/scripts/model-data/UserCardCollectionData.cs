/*
 * Serializable card collection state: each entry pairs a master card id with NEW-mark and open
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class UserCardCollectionData {

	#region static
	[System.Serializable]
	public class Detail
	{
		public int MasterCardId;
		public bool IsNew;	//NEWマーク表示用のフラグです。下地作り方が悪かったためこのままの状態で保存しています。
	    public bool IsOpen;
    }
	#endregion

	#region member
	public Detail[] Details;
	#endregion
}
