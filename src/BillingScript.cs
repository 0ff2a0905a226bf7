/*
 * Unlocks the pro version. It listens for purchase events from the cross-platform purchase
 * manager, and a successful purchase of the non-consumable product stores an encrypted flag, then
 * updates the labels and ads. Start re-reads that flag so pro status survives restarts.
 */
using UnityEngine;

using UnionAssets.FLE;

public class BillingScript : MonoBehaviour
{
	public const string NON_CONSUMABLE_PRODUCT_ID = "pro_version";

	public GameObject noAdsLabel;
	public GameObject proLabel;



	void Awake() {

		SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_purchase_flow_finished", OnPurchaseFinished);
		SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_billing_connect_finished", OnConnectFinished);
	}
	
	void Start () {
		// A missing key reads as 0, so the player is not pro until a purchase is stored.
		if(CryptoPlayerPrefs.GetInt("IsPro", 0) == 1) {
			SetPro();
		}
	}

	void SetPro() {
		proLabel.SetActive(true);
		noAdsLabel.SetActive(false);
		// SendMessage calls DisableAdsAfterPurchase on every component of this GameObject.
		SendMessage("DisableAdsAfterPurchase");
	}

	void Restore() {
		IOSInAppPurchaseManager.instance.restorePurchases();
	}

	
	private void OnPurchaseFinished(CEvent e) {
		var result = e.data as UM_PurchaseResult;
		if(result.isSuccess) {
			// Only this product ID sets the pro flag; any other product is ignored.
			if(result.product.id == NON_CONSUMABLE_PRODUCT_ID) {
				CryptoPlayerPrefs.SetInt("IsPro", 1);
				SetPro();
			}
		} else {
		}
	}
	
	private void OnConnectFinished(CEvent e) {
		
		var result = e.data as UM_BillingConnectionResult;
		if(result.isSuccess) {
		} else {
		}
	}
	
	
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
		// The handler unsubscribes itself, so it runs once per subscription.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
		
		if(result.isSuccess) {
		} else {
		}
		
	}
	
	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		
		if(result.isSuccess) {
		} else {
		}
	}
	
	
}
