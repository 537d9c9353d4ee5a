/*
 * Rider or bike asset whose unlocked and selected flags are persisted through SerializationManager
 * by id. Selection is exclusive per item type: SelectItem broadcasts the id on a static event, and
 * every enabled ItemInfo of the same type as the chosen item sets its selected flag to whether
 * that id is its own.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (fileName = "ItemInfo", menuName = "CustomScriptables/ItemInfo", order = 3)]
public class ItemInfo : ScriptableObject {
    public enum itemTypes {
        RIDER,
        BIKE
    }
    public enum unlockModes {
        video,
        softCoins,
        hardCoins,
        purchase
    }

    public delegate void EventHandlerId (string _id);
    public static event EventHandlerId OnSelectItem;
    public static void NotifySelectItem (string _id) {
        if (OnSelectItem != null) {
            OnSelectItem (_id);
        }
    }

    public bool unlocked {
        // An item selected at start counts as unlocked even when unlockedAtStart is false.
        get { return SerializationManager.ReadFileBool(("unlocked_" + id), (unlockedAtStart || selectedAtStart)); }
        set { SerializationManager.SaveFile(("unlocked_" + id), value); }
    }
    public bool selected {
        get { return SerializationManager.ReadFileBool(("selected_" + id), selectedAtStart); }
        set { SerializationManager.SaveFile(("selected_" + id), value); }
    }

    void OnEnable () {
        OnSelectItem += CheckSelectSkin;
    }

    void OnDisable () {
        OnSelectItem -= CheckSelectSkin;
    }

    void CheckSelectSkin (string _id) {
        // Items of the other type keep their selection, so one rider and one bike can be selected
        // at once.
        if (GuiManager.GetItemById (_id).itemType != itemType) return;
        selected = _id == id;
    }

    public void SelectItem () {
        NotifySelectItem (id);
    }

    public string id;
    public string itemName;
    public int index;
    public string key;
    public Texture skinF1;
    public Texture skinRider;
    public Sprite icon;
    public Sprite renderCar;

    public bool selectedAtStart;
    public bool unlockedAtStart;
    public List<unlockModes> unlockBy;
    public PurchaseIds.codes code;
    public int priceInCoins;
    public int priceInHardCoins;

    public itemTypes itemType;
    public List<CardInfo> cards;

    [Header ("Base Stats")]
    [Range (0, 5)] public int speed;
    [Range (0, 5)] public int brakes;
    [Range (0, 5)] public int accel;
}
