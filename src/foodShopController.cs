/*
 * Runs a shop screen that sells items for bits. Start reads the player's bits, rubies and each
 * item's owned amount, then fills the item panels with icon, localized name, cost and count.
 * buttonPress buys one unit, updates inventory and balance, saves both and refreshes the labels,
 * and closeButton fades back to the street scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class foodShopController : MonoBehaviour
{

    public GameObject fadeOutPrefab;
    public Text[] moneyLabel;
    public Text[] rubyLabel;
    public GameObject[] uiItemList;

    private gameController GC;
    private Inventory inventory;
    public AudioClip buySound;

    [System.Serializable]
    public struct shopItem
    {
        public Sprite icon;
        public new string name;
        public int cost;


        /// <summary>
        /// Fills a panel's first three children with the icon, the raw name and the cost with a "B"
        /// suffix, so cost 30 shows "30B".
        /// </summary>
        public void getItemData(GameObject go)
        {
            go.transform.GetChild(0).GetComponent<Image>().sprite = icon;
            go.transform.GetChild(1).GetComponent<Text>().text      = name;
            go.transform.GetChild(2).GetComponent<Text>().text      = string.Format("{0}B", cost);
        }
    }

    public shopItem[] itemList;
    public List<int> itemCount = new List<int>();


    // Start is called before the first frame update
    void Start()
    {
        GC          =   FindObjectOfType<gameController>();
        inventory   =   FindObjectOfType<Inventory>();

        if(GC != null && inventory != null)
        {
            moneyLabel[0].text  =   GC.bitsAmount.ToString();
            moneyLabel[1].text = GC.bitsAmount.ToString();

            rubyLabel[0].text = GC.rubiesAmount.ToString();
            rubyLabel[1].text = GC.rubiesAmount.ToString();

            // itemCount runs parallel to itemList with one owned amount per item, and it stays
            // empty when the controller or the inventory is missing.
            itemCount.Clear();
            for (int i = 0; i < itemList.Length; i++)
            {
                itemCount.Add(inventory.FindItem(itemList[i].name).amount);
            }
        }

        // The loop runs over uiItemList, so itemList must be at least as long; each raw name is
        // then replaced by its localized string.
        for (int i = 0; i < uiItemList.Length; i++)
        {
            itemList[i].getItemData(uiItemList[i]);
            uiItemList[i].transform.GetChild(1).GetComponent<Text>().text = GC.locales.getLocalizatedString(itemList[i].name, 0);
        }

        for (int i = 0; i < itemCount.Count; i++)
        {
            uiItemList[i].transform.GetChild(3).GetComponent<Text>().text = itemCount[i].ToString();
        }
    }

    private void updateCount()
    {
        moneyLabel[0].text  =   GC.bitsAmount.ToString();
        moneyLabel[1].text = GC.bitsAmount.ToString();

        rubyLabel[0].text = GC.rubiesAmount.ToString();
        rubyLabel[1].text = GC.rubiesAmount.ToString();

        for (int i = 0; i < itemCount.Count; i++)
        {
            uiItemList[i].transform.GetChild(3).GetComponent<Text>().text = itemCount[i].ToString();
        }
    }

    public void closeButton()//UI Close
    {
        GameObject go = Instantiate(fadeOutPrefab, FindObjectOfType<Canvas>().gameObject.transform, false);
        go.GetComponent<FadeOutController>().setSceneName("TestMapStreet");
        go.GetComponent<FadeOutController>().fadeIn = false;
    }

    public void buttonPress(int buttonID)
    {
        if(inventory == null || GC == null)
        {
            return;
        }

        // A purchase needs enough bits and fewer than 50 owned, so the count caps at 50.
        if(GC.bitsAmount >= itemList[buttonID].cost && itemCount[buttonID] < 50)
        {   
            GC.SAC.playSound(buySound, false, false, false);
            GC.bitsAmount -=    itemList[buttonID].cost;

            itemCount[buttonID] =   Mathf.Min(itemCount[buttonID] + 1, 50);

            inventory.AddItem(inventory.FindItemID(itemList[buttonID].name));

            inventory.SaveInventory();
            GC.SaveWorld();
            
            updateCount();
                
        }
    }

}
