/*
 * Drives the living-room inventory panel. It filters the Inventory's items by category into
 * itemsByCategory, lays out that many content buttons in a scroll list, and spawns an item's
 * prefab at the pointer when its button is pressed, then decrements and saves the stored amount.
 * Three toggles hide or restore the pony's hat, cloth and glasses in the ponyTransition state
 * while remembering the last worn index. goBack saves that state and fades out to
 * GC.lastLivingRoom. GC.uiObjectHandler gates spawning: while it is true no further object is
 * spawned, and goBack resets it to false.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class livingRoomController : MonoBehaviour {

    private ponyTransition PTC;

    private Inventory inventory;
    public GameObject fadeOutPrefab;
    private gameController GC;

    /// <summary>
    /// Entries of the current category in inventory order; entry i is shown on contentButtons[i].
    /// </summary>
    public List<Inventory.InventoryItem> itemsByCategory = new List<Inventory.InventoryItem>();

    public int currentCategory;

    /// <summary>
    /// Each toggle sprite pair uses index 0 when the item is worn (index not -1) and index 1 when
    /// it is hidden.
    /// </summary>
    public Sprite[] hatButtonSprites;
    public Image hatButton;

    public Sprite[] clothButtonSprites;
    public Image clothButton;

    public Sprite[] glassButtonSprites;
    public Image glassButton;

    public GameObject contentScroller;
    public GameObject[] contentButtons;

    // Use this for initialization
    void Start() {

        GC = FindObjectOfType<gameController>();

        PTC = FindObjectOfType<ponyTransition>();

        inventory = FindObjectOfType<Inventory>();

        // Runs after inventory is found, since changeCategory reads inventory.inventoryList.
        changeCategory(0);

        // Clears any pending spawn flag so the first button press can spawn at once.
        GC.uiObjectHandler = false;

        if(PTC.currentPonyState.currentHat != -1) {

            hatButton.sprite = hatButtonSprites[0];

        } else {

            hatButton.sprite = hatButtonSprites[1];
        }

        if (PTC.currentPonyState.currentCloth != -1) {

            clothButton.sprite = clothButtonSprites[0];

        } else {

            clothButton.sprite = clothButtonSprites[1];
        }

        if (PTC.currentPonyState.currentGlasses != -1) {

            glassButton.sprite = glassButtonSprites[0];

        } else {

            glassButton.sprite = glassButtonSprites[1];
        }
    }

    private void OnLevelWasLoaded(int level) {

        PTC = FindObjectOfType<ponyTransition>();

        // Every scene load resets the pony's transitionState to 0.
        PTC.currentPonyState.transitionState = 0;

        Debug.Log("TRANSITION HOOK LOADED");

    }

    private void disableList() {

        for (int i = 0; i < contentButtons.Length; i++) {

            contentButtons[i].SetActive(false);
        }
    }

    /// <summary>
    /// Each row is 200 units high; for size 3 the scroller is 600 tall and the buttons sit at y =
    /// -100, -300 and -500, centred in their rows at x 126. size must not exceed
    /// contentButtons.Length.
    /// </summary>
    private void setListSize(int size) {

        contentScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 200 * size);

        for (int i = 0; i < size; i++) {

            contentButtons[i].GetComponent<RectTransform>().localPosition = new Vector3(126, -(100 + 200 * i), 0);
            contentButtons[i].SetActive(true);
        }
    }

    public void showHat() {

        if(PTC != null) {

            if (PTC.currentPonyState.currentHat != -1) {

                // Hiding keeps the worn index in lastSelectedHat so the next press can put it
                // back.
                PTC.currentPonyState.lastSelectedHat = PTC.currentPonyState.currentHat;
                PTC.currentPonyState.currentHat = -1;
                hatButton.sprite = hatButtonSprites[1];

            } else {

                PTC.currentPonyState.currentHat = PTC.currentPonyState.lastSelectedHat;
                hatButton.sprite = hatButtonSprites[0];
            }
        }
    }

    public void showGlasses() {

        if (PTC != null) {

            if (PTC.currentPonyState.currentGlasses != -1) {

                PTC.currentPonyState.lastSelectedGlasses = PTC.currentPonyState.currentGlasses;
                PTC.currentPonyState.currentGlasses = -1;
                glassButton.sprite = glassButtonSprites[1];

            } else {

                PTC.currentPonyState.currentGlasses = PTC.currentPonyState.lastSelectedGlasses;
                glassButton.sprite = glassButtonSprites[0];
            }
        }
    }

    public void showCloth() {

        if (PTC != null) {

            if (PTC.currentPonyState.currentCloth != -1) {

                PTC.currentPonyState.lastSelectedCloth = PTC.currentPonyState.currentCloth;
                PTC.currentPonyState.currentCloth = -1;
                clothButton.sprite = clothButtonSprites[1];

            } else {

                PTC.currentPonyState.currentCloth = PTC.currentPonyState.lastSelectedCloth;
                clothButton.sprite = clothButtonSprites[0];
            }
        }
    }

    public void changeCategory(int newCategory) {

        currentCategory = newCategory;

        // Rebuilt from scratch on each call, so calling it again with the same category refreshes
        // the list after amounts change.
        itemsByCategory.Clear();

        for(int i = 0; i < inventory.inventoryList.Count; i++) {

            if(inventory.inventoryList[i].category == newCategory) {

                itemsByCategory.Add(inventory.inventoryList[i]);
            }
        }

        fillRows();
    }

    private void fillRows() {

        // Hides every button first, so buttons past the new count stay hidden after a shorter
        // list.
        disableList();

        for(int i = 0; i < itemsByCategory.Count; i++) {

            contentButtons[i].GetComponent<Image>().sprite = itemsByCategory[i].icon;
            contentButtons[i].GetComponent<livingRoomButton>().spawnPrefab = itemsByCategory[i].uiSpawnPrefab;
        }

        setListSize(itemsByCategory.Count);
    }

    public void spawnObject(livingRoomButton button) {

        // A true flag means a spawned object is still pending, and presses are ignored.
        if (!GC.uiObjectHandler) {

            Inventory.InventoryItem item = inventory.FindItemByUIPrefab(button.spawnPrefab.name);

            if (item.amount > 0) {

                var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Puts the spawned object on z = 0 instead of the camera's z.
                mousePos.z = 0;

                GC.uiObjectInstance = Instantiate(button.spawnPrefab, mousePos, Quaternion.identity);

                item.amount--;

                // At zero the updated item is written back at its list position and then removed;
                // otherwise it is only written back.
                if(item.amount == 0) {
                    inventory.insertItem(item, inventory.FindItemLID(item));
                    inventory.RemoveItem(item);
                } else {
                    inventory.insertItem(item, inventory.FindItemLID(item));
                }
                inventory.SaveInventory();

                // Re-filters so the buttons show the removed entry or the new amount.
                changeCategory(currentCategory);

                GC.uiObjectHandler = true;
            }
        }
    }

    public void goBack() {

        GC.SAC.playButtonSound();

        GC.uiObjectHandler = false;

        GC.uiObjectInstance = null;

        if(PTC != null) {

            // Saves the pony's transition data and destroys its ponyTransition object before the
            // fade starts.
            PTC.SaveTransitionData();

            Destroy(PTC.gameObject);
        }

        GameObject FadeOut = Instantiate(fadeOutPrefab, FindObjectOfType<Canvas>().gameObject.transform, false);
        FadeOut.GetComponent<FadeOutController>().setSceneName(GC.lastLivingRoom);
        FadeOut.GetComponent<FadeOutController>().fadeIn = false;
    }
}
