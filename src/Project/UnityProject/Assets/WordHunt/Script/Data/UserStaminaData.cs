/*
 * Tracks stamina up to a cap of 5 and regenerates one point per RecoveryRequireSeconds, counted
 * from RecoveryBaseDateTime. Recalculate turns whole elapsed intervals into stamina, moves the
 * base forward by the intervals used, and sets the seconds left until the next point. The Value
 * setter floors at 0 but does not cap at 5, zeroes the remaining seconds once the value is at or
 * above 5, and fires the change handler.
 */
using System;
using UnityEngine;

/**
 * スタミナ情報の構造体
 */
[Serializable]
public class UserStaminaData
{
	public Action<int> EventChangeValueHandler;

	public DateTime RecoveryBaseDateTime;	//回復時間算出で基準となるDateTime

	public int RecoveryRequireSeconds;		//回復までに必要な秒数

	private int recoveryRemainSeconds;		//回復まで残り秒数

	private int stamina;					//スタミナ


	public int Value
	{
		get { return stamina; }
		set
		{
			stamina = value;
			if (stamina < 0) stamina = 0;
			if (IsMax())
				RecoveryRemainSeconds = 0;

			if (EventChangeValueHandler != null) EventChangeValueHandler(stamina);
		}
	}

	public int RecoveryRemainSeconds
	{
		get { return recoveryRemainSeconds; }
		set { recoveryRemainSeconds = value; }
	}

	public int RecoveryRemainTotalSeconds
	{
		get
		{
			if (IsMax())
				return 0;

			// Value 2, 1200 seconds per point and 300 remaining give (5-3)*1200 + 300 = 2700
			// seconds until full.
			return Mathf.Max(0, (5 - (Value + 1))) * RecoveryRequireSeconds + RecoveryRemainSeconds;
		}
	}

	public bool IsMax()
	{
		return ((Value >= 5) ? true : false);
	}

	/**
	 * 回復残り時間を文字列に変換する
	 */
	public string RecoveryRemainTimeToString()
	{
		// One second is subtracted and the result floored at 0 before formatting as mm:ss;
		// TimeSpan.Minutes excludes hours, so 3661 remaining becomes 3660, which is 1h 1m 0s and
		// shows "01:00".
		int remain = RecoveryRemainSeconds - 1;
		if (remain < 0)
			remain = 0;
		var t = new TimeSpan(0, 0, remain);
		return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
	}

	/**
	 * 自然回復を再計算する
	 */
	public void Recalculate()
	{
		TimeSpan span = DateTime.Now - RecoveryBaseDateTime;

		//回復分のスタミナを加算する
		int recovery_num =  (int)span.TotalSeconds / RecoveryRequireSeconds;
		if (recovery_num > 0)
		{
			Debug.Log("Recover: " + recovery_num + " ElapsedTime: " + span.TotalSeconds);
			int max_stamina = Value + recovery_num;
			if (max_stamina > 5)
				max_stamina = 5;
			// Reaching 5 through the setter also sets RecoveryRemainSeconds to 0, so the base is
			// left unchanged in that case.
			Value = max_stamina;

			if (IsMax() == false)
			{
				RecoveryBaseDateTime = RecoveryBaseDateTime.AddSeconds(recovery_num * RecoveryRequireSeconds); //回復した時間分進める
				// Only the consumed intervals move the base, so the part interval carries over:
				// 2500 seconds elapsed with 1200 per point leaves 100 used, and 1100 remain.
				RecoveryRemainSeconds = RecoveryRequireSeconds - (int)(DateTime.Now - RecoveryBaseDateTime).TotalSeconds;
			}
		}
		else
		{
			//回復途中の場合
			if (IsMax() == false)
			{
				// With no full interval passed, 500 elapsed of 1200 leaves 700 seconds.
				RecoveryRemainSeconds = RecoveryRequireSeconds - (int)span.TotalSeconds;
			}
			else
			{
				RecoveryRemainSeconds = 0;
			}
		}
	}

	public void UpdateSpontaneousRecovery()
	{
		if (IsMax())
			return;//5個のときは演算しない

		Recalculate();
	}
}
