/*
 * On each enable, checks unlock state and rank held in GuiManager's static data and reports
 * achievements to GameServicesManager.
 */
using UnityEngine;

public class CheckUnlock : MonoBehaviour
{
    void CheckRidersUnlocked(int value = 5)
    {
        bool allRidersUnlocked = true;
        foreach(ItemInfo item in GuiManager.items)
        {
            if (item.itemType == ItemInfo.itemTypes.RIDER && !item.unlocked)
            {
                allRidersUnlocked = false;
                break;
            }
        }
        if(allRidersUnlocked)
        {
        }
    }

    void CheckBikesUnlocked(int value = 0)
    {
        // Starts true and turns false at the first locked bike, so an item list with no bikes
        // still reports the achievement.
        bool allBikesUnlocked = true;

        foreach (ItemInfo item in GuiManager.items)
        {
            if (item.itemType == ItemInfo.itemTypes.BIKE && !item.unlocked)
            {
                allBikesUnlocked = false;
                break;
            }
        }
        
        if(allBikesUnlocked)
        {
           GameServicesManager.instance.ReportAchievement("cars");
        }
    }

    void CheckRankAchievements()
    {
        // Needs at least one stage; rank must be strictly above the last stage's requirement,
        // while the second check only needs 200 or more.
        if(GuiManager.rank > GuiManager.stages[GuiManager.stages.Count - 1].rankRequired)
        {
            GameServicesManager.instance.ReportAchievement("driver");           
        }

        if(GuiManager.rank >= 200)
        {
            GameServicesManager.instance.ReportAchievement("top");
        }
    }    
    
    private void OnEnable()
    {
        CheckRidersUnlocked();
        CheckBikesUnlocked();
        CheckRankAchievements();
    }
}
