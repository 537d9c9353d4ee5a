/*
 * Defines a booster pack asset whose OpenBoosterPack rolls coin and hard-coin amounts within the
 * configured bounds and picks one unlocked card per content entry by its rarity. The result is
 * packaged as a ContentInfo and broadcast on the static OnOpenBoosterPack event, so listeners such
 * as ContentSetter apply it; opening the pack changes no currency or card counts by itself. The
 * hours, minutes, seconds, costInHardCoins and packName fields are not read here.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "BoosterPackInfo", menuName = "CustomScriptables/BoosterPackInfo", order = 1)]
public class BoosterPackInfo : ScriptableObject {
    [System.Serializable]
    public class ContentSetup {

        public CardInfo.Rarities rarity;
        public int amount;

        public ContentSetup (CardInfo.Rarities _rarity, int _amount) {
            rarity = _rarity;
            amount = _amount;
        }
    }
    public class CardSetup {
        public CardInfo card;
        public int amount;

        public CardSetup (CardInfo _card, int _amount) {
            card = _card;
            amount = _amount;
        }
    }

    public class ContentInfo {
        public string packId;
        public int coins;
        public int hardCoins;
        public List<CardSetup> cards;

        public ContentInfo (string _packId, int _coins, int _hardCoins, List<CardSetup> _cards) {
            packId = _packId;
            coins = _coins;
            hardCoins = _hardCoins;
            cards = _cards;
        }
    }

    public delegate void EventHandlerContent (ContentInfo content);
    public static event EventHandlerContent OnOpenBoosterPack;
    /// <summary>
    /// The event is static, so every subscriber hears every pack opened, whichever asset raised it.
    /// </summary>
    private static void NotifyOpenBoosterPack (ContentInfo content) {
        if (OnOpenBoosterPack != null) {
            OnOpenBoosterPack (content);
        }
    }

    public string id;
    public string packName;
    public Sprite icon;
    public int hours;
    public int minutes;
    public int seconds;
    public int minCoins;
    public int maxCoins;
    public int minHardCoins;
    public int maxHardCoins;
    public List<ContentSetup> contentSetup;
    public int valueInCoins;
    public int costInHardCoins;

    public void OpenBoosterPack () {
        // Int Random.Range excludes its max, hence the + 1 that lets maxCoins be rolled; equal min
        // and max return min.
        int coinsAmount = Random.Range (minCoins, maxCoins + 1);
        int hardCoinsAmount = Random.Range (minHardCoins, maxHardCoins + 1);

        List<CardSetup> cardsResult = new List<CardSetup> ();
        for (int cs = 0; cs < contentSetup.Count; cs++) {
            // Each entry makes its own lookup by rarity and grants that single card amount times,
            // so an entry of rarity Rare with amount 3 adds three copies of one card.
            CardSetup cardResult = new CardSetup (GuiManager.GetRandomUnlockedCardByRarity (contentSetup[cs].rarity), contentSetup[cs].amount);
            cardsResult.Add (cardResult);
        }

        ContentInfo content = new ContentInfo (id, coinsAmount, hardCoinsAmount, cardsResult);
        NotifyOpenBoosterPack (content);
        AnalyticsManager.instance.SendEvent("BoosterPack", "Open " + id, string.Empty, -1);
    }

    /// <summary>
    /// Sums amounts over all entries, giving the cards granted per open: entries of 2 commons and 1
    /// rare return 3.
    /// </summary>
    public int GetAmountOfCards () {
        int cardCount = 0;
        foreach (ContentSetup cs in contentSetup) {
            cardCount += cs.amount;
        }

        return cardCount;
    }
}
