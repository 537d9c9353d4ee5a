/*
 * While enabled, applies each opened booster pack by adding its coins, hard coins and per-card
 * amounts to the stored totals.
 */
using UnityEngine;

public class ContentSetter : MonoBehaviour {
    void OnEnable () {
        BoosterPackInfo.OnOpenBoosterPack += SetContent;
    }

    void OnDisable () {
        BoosterPackInfo.OnOpenBoosterPack -= SetContent;
    }

    void SetContent (BoosterPackInfo.ContentInfo content) {
        GuiManager.coins += content.coins;
        GuiManager.hardCoins += content.hardCoins;

        foreach (BoosterPackInfo.CardSetup cs in content.cards) {
            cs.card.amount += cs.amount;
        }
    }

}
