/*
 * Decides whether the glory reward can be taken. The saved gloryPoints must reach pointsToOpen,
 * and the linked ClockManager must have stopped working. Awake publishes the latest instance
 * statically.
 */
using UnityEngine;

public class GloryRewardManager : MonoBehaviour {
    [Header ("Setup")]
    public int pointsToOpen;
    public ClockManager clock;

    public static GloryRewardManager instance;

    //Save
    public int gloryPoints {
        get { return SerializationManager.ReadFileInt ("gloryPoints", 0); }
        set { SerializationManager.SaveFile ("gloryPoints", value); }
    }

    void Awake () {
        instance = this;
    }

    public bool CanOpen () {
        return gloryPoints >= pointsToOpen;
    }

    /// <summary>
    /// Available once the clock's wait is over.
    /// </summary>
    public bool IsAvailable () {
        return !clock.IsWorking ();
    }
}
