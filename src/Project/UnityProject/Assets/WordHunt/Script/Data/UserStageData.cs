/*
 * Stores stage progress grouped by difficulty level, with one Detail per level holding its
 * StageInfo records. Import rebuilds everything from a server stage list and creates a level group
 * the first time that level appears. The tutorial helpers treat an unlocked stage 1 on level 2 as
 * the end of the tutorial phase; otherwise they return the first unlocked, uncleared stage among
 * level 1 stages 1 to 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserStageData
{
	[SerializeField]
	private List<Detail> details;

	public UserStageData()
	{
		details = new List<Detail>();
	}

	/**
	 * 　指定テーブルを検索する
	 * @param	level	難易度(1:Normal 2:Hard 3:...)
	 * @return	条件に当てはまるステージテーブル 見つからなかった場合はnull
	 */
	public Detail FindByLevel(int level)
	{
		// List.Find returns the first match, or null when no level matches.
		return details.Find(item => item.Level == level);
	}

	/**
	 * ステージの進捗状況を更新する
	 */
	public void Import(NetworkHelper.GetStageList stage_data)
	{
		// Earlier progress is discarded; stages keep the server's order within each level, and new
		// Details start with SelectStageId 1.
		details = new List<Detail>();

		foreach (var city in stage_data.StageList)
		{
			var d = FindByLevel(city.Level);
			if (d == null)
			{
				d = new Detail();
				d.Level = city.Level;
				details.Add(d);
			}

			var s = new StageInfo();
			s.Id = city.StageId;
			// Any nonzero flag from the server counts as true, for both Unlock and Clear.
			s.Unlock = (city.Unlock == 0) ? false : true;
			s.Clear = (city.Clear == 0) ? false : true;
			s.Score = (int)city.Score;
			d.Stages.Add(s);
		}
	}

	public bool IsLevel2Opened()
	{
		// True only when level 2 is present and its stage 1 is unlocked.
		var d = FindByLevel(2);
		if (d != null)
		{
			var s = d.FindStageById(1);
			if (s.Unlock)
				return true;
		}
		return false;
	}

	
	public int GetAvailableTutorialNum()
	{
		var d = FindByLevel(2);
		if (d != null)
		{
			var s = d.FindStageById(1);
			if (s.Unlock)
				return 0; // Lev2を解放済みのためTutorialがなし
		}

		// Lv1のチュートリアルから最初にクリアしていないところを照会する
		d = FindByLevel(1);
		if (d == null)
			return 0;

		// With stages 1 and 2 cleared and stage 3 unlocked but not cleared, this returns 3; 0
		// means no tutorial stage, since stage ids start at 1.
		for (int i = 1; i <= 5; i++)
		{
			var s = d.FindStageById(i);
			if (s != null && s.Unlock == true && s.Clear == false)
				return i;
		}
		return 0;
	}
	
	/// <summary>
	/// Applies the same checks as GetAvailableTutorialNum, so it returns the same value for the
	/// same data.
	/// </summary>
	public int GetAvailableHowToPlay()
	{
		var d = FindByLevel(2);
		if (d != null)
		{
			var s = d.FindStageById(1);
			if (s.Unlock)
				return 0; // Lev2を解放済みのためHow To Playがなし
		}
		
		// Lv1のチュートリアルから最初にクリアしていないところを照会する
		d = FindByLevel(1);
		if (d == null)
			return 0;
		
		for (int i = 1; i <= 5; i++)
		{
			var s = d.FindStageById(i);
			if (s != null && s.Unlock == true && s.Clear == false)
				return i;
		}
		return 0;
	}

	[Serializable]
	public class StageInfo
	{
		public int Id;						//ステージID
		public bool Unlock;					//解放フラグ
		public bool Clear;					//クリアフラグ
		public int Score;					//ハイスコア
	}

	/**
	 * この構造体は実体が存在する。フィールドはセーブ可能な要素のみに限定すること。
	 */
	[Serializable]
	public class Detail
	{
		public int Level;					//難易度

		public int SelectStageId;		//選択中のステージID

		public List<StageInfo> Stages;	//ステージ進捗情報

		public Detail()
		{
			SelectStageId = 1;
			Stages = new List<StageInfo>();
		}

		/**
		 * 指定テーブルを検索する
		 * @param	id			ステージID
		 * @return	条件に当てはまる要素　見つからなければnull
		 */
		public StageInfo FindStageById(int id)
		{
			return Stages.Find(item => item.Id == id);
		}

		/**
		 * 次の難易度(Hard/Expert)が選択可能かどうかを判定する
		 */
		public bool AvailableNextLevel
		{
			get
			{
				// True when this level's stage 6 is cleared; stage 6 must exist in Stages.
				var s = FindStageById(6); //6番ステージをクリアしているかを確認
				return s.Clear;
			}
		}
	}
}
