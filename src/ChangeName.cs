/*
 * In the editor, ticking work runs Change once and clears the flag; Change derives each item's id
 * from its name and loads the matching skin texture from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ChangeName : MonoBehaviour
{
    public bool work = false;
    public List<ItemInfo> items;

    private void Update()
    {
        if(work)
        {
            work = false;
            Change();
        }
    }

    void Change()
    {
        foreach (ItemInfo item in items)
        {
            item.id = item.name;

            string skinName = string.Empty;
            string name = item.id.Replace("RiderInfo", string.Empty).Replace("BikeInfo", string.Empty);
            // Needs at least two dot-separated parts: a name of BikeInfo3.2 becomes 3.2, then
            // superbikes_T3_2, loaded from TexSkins/superbikes_T3_2.
            string[] nameSplited = name.Split('.');
            
            if (item.itemType == ItemInfo.itemTypes.BIKE)
            {
                skinName = "superbikes_T" + nameSplited[0] + "_" + nameSplited[1];
            }
            else if (item.itemType == ItemInfo.itemTypes.RIDER)
            {
                skinName = "Piloto_T" + nameSplited[0] + "_" + nameSplited[1];
            }

            item.skinF1 = Resources.Load<Texture>("TexSkins/" + skinName);
        }

        Debug.Log("Cosas cambiaditas IO");
    }
}
