/*
 * Keeps the player's and team's names in PlayerPrefs, reading "New Player" and "New Team" until
 * each is set.
 */
using UnityEngine;

public static class PlayerManager {
    public static string playerName {
        get { return PlayerPrefs.GetString ("playerName", "New Player"); }
        set { PlayerPrefs.SetString ("playerName", value); }
    }
    public static string teamName {
        get { return PlayerPrefs.GetString ("teamName", "New Team"); }
        set { PlayerPrefs.SetString ("teamName", value); }
    }
}
