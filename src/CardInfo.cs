/*
 * Card asset whose level and owned amount are persisted through SerializationManager under keys
 * built from the card id, with a change event raised on each write. Upgrading looks up the cards
 * and coins needed for the current level in two parallel tables, checks both, then spends them and
 * raises the level.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "CardInfo", menuName = "CustomScriptables/CardInfo", order = 2)]
public class CardInfo : ScriptableObject {
    public enum Rarities {
        Common,
        Rare,
        Epic,
        Legendary
    }

    public enum cardTypes {
        SPEED,
        BRAKES,
        ACCEL,
        CONTROL,
        RESIST,
        LUCK
    }

    //Save
    public int level {
        get { return SerializationManager.ReadFileInt(("level_" + id), 1); }
        set { SerializationManager.SaveFile(("level_" + id), value); NotifyChangeLevel (); }
    }
    public int amount {
        // Cards whose owning item is unlocked at start or already unlocked default to one copy;
        // the rest default to zero.
        get { return SerializationManager.ReadFileInt(("amount_" + id), (itemOwner.unlockedAtStart || itemOwner.unlocked) ? 1 : 0); }
        set { SerializationManager.SaveFile(("amount_" + id), value); NotifyChangeAmount (); }
    }

    public delegate void EventHandler ();
    public event EventHandler OnChangeLevel;
    public event EventHandler OnChangeAmount;

    public void NotifyChangeLevel () {
        if (OnChangeLevel != null) {
            OnChangeLevel ();
        }
    }

    public void NotifyChangeAmount () {
        if (OnChangeAmount != null) {
            OnChangeAmount ();
        }
    }

    public string id;
    public string cardName;
    public Sprite icon;
    public int price;

    /// <summary>
    /// Both tables are indexed by the current level: level 3 needs 10 cards and 50 coins to
    /// upgrade, and the default level 1 needs 2 cards and 5 coins.
    /// </summary>
    int[] amountTable = { 0, 2, 4, 10, 20, 50, 100, 200, 400, 800, 1000, 2000, 5000 };
    int[] priceTable = { 0, 5, 20, 50, 150, 400, 1000, 2000, 4000, 8000, 20000, 50000, 100000 };

    public Rarities rarity;
    public cardTypes cardType;
    public bool CanUpgrade () {
        return amount >= GetRequiredAmount ();
    }

    public int GetRequiredAmount () {
        return GetRequiredAmount (level);
    }
    public int GetRequiredAmount (int currentLevel) {
        int value = 0;
        // Levels at or past the table length require 0, which makes CanUpgrade true there.
        if (currentLevel < amountTable.Length) {
            value = amountTable [currentLevel];
        }
        return value;
    }

    public int GetRequiredPrice () {
        return GetRequiredPrice (level);
    }
    public int GetRequiredPrice (int currentLevel) {
        int value = 0;
        if (currentLevel < priceTable.Length) {
            value = priceTable [currentLevel];
        }
        return value;
    }

    public void Upgrade () {
        // Level 13, the table length, is the cap; level 12 still reads an in-range entry of 5000
        // cards.
        if (level >= amountTable.Length) {
            return;
        }

        if (amount < GetRequiredAmount ()) {
            MsgManager.SendMsg ("You don´t have enought cards.");
            return;
        }

        if (GuiManager.coins < GetRequiredPrice ()) {
            MsgManager.SendMsg ("You don´t have enought coins.");
            return;
        }

        // Each setter writes storage and fires its event, so listeners refresh once per step;
        // amount is reduced before level++, so the old level's requirement is the one spent.
        GuiManager.coins -= GetRequiredPrice ();
        amount -= GetRequiredAmount ();
        level++;
        AnalyticsManager.instance.SendEvent("Cards", "Upgrade: " + id, string.Empty, -1);
    }

    public ItemInfo itemOwner;
}
