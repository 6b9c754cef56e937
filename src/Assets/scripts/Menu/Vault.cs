using UnityEngine;
using System;
using System.Collections.Generic;
using OnePF;

//=====================================================================================
// レシート保管庫
// ストアで購入・消費されたがサーバーへ反映されていないレシートを保持し、リカバリに使う
//=====================================================================================
public static class Vault {

	//=====[public]=============================================

	public class RecoveryQueue : Queue<RecoveryQueue.Detail> {
		public class Detail {
			public bool consumed;		// ストアで消費済み(サーバーへの反映待ち)
			public Purchase purchase;
		};
	};

	// OpenIABEventManagerのイベントを、レシートを保管してから通知する
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;

	//--------------------------------------
	// 保管しているレシート
	//--------------------------------------
	public static RecoveryQueue GetRecoveryQueue() {
		RecoveryQueue queue = new RecoveryQueue();
		foreach (RecoveryQueue.Detail d in Load()) {
			queue.Enqueue(d);
		}
		return queue;
	}

	//--------------------------------------
	// レシート削除(反映済み・無効)
	//--------------------------------------
	public static void DeleteReceipt(Purchase purchase) {
		List<RecoveryQueue.Detail> list = Load();
		list.RemoveAll(d => d.purchase.OriginalJson == purchase.OriginalJson);
		Save(list);
	}

	//=====[private]============================================

	static Vault() {
		OpenIABEventManager.queryInventorySucceededEvent	+= OnQueryInventorySucceeded;
		OpenIABEventManager.purchaseSucceededEvent			+= OnPurchaseSucceeded;
		OpenIABEventManager.consumePurchaseSucceededEvent	+= OnConsumePurchaseSucceeded;
	}

	private static void OnQueryInventorySucceeded(Inventory inventory) {
		if (queryInventorySucceededEvent != null) {
			queryInventorySucceededEvent(inventory);
		}
	}

	private static void OnPurchaseSucceeded(Purchase purchase) {
		Store(purchase, false);
		if (purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	private static void OnConsumePurchaseSucceeded(Purchase purchase) {
		Store(purchase, true);
		if (consumePurchaseSucceededEvent != null) {
			consumePurchaseSucceededEvent(purchase);
		}
	}

	private static void Store(Purchase purchase, bool consumed) {
		List<RecoveryQueue.Detail> list = Load();
		list.RemoveAll(d => d.purchase.OriginalJson == purchase.OriginalJson);
		RecoveryQueue.Detail detail = new RecoveryQueue.Detail();
		detail.consumed = consumed;
		detail.purchase = purchase;
		list.Add(detail);
		Save(list);
	}

	// 1行に1レシート: "消費済み(0/1):購入データ"
	private static List<RecoveryQueue.Detail> Load() {
		List<RecoveryQueue.Detail> list = new List<RecoveryQueue.Detail>();
		foreach (string line in PlayerPrefs.GetString(key).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
			RecoveryQueue.Detail detail = new RecoveryQueue.Detail();
			detail.consumed = line[0] == '1';
			detail.purchase = new Purchase(line.Substring(2));
			list.Add(detail);
		}
		return list;
	}

	private static void Save(List<RecoveryQueue.Detail> list) {
		List<string> lines = new List<string>();
		foreach (RecoveryQueue.Detail d in list) {
			lines.Add((d.consumed ? "1" : "0") + ":" + d.purchase.Serialize());
		}
		PlayerPrefs.SetString(key, string.Join("\n", lines.ToArray()));
		PlayerPrefs.Save();
	}

	//=====[member]=============================================

	private const string key = "VaultReceipts";
}
