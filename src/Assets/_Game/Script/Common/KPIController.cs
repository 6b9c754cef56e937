using UnityEngine;
using Mitchiri;

/// <summary>
/// KPI計測のイベント登録
/// 解析サービスへ送るイベントを記録する (送信するSDKはこの版には入っていないため、ログに残す)
/// </summary>
public static class KPIController
{
	public static void SetEvent(KPIEvent kpiEvent, int value)
	{
		Record(kpiEvent.ToString(), "value=" + value);
	}

	public static void SetEventItem(KPIEvent kpiEvent, int itemId, int level)
	{
		Record(kpiEvent.ToString(), "item=" + itemId + " level=" + level);
	}

	public static void SetEventStageEnd(bool clear, int level, int stage, int score, int leaderId)
	{
		Record("StageEnd", "clear=" + clear + " level=" + level + " stage=" + stage + " score=" + score + " leader=" + leaderId);
	}

	public static void SetPurchaseEvent(string productId)
	{
		Record("Purchase", "product=" + productId);
	}

	static void Record(string name, string param)
	{
		Debug.Log("KPI " + name + " " + param);
	}
}
