/*
 * Answers lookups over ItemDB and CollectableGroupsDB. It returns the texture name for an item or
 * for a collectible group, decides which inventory tab an item belongs to from its components, and
 * lists the groups of one kind. It keeps no state of its own, so calls can come in any order once
 * the two databases are injected.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Items;
using UnityDI;
using UnityEngine;

public class ItemsDatabase : IDependent
{
    [Dependency]
    public ItemDB ItemDB { private get; set; }
    
    [Dependency]
    public CollectableGroupsDB CollectableGroupsDB { private get; set; }
    
    public void OnInjected()
    {

    }

    public string GetIconName(string itemName, int star)
    {
        // Logs an error when the item has no texture name but still returns the empty string to
        // the caller.
        string spriteName = ItemDB.GetById(itemName).GetTextureName();
        if (spriteName == string.Empty)
        {
            Debug.LogError("Can't find " + itemName + "!");
        }

        return spriteName;
    }

    public string GetGroupIconName(string id)
    {
        // Groups are matched by Name, and the first match wins.
        CollectibleGroup group = CollectableGroupsDB.CollectibleGroups.FirstOrDefault(x => x.Name == id);

        if (group != null)
        {
            if (group.GroupType == CollectibleGroup.CollectibleGroupType.Familiars)
            {
                // Familiar groups use their third item as the icon, so they need at least three
                // ItemsId entries; plant groups use the first.
                string idName = group.ItemsId[2];
                return ItemDB.GetById(idName).GetTextureName();
            }

            if (group.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
            {
                string idName = group.ItemsId[0];
                return ItemDB.GetById(idName).GetTextureName();
            }
        }

        // Reached for an unknown name and also for a group whose type is neither Familiars nor
        // Plants.
        Debug.LogError("Can't find " + id + "!");

        return string.Empty;
    }

    public InventoryType GetInventoryType(string itemName)
    {
       Item item = ItemDB.GetById(itemName);
       
       FamiliarComponent familiar = item.GetComponent<FamiliarComponent>();
       PlantComponent plant = item.GetComponent<PlantComponent>();
       Inventoriable inventoriable = item.GetComponent<Inventoriable>();

       // Checked in the order Familiar, Plant, Inventoriable, so an item with several of these
       // components gets the first match; an item with none is treated as Texture.
       if (familiar != null)
       {
           return InventoryType.Familiar;
       }
       
       if (plant != null)
       {
           return InventoryType.Plant;
       }
       
       if (inventoriable != null)
       {
           return InventoryType.Item;
       }

       return InventoryType.Texture;

    }

    /// <summary>
    /// Only Familiar and Plant map to group types; every other type gets an empty list, and each
    /// call builds a new list.
    /// </summary>
    public List<CollectibleGroup> GetList(InventoryType inventoryType)
    {
        switch (inventoryType)
        {
            case InventoryType.Familiar:
                return CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Familiars).ToList();
            case InventoryType.Plant:
                return CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Plants).ToList();
            default:
                return new List<CollectibleGroup>();
        }
    }
}
