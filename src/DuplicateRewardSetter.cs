/*
 * Offers bigger end-race rewards for watching rewarded videos, one instance per reward type, each
 * linked to a neighbour. A click starts the ad and marks this instance active; the shared
 * Adman.OnGetReward event then pays only the active instance, scaled by stars and videos watched.
 * Once both instances have two videos, the Menu scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DuplicateRewardSetter : MonoBehaviour
{
    public enum rewardTypes
    {
        px,
        coins
    }

    public rewardTypes rewardType;

    [Header("UI References")]
    public Text currentAmount;
    public Button button;

    public DuplicateRewardSetter neighbour;

    bool active;
    [HideInInspector]
    public int amountOfVideos;

    public RewardManager rm;

    void Awake()
    {
        button.onClick.AddListener(ButtonVideoReward);
    }

    void OnEnable()
    {
        SetSkin();
        Adman.OnGetReward += GetVideoReward;
    }

    void OnDisable()
    {
        Adman.OnGetReward -= GetVideoReward;
    }

    void SetSkin()
    {
        if (amountOfVideos <= 0)
        {
            if (rewardType == rewardTypes.coins)
            {
                currentAmount.text = (rm.coinsFactor * RewardManager.currentStars).ToString();
            }
            if (rewardType == rewardTypes.px)
            {
                currentAmount.text = (rm.pxFactor * RewardManager.currentStars).ToString();
            }
            currentAmount.color = Color.white;
        }
        else if (amountOfVideos == 1)
        {
            int amount = 0;
            if (rewardType == rewardTypes.coins)
            {
                // Previews the next payout: the second video pays factor × stars × 2, so a factor
                // of 10 with 3 stars shows 60.
                amount = rm.coinsFactor * RewardManager.currentStars * 2;
            }
            if (rewardType == rewardTypes.px)
            {
                amount = rm.pxFactor * RewardManager.currentStars * 2;
            }
            currentAmount.text = amount.ToString();
            currentAmount.color = Color.green;
        }
        else if (amountOfVideos >= 2)
        {
            gameObject.SetActive(false);
        }
    }

    void ButtonVideoReward()
    {
        // The event is sent before the readiness check, so attempts with no ad shown are recorded
        // too.
        AnalyticsManager.instance.SendEvent("VideoReward", "Duplicate Reward", rewardType.ToString(), amountOfVideos + 1);

        if (!Adman.instance.CheckRewardedAdIsReady()) {
            return;
        }

        // Marks this instance so only the button that started the ad claims the shared reward
        // event; the neighbour's mark from an ad closed unrewarded is cleared.
        neighbour.active = false;
        active = true;
        Adman.instance.ShowRewardedAd();
    }

    void GetVideoReward()
    {
        if (!active)
        {
            return;
        }

        active = false;
        // Incremented before paying, so the first video pays factor × stars and the second twice
        // that: factor 10 with 2 stars pays 20, then 40.
        amountOfVideos++;
        switch (rewardType)
        {
            case rewardTypes.coins:
                GuiManager.coins += rm.coinsFactor * RewardManager.currentStars * amountOfVideos;
                break;
            case rewardTypes.px:
                GuiManager.playerPx += rm.pxFactor * RewardManager.currentStars * amountOfVideos;
                break;
        }

        // Both instances must reach two videos; SetSkin still runs after the load request and
        // hides this panel.
        if (amountOfVideos >= 2 && neighbour.amountOfVideos >= 2)
        {
            SceneManager.LoadScene("Menu");
        }
        SetSkin();
    }
}
