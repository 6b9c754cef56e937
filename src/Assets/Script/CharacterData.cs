/*
 * Keeps the player's per-character records (id, level, unlock flag) in a serializable list and
 * offers lookups and updates by id. Names come from master data at read time rather than being
 * stored. Import rebuilds the whole list from a network cat-list response and reports each
 * unlocked entry to AchievementManager. LevelUp caps levels at the PLAYER_LEVEL_MAX constant from
 * ConstData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class CharacterData
{
	[System.Serializable]
	public class Detail
	{
		public int Id;
        public int Level;
		public bool Unlock;

		/// <summary>
		/// Parameterless constructor gives id 0, level 1 and a locked character.
		/// </summary>
		public Detail()
		{
			Id = 0;
			Level = 1;
			Unlock = false;
		}

        public Detail(int id, int level, bool is_unlock)
        {
            Id = id;
            Level = level;
            Unlock = is_unlock;
        }

		public string Name
		{
			get
			{
                return (SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(Id)).name;
			}
		}
	}
	public List<Detail> details;

	public CharacterData()
	{
		details = new List<Detail>();
	}

	public Detail[] Details
	{
        // ToArray copies the list, so resizing the returned array leaves details alone, but its
        // elements are the same Detail objects.
        get { return details.ToArray(); }
	}
    

    public void Add(Detail new_detail)
    {
        details.Add(new_detail);
    }

    public Detail FindID(int id)
    {
        // Returns the first entry with the id, or null; Unlock and LevelUp silently ignore unknown
        // ids.
        return details.Find(obj => obj.Id == id);
    }

    public void Unlock(int id)
    {
        Detail data = FindID(id);
        if (data != null)
        {
            data.Unlock = true;
        }
    }

    // そのIDのキャラを強化する
    public void LevelUp(int id)
    {
        Detail detail = FindID(id);
        // Example with a cap of 5: level 4 becomes 5, and a later call at 5 leaves it at 5.
        if (detail != null && detail.Level < ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_LEVEL_MAX))
        {
            detail.Level++;
        }
    }

    // 始めから楽しめる、最もLvが高いキャラクターを取得
    public Detail[] GetHighestLevelCharacters()
    {
        // Example: levels 3, 5, 5 give max 5 and two entries returned; an empty list gives an
        // empty array, since max stays 0.
        int max = 0;
        foreach (var c in details)
        {
            if (c.Level > max)
            {
                max = c.Level;
            }
        }

        List<Detail> list = new List<Detail>();
        foreach (var c in details)
        {
            if (c.Level == max)
            {
                list.Add(c);
            }
        }

        string s = "level : ";
        foreach (var c in list)
        {
            s += c.Level + " : ";
        }
        Debug.Log(s);

        return list.ToArray();
    }

    // ネットワークから得たデータを取り込む
    public void Import(NetworkHelper.GetCatList cat_list)
    {
        // リストを生成し直す
        details = new List<Detail>();
        // Entries held locally but missing from the response are dropped, because the list was
        // replaced above.
        foreach (var p in cat_list.CatList)
        {
            var detail = new Detail();
            detail.Id = (int)p.CatId;
            // Any nonzero flag counts as unlocked in the record.
            detail.Unlock = p.Unlock == 0 ? false : true;
            detail.Level = p.Level;

            details.Add(detail);

            // アンロックされているキャラアンロック状況に反映させる
            if (p.Unlock == 1)
            {
                // Fires only for entries whose flag is exactly 1.
                AchievementManager.UnlockAchievement(
                    MasterAchievement.CLEAR_CONDITION.CHARACTER_UNLOCK, (int)p.CatId
                    );
            }
        }
    }
}
