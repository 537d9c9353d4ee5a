/*
 * Fills the end-of-race panel from two events. GuiManager.OnEndGame shows the finishing position
 * and win or loss, submits the rank as the trophies score and reports the winner achievement for
 * first place. RewardManager.OnGetReward lights the stars and shows only the reward rows that
 * carry something. Continue opens the duplicate-reward panel when any stars were earned, otherwise
 * restores time scale and loads MainMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndPanelSetter : MonoBehaviour {

    [Header("UI References")]
    public GameObject popUp;
    public Text result;
    public Text posText;
    public Text posOrdinal;

    public List<Toggle> stars;

    public GameObject resourcePx;
    public GameObject resourceRank;
    public GameObject resourceCoins;
    public GameObject resourceHardCoins;
    public GameObject resourcePack;
    public Text pxText;
    public Text rankText;
    public Text coinsText;
    public Text hardCoinsText;
    public Text packText;
    public Image packIcon;

    public Button button;

    public GameObject duplicateRewardPanel;

    void Start()
    {
        button.onClick.AddListener(Continue);
    }

    void OnEnable () {
        GuiManager.OnEndGame += SetEndPanel;
        RewardManager.OnGetReward += SetRewards;
    }

    void OnDisable () {
        GuiManager.OnEndGame -= SetEndPanel;
        RewardManager.OnGetReward -= SetRewards;
    }

    #region EndPanel
    void SetEndPanel (int pos) {
        popUp.SetActive (true);
        // The top three count as a win, the same positions that earn glory points in
        // RewardManager.
        result.text = pos <= 3 ? "YOU WIN" : "YOU LOSE";
        posText.text = pos.ToString();
        posOrdinal.text = GetOrdinal(pos);

        GameServicesManager.instance.SubmitScore("trophies", GuiManager.rank);

        if (pos == 1) {
            GameServicesManager.instance.ReportAchievement("winner");
        }
    }

    void SetRewards (RewardManager.RewardData rewardData) {
        SetStars (rewardData.gloryPoints);
        
        resourcePx.SetActive(rewardData.px > 0);
        // Rank can drop after a loss, so the row shows for any nonzero change and the plus sign is
        // added only for gains: +20 or -5.
        resourceRank.SetActive(rewardData.rank != 0);
        resourceCoins.SetActive(rewardData.coins > 0);
        resourceHardCoins.SetActive(rewardData.hardCoins > 0);
        resourcePack.SetActive(rewardData.pack != null);

        pxText.text = "+" + rewardData.px;
        rankText.text = rewardData.rank > 0 ? "+" + rewardData.rank : rewardData.rank.ToString();
        coinsText.text = "+" + rewardData.coins;
        hardCoinsText.text = "+" + rewardData.hardCoins;

        if(rewardData.pack != null)
        {
            packText.text = rewardData.pack.packName;    
            packIcon.sprite = rewardData.pack.icon;  
        }
    }

    void SetStars (int gloryPoints) {
        for (int i = 0; i < stars.Count; i++) {
            // Star i is on when the points exceed i: 2 points light stars 0 and 1.
            stars[i].isOn = gloryPoints > i;
        }
    }

    string GetOrdinal (int pos) {
        // Positions 1 to 3 get st, nd and rd; every other value, zero and negatives included, gets
        // th.
        string ordinalString = string.Empty;
        switch (pos)
        {
            case 1:
                ordinalString = "st";
                break;
            case 2:
                ordinalString = "nd";
                break;
            case 3:
                ordinalString = "rd";
                break;
            default:
                ordinalString = "th";
                break;
        }
        return ordinalString;
    }

    void ButtonAction () {
        // Time scale is restored to 1 so the next scene runs at normal speed.
        Time.timeScale = 1f;
        SceneManager.LoadScene ("MainMenu");
    }

    public void Continue () {

        if (RewardManager.currentStars >= 1) {
            duplicateRewardPanel.SetActive(true);
        } else {
            ButtonAction();
        }
    }

    public void ApplyStats()
    {
        StatsSetter.SetStats();
    }
    #endregion EndPanel
}
