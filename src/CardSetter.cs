/*
 * Binds one card's icon, name, level, progress bar and upgrade button to the UI, redrawing on
 * enable and whenever the card's level or amount changes. Clicks go to CardInfo.Upgrade, whose
 * writes fire the events that redraw this view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSetter : MonoBehaviour {
    [Header ("Setup")]
    public CardInfo card;

    [Header ("General UI References")]
    public Text level;
    public Image icon;
    public Text cardName;
    public Image bar;
    public Text amount;

    [Header ("Upgrade UI References")]
    public Button upgradeButton;
    public Text upgradeCost;

    [Header ("Open Pack UI References")]
    public Text amountOfCards;

    void Start () {
        if (upgradeButton != null) {
            upgradeButton.onClick.AddListener (UpgradeCard);
        }
    }

    void OnEnable () {
        SetSkin ();
        Suscribe ();
    }

    void OnDisable () {
        Unsuscribe ();
    }

    /// <summary>
    /// A null card skips subscription, matching SetSkin, which then leaves the view untouched.
    /// </summary>
    void Suscribe () {
        if (card == null) return;
        card.OnChangeLevel += SetSkin;
        card.OnChangeAmount += SetSkin;
    }

    void Unsuscribe () {
        if (card == null) return;
        card.OnChangeLevel -= SetSkin;
        card.OnChangeAmount -= SetSkin;
    }

    void SetSkin () {
        if (card == null) return;
        icon.sprite = card.icon;
        cardName.text = card.cardName;
        bar.fillAmount = (float) card.amount / card.GetRequiredAmount();
        amount.text = card.amount + "/" + card.GetRequiredAmount();
        // The bar hides once the card can be upgraded, except on open-pack views where
        // amountOfCards is assigned and it always shows.
        bar.transform.parent.gameObject.SetActive (!card.CanUpgrade () || amountOfCards != null);
        level.text = card.level.ToString ();
        if (upgradeButton != null) {
            // Past the last level the requirement is 0 and Upgrade does nothing, so the button hides.
            upgradeButton.gameObject.SetActive (card.CanUpgrade () && card.GetRequiredAmount () > 0);
        }
        if (upgradeCost != null) {
            upgradeCost.text = card.GetRequiredPrice ().ToString ();
        }
    }

    void UpgradeCard () {
        card.Upgrade ();
    }
}
