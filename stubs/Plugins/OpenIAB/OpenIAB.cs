// Stands in for OpenIAB (OnePF), the in-app billing library over the device's store. No store is reached here:
// billing starts as supported, the store lists the products the game maps to it (under their store ids, with
// no price, the store's catalogue not being here), every purchase fails as not paid, and
// nothing is owned, so nothing can be consumed. Answers come through OpenIABEventManager's events, as the
// library gives them.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }
	public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public int checkInventoryTimeoutMs;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public string[] prefferedStoreNames = new string[0];
		public string[] availableStoreNames = new string[0];
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	/// <summary>A store's purchase record: the store's receipt (OriginalJson) and its signature.</summary>
	public class Purchase
	{
		public string Sku { get; private set; }
		public string OriginalJson { get; private set; }
		public string Signature { get; private set; }

		public Purchase(string jsonString)
		{
			using JsonDocument json = JsonDocument.Parse(jsonString);
			JsonElement root = json.RootElement;
			Sku = root.GetProperty("sku").GetString();
			OriginalJson = root.GetProperty("originalJson").GetString();
			Signature = root.GetProperty("signature").GetString();
		}

		public string Serialize() => JsonSerializer.Serialize(new Dictionary<string, string>
		{
			["sku"] = Sku, ["originalJson"] = OriginalJson, ["signature"] = Signature,
		});

		public override string ToString() => "SKU:" + Sku + ";" + OriginalJson;
	}

	public class SkuDetails
	{
		internal SkuDetails(string sku, string title) { Sku = sku; Title = title; Price = ""; }
		public string Sku { get; private set; }
		public string Title { get; private set; }
		public string Price { get; private set; }
	}

	public class Inventory
	{
		internal readonly Dictionary<string, SkuDetails> skuMap = new Dictionary<string, SkuDetails>();
		public SkuDetails GetSkuDetails(string sku) => skuMap.TryGetValue(sku, out SkuDetails details) ? details : null;
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() => billingSupportedEvent?.Invoke();
		internal static void QueryInventorySucceeded(Inventory inventory) => queryInventorySucceededEvent?.Invoke(inventory);
		internal static void PurchaseFailed(int errorCode, string message) => purchaseFailedEvent?.Invoke(errorCode, message);
		internal static void ConsumePurchaseFailed(string message) => consumePurchaseFailedEvent?.Invoke(message);
	}

	public static class OpenIAB
	{
		/// <summary>The store's answer code for a purchase that was not paid (billing response ERROR).</summary>
		public const int NotPaid = 6;
		static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
		public static void mapSku(string sku, string storeName, string storeSku) { if (storeName == OpenIAB_Android.STORE_GOOGLE) storeSkus[sku] = storeSku; }

		public static void init(Options options) => OpenIABEventManager.BillingSupported();

		public static void queryInventory(string[] skus)
		{
			var inventory = new Inventory();
			foreach (string sku in skus) if (storeSkus.TryGetValue(sku, out string storeSku)) inventory.skuMap[sku] = new SkuDetails(sku, storeSku);
			OpenIABEventManager.QueryInventorySucceeded(inventory);
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
			=> OpenIABEventManager.PurchaseFailed(NotPaid, "Purchase of " + sku + " was not paid");

		public static void consumeProduct(Purchase purchase)
			=> OpenIABEventManager.ConsumePurchaseFailed("Item " + purchase.Sku + " is not owned");
	}
}
