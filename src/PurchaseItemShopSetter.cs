/*
 * Shows an item's amount, icon and store price on a button, refreshes them whenever coins change
 * while enabled, and requests the in-app purchase of its code on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseItemShopSetter : MonoBehaviour {
	[Header ("Item Setup")]
	public int amount;
	public Sprite icon;
	public string code;
	[Header ("UI References")]
	public Text amountLab;
	public Image iconImg;
	public Text price;

	void OnEnable () {
		SetSkin ();
		GuiManager.OnChangeCoins += SetSkin;
	}
	void OnDisable () {
		// Unsubscribing here keeps the static event from calling this object once disabled.
		GuiManager.OnChangeCoins -= SetSkin;
	}
	void Start () {
		GetComponent<Button> ().onClick.AddListener (BuyAction);
	}

	void SetSkin () {
		amountLab.text = "+"+amount;
		iconImg.sprite = icon;
		price.text = InAppPurchaseManager.instance.GetProductById (code).Price;
	}

	void BuyAction () {
		InAppPurchaseManager.instance.Purchase (code);
	}
}
