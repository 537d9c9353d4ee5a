using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one stat of the selected items: their base stat plus the levels of their cards of that type.
/// </summary>
public class StatsSetter : MonoBehaviour {
    public CardInfo.cardTypes statType;
    Text myText;

    void Awake () {
        myText = GetComponent<Text> ();
    }

    void OnEnable () {
        SetStat ();
    }

    public static void SetStats () {
        foreach (StatsSetter stats in FindObjectsOfType<StatsSetter> ()) {
            stats.SetStat ();
        }
    }

    void SetStat () {
        int value = 0;
        foreach (ItemInfo item in GuiManager.items) {
            if (!item.selected) continue;
            value += statType == CardInfo.cardTypes.SPEED ? item.speed : statType == CardInfo.cardTypes.BRAKES ? item.brakes : statType == CardInfo.cardTypes.ACCEL ? item.accel : 0;
            foreach (CardInfo card in item.cards) {
                if (card.cardType == statType) {
                    value += card.level;
                }
            }
        }
        myText.text = value.ToString ();
    }
}
