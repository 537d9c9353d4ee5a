// Stand-ins for the outside services that the game calls: rewarded video ads (Adman), the app
// store's billing (InAppPurchaseManager), achievements and leaderboards (GameServicesManager) and
// analytics (AnalyticsManager). None is reached here: ads end at once, the store answers unpaid,
// and reports are printed.
using UnityEngine;

public class Adman {
    public static readonly Adman instance = new Adman ();

    public delegate void EventHandler ();
    public static event EventHandler OnGetReward;

    public bool CheckRewardedAdIsReady () {
        return true;
    }

    // The ad ends at once and is rewarded.
    public void ShowRewardedAd () {
        if (OnGetReward != null) OnGetReward ();
    }
}

public class InAppPurchaseManager {
    public static readonly InAppPurchaseManager instance = new InAppPurchaseManager ();

    public delegate void EventHandlerPurchase (bool success, string id);
    public static event EventHandlerPurchase OnFinishedPurchase;

    // The store's answer; only a test's own call may answer paid.
    public static void NotifyFinishedPurchase (bool success, string id) {
        if (OnFinishedPurchase != null) OnFinishedPurchase (success, id);
    }

    public class Product {
        public string Price = string.Empty;
    }

    // No store here, so no prices.
    public Product GetProductById (string id) {
        return new Product ();
    }

    // No store here: every purchase answers unpaid.
    public void Purchase (string id) {
        Debug.Log ("Store: " + id + " not paid");
        NotifyFinishedPurchase (false, id);
    }

    // No store here: nothing to restore.
    public void RestorePurchases () { }
}

public class GameServicesManager {
    public static readonly GameServicesManager instance = new GameServicesManager ();

    public void ReportAchievement (string id) {
        Debug.Log ("Achievement reported: " + id);
    }

    public void SubmitScore (string board, int score) {
        Debug.Log ("Score submitted to " + board + ": " + score);
    }
}

public class AnalyticsManager {
    public static readonly AnalyticsManager instance = new AnalyticsManager ();

    public void SendEvent (string category, string action, string label, int value) {
        Debug.Log ("Analytics: " + category + " / " + action + " / " + label + " / " + value);
    }
}
