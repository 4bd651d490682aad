/*
 * Loads, in Awake, the owned amount of each catalogue item from PlayerPrefs under "inventoryItem_"
 * plus its id, and keeps only the items with a positive amount in inventoryList. Lookups go by
 * name, id or UI prefab name. Because InventoryItem is a struct, every change is made on a copy
 * that must be stored back in the list. SaveInventory writes an amount for every catalogue item, 0
 * for each one not owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned items. The catalogue of all items is set in the inspector; owned amounts are saved per
/// item id.
/// </summary>
public class Inventory : MonoBehaviour
{
    [Serializable]
    public struct InventoryItem
    {
        public int id;
        public string name;
        public int category;
        public Sprite icon;
        public GameObject uiSpawnPrefab;
        public int amount;
    }

    public InventoryItem[] itemCatalogue;
    public List<InventoryItem> inventoryList = new List<InventoryItem>();

    void Awake()
    {
        inventoryList.Clear();
        for (int i = 0; i < itemCatalogue.Length; i++)
        {
            InventoryItem item = itemCatalogue[i];
            item.amount = PlayerPrefs.GetInt(string.Format("inventoryItem_{0}", item.id), 0);
            // Example: an item with id 21 and a saved value of 3 is listed with amount 3; a
            // missing key gives 0 and leaves the item out.
            if (item.amount > 0)
                inventoryList.Add(item);
        }
    }

    /// <summary>
    /// The owned item of that name, or the catalogue's with amount 0 when none is owned.
    /// </summary>
    public InventoryItem FindItem(string name)
    {
        int index = inventoryList.FindIndex(x => x.name == name);
        if (index != -1)
            return inventoryList[index];

        // A name missing from the catalogue as well yields a default item: id 0, null name, amount
        // 0.
        InventoryItem item = Array.Find(itemCatalogue, x => x.name == name);
        item.amount = 0;
        return item;
    }

    /// <summary>
    /// -1 when the catalogue has no item of that name.
    /// </summary>
    public int FindItemID(string name)
    {
        int index = Array.FindIndex(itemCatalogue, x => x.name == name);
        return index == -1 ? -1 : itemCatalogue[index].id;
    }

    public void AddItem(int id)
    {
        AddGroup(id, 1);
    }

    public void AddGroup(int id, int count)
    {
        int index = inventoryList.FindIndex(x => x.id == id);
        if (index != -1)
        {
            // owned is a copy, so the new amount only counts once it is written back.
            InventoryItem owned = inventoryList[index];
            owned.amount += count;
            inventoryList[index] = owned;
            return;
        }

        int catalogueIndex = Array.FindIndex(itemCatalogue, x => x.id == id);
        // An id outside the catalogue is ignored without error.
        if (catalogueIndex != -1)
        {
            InventoryItem item = itemCatalogue[catalogueIndex];
            item.amount = count;
            inventoryList.Add(item);
        }
    }

    public InventoryItem FindItemByUIPrefab(string prefabName)
    {
        return inventoryList.Find(x => x.uiSpawnPrefab != null && x.uiSpawnPrefab.name == prefabName);
    }

    public int FindItemLID(InventoryItem item)
    {
        return inventoryList.FindIndex(x => x.id == item.id);
    }

    public void insertItem(InventoryItem item, int index)
    {
        inventoryList[index] = item;
    }

    public void RemoveItem(InventoryItem item)
    {
        // FindItemLID gives -1 for an item not in the list, and RemoveAt(-1) throws
        // ArgumentOutOfRangeException.
        inventoryList.RemoveAt(FindItemLID(item));
    }

    public void SaveInventory()
    {
        for (int i = 0; i < itemCatalogue.Length; i++)
        {
            PlayerPrefs.SetInt(string.Format("inventoryItem_{0}", itemCatalogue[i].id), FindItem(itemCatalogue[i].name).amount);
        }
        PlayerPrefs.Save();
    }
}
