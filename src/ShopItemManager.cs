/*
 * Sells one card from a limited stock. A click on the item's Button passes it to BuyPopUpSetter.
 * BuyOneCard or BuyAllStock then take coins at the card's price, add to the card's amount, lower
 * the stock and pass the item to the pop-up again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemManager : MonoBehaviour {
    [Header ("Setup")]
    public string cardId;
    public int currentStock;

    public int currentPriceStock {
        get { return GetCurrentPriceForOneCard () * currentStock; }
    }

    void Start () {
        GetComponent<Button> ().onClick.AddListener (OpenPopUp);
    }

    void OpenPopUp () {
        BuyPopUpSetter.NotifyOpenPopUp (this);
    }

    public int GetCurrentPriceForOneCard () {
        return GuiManager.GetCardById (cardId).price;
    }

    public void BuyOneCard () {
        Buy (1, GetCurrentPriceForOneCard ());
    }

    public void BuyAllStock () {
        // The total is priced before Buy runs, so a stock of 5 at 25 each charges 125 coins at
        // once.
        Buy (currentStock, currentPriceStock);
    }

    /// <summary>
    /// Checks stock and coins here, since the pop-up's buttons only change their look.
    /// </summary>
    void Buy (int cards, int price) {
        if (currentStock <= 0) {
            MsgManager.SendMsg ("There are no cards left.");
            return;
        }

        if (GuiManager.coins < price) {
            MsgManager.SendMsg ("You don´t have enought coins.");
            return;
        }

        GuiManager.coins -= price;
        GuiManager.GetCardById (cardId).amount += cards;
        currentStock -= cards;
        OpenPopUp ();
    }
}
