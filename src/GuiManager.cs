/*
 * Holds the game's shared menu state: coins, hardCoins, rank and playerPx saved through
 * SerializationManager, the item and stage lists, and static events for coin changes and the
 * race's end. The inspector lists reach the static items and stages only in Awake. After that, the
 * lookups search items and each item's cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiManager : MonoBehaviour {
    public enum GameModes {
        Championship,
        QuickRace
    }

    public delegate void EventHandler ();
    public static event EventHandler OnChangeCoins;
    public static void NotifyChangeCoins () {
        if (OnChangeCoins != null) {
            OnChangeCoins ();
        }
    }

    public delegate void EventHandlerPos (int pos);
    public static event EventHandlerPos OnEndGame;
    /// <summary>
    /// Raised when the race ends, with the player's finishing position.
    /// </summary>
    public static void NotifyEndGame (int pos) {
        if (OnEndGame != null) {
            OnEndGame (pos);
        }
    }

    //Save
    public static int coins {
        get { return SerializationManager.ReadFileInt ("coins", 0); }
        // Every write, even of an unchanged amount, saves first and then raises OnChangeCoins, so
        // listeners reread the new total.
        set { SerializationManager.SaveFile ("coins", value); NotifyChangeCoins (); }
    }
    public static int hardCoins {
        get { return SerializationManager.ReadFileInt ("hardCoins", 0); }
        set { SerializationManager.SaveFile ("hardCoins", value); NotifyChangeCoins (); }
    }
    public static int rank {
        get { return SerializationManager.ReadFileInt ("rank", 0); }
        set { SerializationManager.SaveFile ("rank", value); }
    }
    public static int playerPx {
        get { return SerializationManager.ReadFileInt ("playerPx", 0); }
        set { SerializationManager.SaveFile ("playerPx", value); }
    }

    public static GameModes currentGameMode;
    public static List<ItemInfo> items;
    public static List<StageInfo> stages;

    [Header ("Setup")]
    public List<ItemInfo> itemList;
    public List<StageInfo> stageList;

    void Awake () {
        items = itemList;
        stages = stageList;
    }

    public static ItemInfo GetItemById (string _id) {
        // Gives null when no item has the id.
        return items.Find (item => item.id == _id);
    }

    public static CardInfo GetCardById (string _id) {
        foreach (ItemInfo item in items) {
            // Items are searched in list order, so the first item holding a card with that id
            // wins.
            CardInfo card = item.cards.Find (c => c.id == _id);
            if (card != null) {
                return card;
            }
        }
        return null;
    }

    /// <summary>
    /// A random card of the rarity among the cards of unlocked items.
    /// </summary>
    public static CardInfo GetRandomUnlockedCardByRarity (CardInfo.Rarities rarity) {
        List<CardInfo> cards = new List<CardInfo> ();
        foreach (ItemInfo item in items) {
            if (item.unlocked) {
                cards.AddRange (item.cards.FindAll (c => c.rarity == rarity));
            }
        }
        // Needs at least one matching card: with none, Range(0, 0) gives 0 and indexing the empty
        // list throws.
        return cards[Random.Range (0, cards.Count)];
    }
}
