/*
 * Drives in-app purchases: it loads the shop catalog from the game server, initializes OpenIAB for
 * the valid products, and turns store and server results into the static success and failure
 * events that UI code subscribes to. Loading runs DoGetProducts, then Setup, then the
 * billing-supported callback, which queries the store inventory; the inventory result fills in
 * titles and prices. A purchase goes from the store purchase to DoVerify, which checks the receipt
 * on the server and consumes the purchase, and the consume callback then runs DoApply to grant it.
 * Recovery replays queued receipts from Vault through the same two coroutines, one entry per
 * RecoveryNext call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using OnePF;

//=====================================================================================
// IAB処理アクセスクラス
//=====================================================================================
public class MitchiriIAB : SingletonMonoBehaviour<MitchiriIAB> {

	//=====[public]=============================================

	public enum Result {
		Unknown,
		Error,		// エラー
		Maintenance,	// メンテナンス
		Version,		// バージョン不一致
		NotSupport,		// 端末サポート対象外
		Failed,			// 購入失敗
		Canceled,		// 購入キャンセル
	};

	/// <summary>
	/// Catalog entry built from the server list and completed by the store; title and price stay
	/// null until queryInventorySucceededEvent fills them, and valid is set only through
	/// ProductList.Add.
	/// </summary>
	public class Product {
		public bool valid;		// サーバー側で有効か
		public string sku;		// OnePFに設定するSKU
		public string id;		// ストア側のID
		public int quantity;	// 獲得するクォンティティ数
		public string title;	// ストア側のタイトル
		public string price;	// ストア側の価格
		public int discount;	// 割引キャンペーン中かどうか
	};

	// 商品取得成功
	public static event Action<Product[]> getProductsSuccess;
	// 商品取得失敗
	public static event Action<Result> getProductsFailed;

	// 商品購入成功
	public static event Action purchaseProductSuccess;
	// 商品購入失敗
	public static event Action<Result> purchaseProductFailed;

	//--------------------------------------
	// 商品取得
	//--------------------------------------
	public void GetProducts() {
		// Results arrive later through getProductsSuccess or getProductsFailed, never as a return
		// value.
		StartCoroutine("DoGetProducts");
	}

	//--------------------------------------
	// 商品購入
	//--------------------------------------
	public void PurchaseProduct(string sku) {
		// purchaseFlag marks a purchase still waiting on the store; OnApplicationFocus uses it to
		// start the 30-second timeout, and the purchase callbacks clear it.
		purchaseFlag = true;
		// A store success comes back through Vault.purchaseSucceededEvent, which starts DoVerify;
		// a failure comes through purchaseFailedEvent.
		OpenIAB.purchaseProduct(sku, string.Empty);
	}

	//--------------------------------------
	// リカバリ
	//--------------------------------------
	public bool RecoveryFirst() {
		// The static queue is replaced on every call; RecoveryNext needs this to have run first,
		// since queue starts as null.
		queue = Vault.GetRecoveryQueue();
		return RecoveryNext();
	}

	//--------------------------------------
	// リカバリ
	//--------------------------------------
	public bool RecoveryNext() {
		// Starts at most one entry per call and returns true if it did; the caller calls again
		// after each result event to walk the queue, and false means the queue is empty.
		if (queue.Count > 0) {
			Vault.RecoveryQueue.Detail d = queue.Dequeue();
			// An entry marked consumed goes straight to DoApply; otherwise it starts at DoVerify,
			// whose success consumes the purchase and so reaches DoApply through the consume
			// callback.
			if (d.consumed) {
				StartCoroutine("DoApply", d.purchase);
			} else {
				StartCoroutine("DoVerify", d.purchase);
			}
			return true;
		}
		return false;
	}

	//=====[private]============================================

	//--------------------------------------
	// メインでのロード時に呼ばれる
	//--------------------------------------
	private IEnumerator DoGetProducts() {

		// A list still within its server-given expiration is reused without any network call and
		// goes straight to Setup.
		if (productList.isValid == false) {
			// Clears every valid flag so that only products present in the new server list end up
			// valid.
			productList.Refresh();

			// Up to three attempts; an invalid connection just spends one attempt, while any
			// handled failure status ends the coroutine at once.
			for (int retryCount=3; retryCount > 0; --retryCount) {
				
				// 商品一覧取得
				GameServer.Connection connection = NetworkHelper.GetShopList.Connect(NetworkLoginManager.Instance.UserId, NetworkLoginManager.Instance.ApiKey);
				while (connection.isDone == false) {
					yield return null;
				}
				
				if (connection.isValidResponse) {
					NetworkHelper.GetShopList response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.GetShopList>(connection);
					Debug.Log("GetShopList:"+response.Status);
					if (response.Status == 0) {
						foreach(NetworkHelper.GetShopList.Product p in response.ShopList) {
							// Add merges by sku, so repeated loads update existing entries rather
							// than duplicating them.
							productList.Add(CreateProduct(p));
						}
						Global.Instance.User.Shop.Import(response);
						// This expiry is what makes isValid true; if every attempt fails it keeps
						// its old value and the code below takes the NotSupport branch.
						productList.expirationDate = DateTime.Parse(response.ExpireDateTime);
						break;
					} else if (response.Status == 9800) {	// APIキー無効
						GameServer.Connection reloginConnection = NetworkHelper.PostLogin.Connect(NetworkLoginManager.Instance.PlatformId, NetworkLoginManager.Instance.UUID);
						while(reloginConnection.isDone == false) {
							yield return null;
						}
						if (reloginConnection.isValidResponse) {
							NetworkHelper.PostLogin reloginResponse = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PostLogin>(reloginConnection);
							if (reloginResponse.Status == 0) {
								NetworkLoginManager.Instance.ApiKey = reloginResponse.ApiKey;
								// The loop's decrement turns 4 into 3, so the new API key gets a
								// full three attempts; if the relogin connection itself is
								// invalid, the attempt is simply spent.
								retryCount = 4;
							} else {
								if (getProductsFailed != null) {
									getProductsFailed(Result.Error);
								}
								yield break;
							}
						}
					} else if (response.Status == 9900) {	// メンテナンス
						if (getProductsFailed != null) {
							getProductsFailed(Result.Maintenance);
						}
						yield break;
					} else if (response.Status == 9500) {	// バージョン不一致
						if (getProductsFailed != null) {
							getProductsFailed(Result.Version);
						}
						yield break;
					} else {
						if (getProductsFailed != null) {
							getProductsFailed(Result.Error);
						}
						yield break;
					}
				}
			}
		}

		Debug.Log("productList.expirationDate:"+productList.expirationDate+" length:"+productList.items.Count);

		// False here means no successful server response within the attempts, or a server expiry
		// that has already passed.
		if (productList.isValid) {
			// Setup starts OpenIAB; the product array is delivered later, from
			// queryInventorySucceededEvent after billingSupportedEvent.
			Setup();
		} else {
			if (getProductsFailed != null) {
				getProductsFailed(Result.NotSupport);
			}
		}

		yield return null;
	}

	//--------------------------------------
	// 未承認の購入があった場合にはここから処理始まる
	//--------------------------------------
	private IEnumerator DoVerify(Purchase purchase) {
		yield return null;

		// Base64 of the purchase's raw JSON; DoApply sends the same receipt for the same purchase.
		string receipt = GetReceipt(purchase);
		for (int retryCount=3; retryCount > 0; --retryCount) {
			string channelId = string.Empty;
			Debug.Log("DoVerify ChannelID:"+channelId);
			GameServer.Connection connection = NetworkHelper.PutReceiptCheck2.Connect(NetworkLoginManager.Instance.UserId,
				NetworkLoginManager.Instance.ApiKey,
				receipt,
				purchase.Signature,
				channelId);
				
			while (connection.isDone == false) {
				yield return null;
			}
			
			if (connection.isValidResponse) {
				NetworkHelper.PutReceiptCheck2 response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutReceiptCheck2>(connection);
				Debug.Log("PutReceiptCheck2:"+response.Status);
				// Success raises no event here: consuming triggers consumePurchaseSucceededEvent,
				// which runs DoApply, or consumePurchaseFailedEvent, which reports Failed.
				if (response.Status == 0) {
					OpenIAB.consumeProduct(purchase);
					yield break;
				} else if (response.Status == 9900) {	// メンテナンス
					if (purchaseProductFailed != null) {
						purchaseProductFailed(Result.Maintenance);
					}
					yield break;
				} else if (response.Status == 9500) {	// バージョン不一致
					if (purchaseProductFailed != null) {
						purchaseProductFailed(Result.Version);
					}
					yield break;
				} else if (response.Status != 9999) {	// 9999は再試行
					Vault.DeleteReceipt(purchase);
					if (purchaseProductFailed != null) {
						purchaseProductFailed(Result.Error);
					}
					yield break;
				}
			}
		}

		// Reached only after three attempts that each ended in an invalid connection or status
		// 9999, with the receipt not deleted.
		if (purchaseProductFailed != null) {
			purchaseProductFailed(Result.Failed);
		}
	}

	//--------------------------------------
	// 購入を反映する
	//--------------------------------------
	private IEnumerator DoApply(Purchase purchase) {
		yield return null;

		string receipt = GetReceipt(purchase);
		for (int retryCount=3; retryCount > 0; --retryCount) {
			string channelId = string.Empty;
			Debug.Log("DoApply ChannelID:"+channelId);
			GameServer.Connection connection = NetworkHelper.PutPurchase2.Connect(NetworkLoginManager.Instance.UserId,
				NetworkLoginManager.Instance.ApiKey,
				receipt,
				purchase.Signature,
				channelId);
				
			while (connection.isDone == false) {
				yield return null;
			}
			
			if (connection.isValidResponse) {
				NetworkHelper.PutPurchase2 response = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutPurchase2>(connection);
				Debug.Log("PutPurchase2:"+response.Status);
				// Only here and in the generic error branch is the receipt deleted; the gem count
				// is overwritten with the server's total, not incremented.
				if (response.Status == 0) {
					// リカバリーより削除
					Vault.DeleteReceipt(purchase);
					// モデルへ反映
					Global.Instance.User.Gem = (int)response.GoldTuna;
					// KPIへ登録
					foreach(string productid in response.ProductIdList) {
						KPIController.SetPurchaseEvent(productid);
					}
					// 完了通知
					if (purchaseProductSuccess != null) {
						purchaseProductSuccess();
					}
					yield break;
				} else if (response.Status == 9900) {	// メンテナンス
					if (purchaseProductFailed != null) {
						purchaseProductFailed(Result.Maintenance);
					}
					yield break;
				} else if (response.Status == 9500) {	// バージョン不一致
					if (purchaseProductFailed != null) {
						purchaseProductFailed(Result.Version);
					}
					yield break;
				} else if (response.Status != 9999) {	// 9999は再試行
					Vault.DeleteReceipt(purchase);
					if (purchaseProductFailed != null) {
						purchaseProductFailed(Result.Error);
					}
					yield break;
				}
			}
		}

		// As in DoVerify, Failed is reported after three retryable attempts and the receipt is not
		// deleted.
		if (purchaseProductFailed != null) {
			purchaseProductFailed(Result.Failed);
		}
	}

	private Product CreateProduct(NetworkHelper.GetShopList.Product product) {
		Product data = new Product();
		// The SKU is the text after the last dot of the store ID, e.g. "a.b.gem10" gives "gem10";
		// an ID with no dot gives -1 + 1 = 0, so the whole ID is used.
		int findex = product.ProductId.LastIndexOf('.') + 1;
		if (findex < 0) {
			findex = 0;
		}
		data.sku = product.ProductId.Substring(findex);
		data.id = product.ProductId;
		// valid is left false here; ProductList.Add sets it.
		data.quantity = (int)product.Qunantity;
		data.discount = (int)product.Discount;
		return data;
	}

	private void Setup() {
		Options options = new Options();
		options.checkInventory	= false;	// 未処分のアイテムを全てを自動で処分しない＝ゴールド得られないため
		options.checkInventoryTimeoutMs = 20000;	// timeout after 20s
		options.discoveryTimeoutMs = 10000;	// 10 seconds
		options.verifyMode		= OptionsVerifyMode.VERIFY_SKIP;	//端末側のレシート検証はしない
		
		// Prefered stores
		options.prefferedStoreNames = new string[] {
			OpenIAB_Android.STORE_GOOGLE
		};
		
		// Additional stores to use if Preffered store is not available
		options.availableStoreNames = new string[] {
			OpenIAB_Android.STORE_GOOGLE
		};

		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		// Initialization answers through billingSupportedEvent, which starts the inventory query,
		// or billingNotSupportedEvent, which reports NotSupport.
		OpenIAB.init(options);
	}

	private string GetReceipt(Purchase purchase) {
		// The purchase's original JSON is encoded as UTF-8 bytes and then as Base64.
		string receipt = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(purchase.OriginalJson));

		return receipt;
	}

	private IEnumerator DoPurchase(string sku) {
		yield return null;
	}

	//--------------------------------------
	//--------------------------------------
	private void OnEnable() {
		// Store failures come straight from OpenIABEventManager while the three success events
		// come from Vault; OnDisable removes the same handlers so a disabled instance gets no
		// callbacks.
		OpenIABEventManager.billingSupportedEvent		+= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent	+= billingNotSupportedEvent;
		OpenIABEventManager.queryInventoryFailedEvent	+= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseFailedEvent			+= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseFailedEvent	+= consumePurchaseFailedEvent;
		Vault.queryInventorySucceededEvent				+= queryInventorySucceededEvent;
		Vault.purchaseSucceededEvent					+= purchaseSucceededEvent;
		Vault.consumePurchaseSucceededEvent 			+= consumePurchaseSucceededEvent;
	}

	//--------------------------------------
	//--------------------------------------
	private void OnDisable() {
		OpenIABEventManager.billingSupportedEvent 		-= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent	-= billingNotSupportedEvent;
		OpenIABEventManager.queryInventoryFailedEvent	-= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseFailedEvent			-= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseFailedEvent	-= consumePurchaseFailedEvent;
		Vault.queryInventorySucceededEvent 				-= queryInventorySucceededEvent;
		Vault.purchaseSucceededEvent					-= purchaseSucceededEvent;
		Vault.consumePurchaseSucceededEvent 			-= consumePurchaseSucceededEvent;
	}

	//--------------------------------------
	//--------------------------------------
	private void OnApplicationFocus(bool focusStatus) {
		// POST通信が終わってるのにフォーカス戻ってこないことがある
		// 1度フォーカスが戻ったら購入時間は30秒とする
		if (focusStatus && purchaseFlag) {
			// Stopping first restarts the 30-second window on each regained focus; StopCoroutine
			// with a string only stops coroutines started by that name, which is why
			// StartCoroutine is given the name.
			StopCoroutine("DoDelayFocus");
			StartCoroutine("DoDelayFocus");
		}
	}

	private IEnumerator DoDelayFocus() {
		float elapsed = 0.0f;
		// Ends early once a purchase callback clears purchaseFlag; the wait is timed by summing
		// Time.deltaTime.
		while(elapsed < 30.0f && purchaseFlag) {
			elapsed += Time.deltaTime;
			yield return null;
		}
		// A flag still set after 30 seconds means no purchase callback arrived, so it is cleared
		// and Failed is reported once.
		if (purchaseFlag) {
			purchaseFlag = false;
			if (purchaseProductFailed != null) {
				purchaseProductFailed(Result.Failed);
			}
		}
		yield return null;
	}

	//--------------------------------------
	// OnePF
	//--------------------------------------
	//IABが有効になった時に呼ばれる。
	private	void billingSupportedEvent() {
		AfterSupportedEvent();
	}

	// IABが無効になった時に呼ばれる。
	private	void billingNotSupportedEvent(string error) {
		Debug.Log("billingNotSupportedEvent: " + error);
		if (getProductsFailed != null) {
			getProductsFailed(Result.NotSupport);
		}
	}

	//--------------------------------------
	//--------------------------------------
	private void AfterSupportedEvent() {
		Debug.Log("billingSupportedEvent");

		// SKUリストを作って取得処理を行う
		List<string> skus = new List<string>();
		// Only products marked valid by the last server load are queried.
		foreach(Product p in productList.items) {
			if (p.valid) {
				skus.Add(p.sku);
				Debug.Log("Inventory List:"+p.sku);
			}
		}
		OpenIAB.queryInventory(skus.ToArray());
	}

	//アイテムの商品情報が得られた場合呼ばれる
	private void queryInventorySucceededEvent(Inventory inventory) {
		Debug.Log("queryInventorySucceededEvent: " + inventory);

		List<Product> products = new List<Product>();
		// A null inventory still raises getProductsSuccess, with an empty array.
		if (inventory != null) {
			foreach(Product p in productList.items) {
				if (p.valid) {
					SkuDetails skuDetails = inventory.GetSkuDetails(p.sku);
					// 取得できない商品もある ISSUE:OpenIAB#86
					if (skuDetails != null) {
						p.title = skuDetails.Title;
						p.price = skuDetails.Price;
						// Products the store returns no details for are left out of the array,
						// though they stay valid in productList.
						products.Add(p);
					}
				}
			}
		}
		if (getProductsSuccess != null) {
			getProductsSuccess(products.ToArray());
		}
	}

	//IABで商品一覧を取得できなかった場合呼ばれる
	private void queryInventoryFailedEvent(string error) 	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		if (getProductsFailed != null) {
			getProductsFailed(Result.Error);
		}
	}

	//購入が申請された時に呼ばれるっぽい
	private void purchaseSucceededEvent(Purchase purchase) {
		Debug.Log("purchaseSucceededEvent: " + purchase);
		purchaseFlag = false;
		// From here the flow is DoVerify, then consumption, then DoApply.
		StartCoroutine("DoVerify", purchase);
	}

	//購入が失敗した場合に呼ばれる。
	private	void purchaseFailedEvent(int errorCode, string errorMessage) {
		Debug.Log("purchaseFailedEvent: " + errorMessage);
		purchaseFlag = false;
		if (purchaseProductFailed != null) {
			// Error code -1005 is reported as Canceled and every other code as Failed; with no
			// subscriber nothing is reported.
			if (errorCode == -1005) {
				purchaseProductFailed(Result.Canceled);
			} else {
				purchaseProductFailed(Result.Failed);
			}
		}
	}

	//消費が申請された時に呼ばれる
	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		// The consumed purchase is now granted on the server.
		StartCoroutine("DoApply", purchase);
	}
	
	//消費に失敗した場合呼ばれる
	private	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		if (purchaseProductFailed != null) {
			purchaseProductFailed(Result.Failed);
		}
	}

	/// <summary>
	/// Kept in a static field, so the catalog and its expiry are shared by every instance.
	/// </summary>
	private class ProductList {
		public List<Product> items;
		public DateTime expirationDate;

		public ProductList() {
			// Starting at Now makes isValid false from the first check, so the first load always
			// reaches the server.
			expirationDate = DateTime.Now;
			items = new List<Product>();
		}

		public bool isValid {
			get {
				return DateTime.Now < expirationDate;
			}
		}

		// 商品を登録する。すでにある場合は情報を更新する
		public void Add(Product product) {
			Product val = GetProduct(product.sku);
			if (val == null) {
				// A new sku is also mapped to its store ID for both the Google and iOS stores,
				// once per sku.
				items.Add(product);

				// OnePF対応
				OpenIAB.mapSku(product.sku, OpenIAB_Android.STORE_GOOGLE, product.id);	// AndroidのGoogleストア
				OpenIAB.mapSku(product.sku, OpenIAB_iOS.STORE, product.id);				// iOSストア

				val = product;
			} else {
				// For an existing entry only quantity and discount are updated; title and price
				// from the last inventory query are kept.
				val.quantity = product.quantity;
				val.discount = product.discount;
			}
			// Set in both branches, undoing Refresh for every product in the new list.
			val.valid = true;
		}

		public Product GetProduct(string sku) {
			// Linear search returning the first match; Add keeps skus unique.
			foreach(Product item in items) {
				if (item.sku == sku) {
					return item;
				}
			}
			return null;
		}

		public bool Contains(string sku) {
			return (GetProduct(sku) != null);
		}

		// 更新前にはすべてfalseにしておく
		public void Refresh() {
			foreach(Product item in items) {
				item.valid = false;
			}
		}
	};
	
	

	//=====[member]=============================================

	private bool purchaseFlag = false;

	private static ProductList productList = new ProductList();
	private static Vault.RecoveryQueue queue = null;
}
