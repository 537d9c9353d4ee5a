/*
 * Data asset for one race stage: the scene to load, rank required, lap count (2 by default),
 * mirror flag, difficulty and the items and cards it lists as unlocked; nothing here reads these
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (fileName = "StageInfo", menuName = "CustomScriptables/StageInfo", order = 4)]
public class StageInfo : ScriptableObject {
    public enum Difficulties {
        Easy,
        Medium,
        Hard
    }

    public string id;
    public string stageName;
    public string sceneName;
    public int rankRequired;
    public bool mirrorMode;
    public Sprite icon;
    public Sprite logo;
    public int laps = 2;
    public List<ItemInfo> unlockedItems;
    public List<CardInfo> unlockedCards;
    public Difficulties difficulty;
}
