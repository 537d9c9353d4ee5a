/*
 * Shows the shop purchase popup for one ShopItemManager. Callers use the static NotifyOpenPopUp,
 * and each enabled instance fills its popup through SetSkin with the card's owner, name, level,
 * progress toward the next upgrade, remaining stock and prices. The item shown is kept in
 * currentShopItem, so both buy buttons act on the last item opened; a click before any popup has
 * opened has no item to act on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyPopUpSetter : MonoBehaviour {

	public delegate void EventHandlerSI(ShopItemManager shopItem);
	public static event EventHandlerSI OnOpenPopUp;
	public static void NotifyOpenPopUp(ShopItemManager shopItem){
		if(OnOpenPopUp != null){
			OnOpenPopUp(shopItem);
		}
	}

    [Header ("UI References")]
    public GameObject popUp;
    public Text ownerName;
    public Text cardName;
    public Text level;
    public List<Image> icons;
    public Text amount;
    public Image bar;
    public Text cardLeft;
    public Text buyAllCardLeft;
    public Text buyAllPrice;
    public Text buyOnePrice;
    public Button buttonBuyAll;
    public Button buttonBuyOne;

    ShopItemManager currentShopItem;

    void Start () {
        buttonBuyAll.onClick.AddListener (ButtonBuyAll);
        buttonBuyOne.onClick.AddListener (ButtonBuyOne);
    }

    void OnEnable () {
        OnOpenPopUp += SetSkin;
    }

    void OnDisable () {
        OnOpenPopUp -= SetSkin;
    }

    public void SetSkin (ShopItemManager shopItem) {
        popUp.SetActive (true);
        currentShopItem = shopItem;
        CardInfo cardInfo = GuiManager.GetCardById (shopItem.cardId);
        ownerName.text = cardInfo.itemOwner.itemName;
        cardName.text = cardInfo.cardName;
        level.text = cardInfo.level.ToString ();
        amount.text = cardInfo.amount + "/" + cardInfo.GetRequiredAmount();
        // The float cast avoids integer division: 3 of 4 cards fills 0.75 instead of 0.
        bar.fillAmount = (float) cardInfo.amount / cardInfo.GetRequiredAmount();
        foreach (Image icon in icons) {
            icon.sprite = cardInfo.icon;
        }
        cardLeft.text = "x" + shopItem.currentStock;
        buyAllCardLeft.text = "Buy " + shopItem.currentStock + " Cards:";
        buyAllPrice.text = shopItem.currentPriceStock.ToString ();
        buyOnePrice.text = shopItem.GetCurrentPriceForOneCard ().ToString ();

        // The sprite only signals whether the purchase is affordable and in stock; the button's
        // interactable state is not changed here, so the outcome of a click is left to
        // ShopItemManager.
        buttonBuyAll.GetComponent<Image>().sprite = Resources.Load<Sprite> ("UIReferences/" + ((GuiManager.coins < shopItem.currentPriceStock || shopItem.currentStock <= 0) ? "ButtonBad" : "ButtonGood"));
        buttonBuyOne.GetComponent<Image>().sprite = Resources.Load<Sprite> ("UIReferences/" + ((GuiManager.coins < shopItem.GetCurrentPriceForOneCard() || shopItem.currentStock <= 0) ? "ButtonBad" : "ButtonGood"));
    }

    private void ButtonBuyAll () {
        currentShopItem.BuyAllStock ();
    }

    private void ButtonBuyOne () {
        currentShopItem.BuyOneCard ();
    }
}
