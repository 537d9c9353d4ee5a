/*
 * Turns a race finish into rewards. On GuiManager.OnEndGame the position becomes glory points, 3,
 * 2 or 1 for the top three and 0 otherwise, which scale px, coins, hard coins and rank and are
 * kept in currentStars, and a booster pack is rolled from cumulative rates. The game mode decides
 * which parts apply; GetReward stores the pack in the first ready slot or turns it into coins,
 * updates player totals and glory progress, then raises OnGetReward for the UI.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour {
    [System.Serializable]
    public class RewardData {
        public int px;
        public int coins;
        public int hardCoins;
        public int rank;
        public int gloryPoints;
        public BoosterPackInfo pack;
        public bool packSaved;

        public RewardData (int _px, int _coins, int _hardCoins, int _rank, int _gloryPoints, BoosterPackInfo _pack, bool _packSaved = true) {
            px = _px;
            coins = _coins;
            hardCoins = _hardCoins;
            rank = _rank;
            gloryPoints = _gloryPoints;
            pack = _pack;
            packSaved = _packSaved;
        }
    }

    public delegate void EventHandlerRD (RewardData rewardData);
    public static event EventHandlerRD OnGetReward;
    public static void NotifyGetReward (RewardData rewardData) {
        if (OnGetReward != null) {
            OnGetReward (rewardData);
        }
    }

    [Header ("Boosters")]
    public BoosterPackInfo commonPack;
    public BoosterPackInfo rarePack;
    public BoosterPackInfo epicPack;

    [Header ("Rates")]
    public int commonRate;
    public int rareRate;
    public int epicRate;

    [Header ("Factors")]
    public int pxFactor;
    public int coinsFactor;
    public int hardCoinsFactor;
    public int rankFactor;

    public static RewardManager instance;

    private void Awake () {
        instance = this;
    }

    private void OnEnable () {
        GuiManager.OnEndGame += EndGame;
    }

    private void OnDisable () {
        GuiManager.OnEndGame -= EndGame;
    }

    private void EndGame (int pos) {
        int gloryPoints = 0;
        switch (pos) {
            case 1:
                gloryPoints = 3;
                break;
            case 2:
                gloryPoints = 2;
                break;
            case 3:
                gloryPoints = 1;
                break;
            default:
                gloryPoints = 0;
                break;
        }

        CalculateReward (gloryPoints);
    }

    private void CalculateReward (int gloryPoints) {
        currentStars = gloryPoints;

        int px = pxFactor * gloryPoints;
        int coins = coinsFactor * gloryPoints;
        int hardCoins = hardCoinsFactor * gloryPoints;
        // Rank scales with glory points in the top three; a finish outside it (0 points) loses
        // half the rank factor.
        int rank = gloryPoints > 0 ? rankFactor * gloryPoints : (int) (-rankFactor * .5f);

        BoosterPackInfo bpi = null;

        // Int Random.Range excludes 101, so rolls run 1 to 100. Rates are cumulative thresholds:
        // with commonRate 60 and rareRate 90, 1 to 60 gives common, 61 to 90 rare and 91 to 100
        // epic.
        int rateRoll = Random.Range(1,101);
        if(rateRoll > 0 && rateRoll <= commonRate){
            bpi = commonPack;
        }else if(rateRoll > commonRate && rateRoll <= rareRate){
            bpi = rarePack;
        }else if(rateRoll > rareRate && rateRoll <= 100){
            bpi = epicPack;
        }

        RewardData rewardData = null;

        // Championship receives everything; QuickRace only px and coins; any other mode only the
        // glory points.
        if (GuiManager.currentGameMode == GuiManager.GameModes.Championship) {
            rewardData = new RewardData(px, coins, hardCoins, rank, gloryPoints, bpi);
        }else if (GuiManager.currentGameMode == GuiManager.GameModes.QuickRace) {
            rewardData = new RewardData(px, coins, 0, 0, gloryPoints, null);
        }else {
            rewardData = new RewardData(0, 0, 0, 0, gloryPoints, null);
        }
        
        GetReward (rewardData);
    }

    /// <summary>
    /// Set on every race end before the reward is paid; DuplicateRewardSetter and EndPanelSetter
    /// read it afterwards.
    /// </summary>
    public static int currentStars = 0;
    private void GetReward (RewardData rewardData) {
        // A pack goes into the first slot in the Ready state; with no such slot, its valueInCoins
        // is added to the coins instead.
        int coinsForPack = rewardData.pack != null ? rewardData.pack.valueInCoins : 0;
        foreach (SlotManager sm in SlotManager.slotList) {
            if(rewardData.pack == null){
                break;
            }
            if (sm.slotState == SlotManager.SlotStates.Ready) {
                coinsForPack = 0;
                sm.FillSlot (rewardData.pack);
                break;
            }
        }
        // True whenever no coins were added, which also covers having no pack or a pack worth 0
        // coins.
        rewardData.packSaved = coinsForPack == 0;

        GuiManager.coins += rewardData.coins + coinsForPack;
        GuiManager.hardCoins += rewardData.hardCoins;
        GuiManager.rank += rewardData.rank;
        GuiManager.playerPx += rewardData.px;
        // Glory points accumulate only while the glory reward is available and cannot yet be
        // opened.
        if (GloryRewardManager.instance.IsAvailable() && !GloryRewardManager.instance.CanOpen()) {
            GloryRewardManager.instance.gloryPoints += rewardData.gloryPoints;
        }

        NotifyGetReward (rewardData);
    }

}
