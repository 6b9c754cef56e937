// Stands in for OpenIAB (OnePF), the in-app billing library over the device's store. No store is reached here:
// billing starts as supported, the store lists the products the game maps to it (under their store ids, with
// no price, the store's catalogue not being here). By default every purchase fails as not paid, and
// nothing is owned, so nothing can be consumed. Only a test's own call (OpenIAB.Paid) makes the store paid: a
// purchase then succeeds with the store's receipt (its order, product, time and token) and signature, and is
// owned until it is consumed. Answers come through OpenIABEventManager's events, as the library gives them.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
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

		internal Purchase(string sku, string originalJson)
		{
			Sku = sku;
			OriginalJson = originalJson;
			Signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(originalJson)));
		}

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
		internal static void PurchaseSucceeded(Purchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
		internal static void PurchaseFailed(int errorCode, string message) => purchaseFailedEvent?.Invoke(errorCode, message);
		internal static void ConsumePurchaseSucceeded(Purchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);
		internal static void ConsumePurchaseFailed(string message) => consumePurchaseFailedEvent?.Invoke(message);
	}

	public static class OpenIAB
	{
		/// <summary>The store's answer code for a purchase that was not paid (billing response ERROR).</summary>
		public const int NotPaid = 6;
		/// <summary>Whether the store is paid for a purchase: false by default. Only a test's call sets it.</summary>
		public static bool Paid;
		static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
		static readonly List<Purchase> owned = new List<Purchase>();
		public static void mapSku(string sku, string storeName, string storeSku) { if (storeName == OpenIAB_Android.STORE_GOOGLE) storeSkus[sku] = storeSku; }

		public static void init(Options options) => OpenIABEventManager.BillingSupported();

		public static void queryInventory(string[] skus)
		{
			var inventory = new Inventory();
			foreach (string sku in skus) if (storeSkus.TryGetValue(sku, out string storeSku)) inventory.skuMap[sku] = new SkuDetails(sku, storeSku);
			OpenIABEventManager.QueryInventorySucceeded(inventory);
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (!Paid)
			{
				OpenIABEventManager.PurchaseFailed(NotPaid, "Purchase of " + sku + " was not paid");
				return;
			}
			var purchase = new Purchase(sku, JsonSerializer.Serialize(new Dictionary<string, object>
			{
				["orderId"] = "GPA." + Guid.NewGuid().ToString("N"), ["productId"] = storeSkus.GetValueOrDefault(sku, sku),
				["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["purchaseState"] = 0,
				["developerPayload"] = developerPayload, ["purchaseToken"] = Guid.NewGuid().ToString("N"),
			}));
			owned.Add(purchase);
			OpenIABEventManager.PurchaseSucceeded(purchase);
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (owned.RemoveAll(p => p.OriginalJson == purchase.OriginalJson) == 0) OpenIABEventManager.ConsumePurchaseFailed("Item " + purchase.Sku + " is not owned");
			else OpenIABEventManager.ConsumePurchaseSucceeded(purchase);
		}
	}
}
