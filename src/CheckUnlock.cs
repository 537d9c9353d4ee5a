using UnityEngine;

public class CheckUnlock : MonoBehaviour
{
    void CheckRidersUnlocked(int value = 5)
    {
        bool _ = true;
        foreach(ItemInfo a in GuiManager.items)
        {
            if (a.itemType == ItemInfo.itemTypes.RIDER && !a.unlocked)
            {
                _ = false;
                break;
            }
        }
        if(_)
        {
        }
    }

    /// <summary>
    /// Reports only when no bike is locked, including when items holds no bikes at all.
    /// </summary>
    void CheckBikesUnlocked(int value = 0)
    {
        bool _bike = true;

        foreach (ItemInfo a in GuiManager.items)
        {
            if (a.itemType == ItemInfo.itemTypes.BIKE && !a.unlocked)
            {
                _bike = false;
                break;
            }
        }
        
        if(_bike)
        {
           GameServicesManager.instance.ReportAchievement("cars");
        }
    }

    void CheckRankAchievements()
    {
        // Rank must be strictly above the last stage's rankRequired, and stages must not be empty.
        if(GuiManager.rank > GuiManager.stages[GuiManager.stages.Count - 1].rankRequired)
        {
            GameServicesManager.instance.ReportAchievement("driver");           
        }

        // Inclusive, so a rank of exactly 200 counts.
        if(GuiManager.rank >= 200)
        {
            GameServicesManager.instance.ReportAchievement("top");
        }
    }    
    
    /// <summary>
    /// Runs on every enable, so achievements may be reported again each time.
    /// </summary>
    private void OnEnable()
    {
        CheckRidersUnlocked();
        CheckBikesUnlocked();
        CheckRankAchievements();
    }
}
