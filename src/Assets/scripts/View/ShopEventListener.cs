/*
 * Connects MitchiriIAB's static result events to the shop dialog and runs receipt recovery after
 * the catalog loads. While recovery is true, each purchase result only advances the recovery queue
 * instead of updating the dialog; once RecoveryNext returns false, results reach the dialog again.
 */
using UnityEngine;

public class ShopEventListener : MonoBehaviour {

	[SerializeField]
	private MenuShopDialogManager shopManager;

	//--------------------------------------
	// プロパティ
	//--------------------------------------
	public bool recovery {
		// True while a recovery entry is in progress; set only from RecoveryFirst and
		// RecoveryNext.
		private set;
		get;
	}

	//--------------------------------------
	//--------------------------------------
	private void OnEnable() {
		MitchiriIAB.getProductsSuccess += GetProductsSuccess;
		MitchiriIAB.getProductsFailed += GetProductsFailed;
		MitchiriIAB.purchaseProductSuccess += PurchaseProductSuccess;
		MitchiriIAB.purchaseProductFailed += PurchaseProductFailed;
	}

	//--------------------------------------
	//--------------------------------------
	private void OnDisable() {
		MitchiriIAB.getProductsSuccess -= GetProductsSuccess;
		MitchiriIAB.getProductsFailed -= GetProductsFailed;
		MitchiriIAB.purchaseProductSuccess -= PurchaseProductSuccess;
		MitchiriIAB.purchaseProductFailed -= PurchaseProductFailed;
	}

	//--------------------------------------
	// 商品取得リストへ
	//--------------------------------------
	private void GetProductsSuccess(MitchiriIAB.Product[] products) {
		Debug.Log("GetProductsSuccess");
		shopManager.SetProduct(products);

		// Recovery starts only after a successful catalog load and returns false at once for an
		// empty queue.
		recovery = MitchiriIAB.Instance.RecoveryFirst();
	}
	//--------------------------------------
	private void GetProductsFailed(MitchiriIAB.Result result) {
		Debug.Log("GetProductsFailed:"+result);
		// Every failure clears the products; only Maintenance and Version show an extra message.
		shopManager.SetProduct(null);
		switch(result) {
		case MitchiriIAB.Result.Maintenance:
			shopManager.Maintenance();
			break;
		case MitchiriIAB.Result.Version:
			shopManager.VersionDifference();
			break;
		}
	}

	//--------------------------------------
	// 商品購入時リストへ
	//--------------------------------------
	private void PurchaseProductSuccess() {
		Debug.Log("PurchaseProductSuccess");
		if (recovery) {
			// Each finished entry starts the next, so queued receipts run one at a time.
			recovery = MitchiriIAB.Instance.RecoveryNext();
		} else {
			shopManager.Purchased(true);
		}
	}

	//--------------------------------------
	private void PurchaseProductFailed(MitchiriIAB.Result result) {
		Debug.Log("PurchaseProductFailed:"+result);
		// Recovery failures are not shown; the next entry starts whatever the result.
		if (recovery) {
			recovery = MitchiriIAB.Instance.RecoveryNext();
		} else {
	 		if (result == MitchiriIAB.Result.Canceled) {
				shopManager.PurchaseCanceled();
			} else if (result == MitchiriIAB.Result.Maintenance) {
				shopManager.Maintenance();
			} else if (result == MitchiriIAB.Result.Version) {
				shopManager.VersionDifference();
			} else {
				shopManager.Purchased(false);
			}
		}
	}
}
