using UnityEngine;
using UnityEngine.UI;

//This script is attached to a prefab that's used in the HatShop scene in the game.
//This script is used to not only select a hat to buy but it also manages opning other categories and randomizing the pony's appearance.
public class hatShopController : MonoBehaviour {

    //These variables are our aforementioned prefabs that the script uses for fading out before switching scenes.
    public GameObject fadeOutPrefab;

    private gameController GC;

    //Variables that we send to the pony actually.
    public int selectedHatID = -1;
    //This variable hold the current page of hat selector.
    public int hatPage;

    public int currentPonyID;

    //These variables define the buy hat/cloth button, the hat cost object that displays how much a hat costs, an object with the hat currency icon that will identify wwhether it's bits or rubies
    //So the user can read out the price, and the sprite list for currency icons, which are loaded from a sprite atlas in the inspector.
    public GameObject buyHatButton;
    public GameObject hatPrice;

    public Image hatPriceIcon;
    public Sprite[] hatPriceIconList;

    //This array defines the icons on the bottom of the screen that can be pressed to select a hat, so we can change their icons to whatever we load in the hat list array
    //in the gameController object.
    public Image[] hatSlots;
	
	//These store the current color of the pony's layers, so we can apply them to the preview pony.
    public Color32 eyesColor = new Color32(255, 0, 0, 255);
    public Color32 bodyColor = new Color32(255, 255, 0, 255);
    public Color32 hairColor = new Color32(255, 0, 0, 255);

    public int currentCategory;

    public GameObject previousPageButton;
    public GameObject nextPageButton;

    public SpriteRenderer mainHairLayer;
    public SpriteRenderer secondHairLayer;

    public SpriteRenderer mainBodyLayer;

    //This is all the layers of the current pony as we manipulate their colors and sprites.
    public SpriteRenderer mainEyesLayer;

    //Current hat/glass sprite
    public SpriteRenderer hatSprite;
    public SpriteRenderer glassSprite;

    //Cloth overlay objects to enable or disable accordingly
    public GameObject shirtBaseLayer;
    public GameObject shirtLeftLayer;
    public GameObject shirtRightLayer;

    public GameObject legsBaseLayer;
    public GameObject legsLeftLayer;
    public GameObject legsRightLayer;

    public AudioClip buySound;

    private void Start() {

        GC = FindObjectOfType<gameController>();

        getPonyColor();

        hatPrice.SetActive(false);
        hatPriceIcon.gameObject.SetActive(false);

        hideSelectors();

        updateIcons();
    }

    //This function is an auxiliary to update hair layers when a new one is selected.
    public void setHairs(int hairID, ref SpriteRenderer backSprite, ref SpriteRenderer frontSprite) {

        // Index 0 of uiOffset and uiScale belongs to the front layer and index 1 to the back
        // layer, so each hair entry needs at least two of each.
        frontSprite.transform.localPosition = GC.hairList[hairID].uiOffset[0];
        backSprite.transform.localPosition = GC.hairList[hairID].uiOffset[1];

        frontSprite.transform.localScale = GC.hairList[hairID].uiScale[0];
        backSprite.transform.localScale = GC.hairList[hairID].uiScale[1];

        frontSprite.sprite = GC.hairList[hairID].mainLayer;

        // Clearing the back sprite when there is no second layer stops a previous hair's back
        // layer from staying visible.
        backSprite.sprite = GC.hairList[hairID].hasSecondLayer ? GC.hairList[hairID].secondLayer : null;

    }

    //This function sets random colors on eyes, hair and main body colors that are kept in memory.
    private void getPonyColor() {

        // Random.Range with int arguments excludes the upper bound, so each channel falls in
        // 0..254 and a full 255 is never rolled. Alpha stays at 255 so the preview pony is always
        // opaque.
        hairColor = new Color32((byte)Random.Range(0, 255), (byte)Random.Range(0, 255), (byte)Random.Range(0, 255), 255);
        bodyColor = new Color32((byte)Random.Range(0, 255), (byte)Random.Range(0, 255), (byte)Random.Range(0, 255), 255);
        eyesColor = new Color32((byte)Random.Range(0, 255), (byte)Random.Range(0, 255), (byte)Random.Range(0, 255), 255);

        updateColor();
    }

    private void updateColor() {

        // Only the main hair layer is tinted; secondHairLayer keeps whatever colour it already
        // has.
        mainHairLayer.color = hairColor;
        mainBodyLayer.color = bodyColor;
        mainEyesLayer.color = eyesColor;
    }

    //This function updates hat icons when the previous or next page are clicked.
    private void updateIcons() {

        if(GC == null) {

            return;
        }

        // Each page shows three slots. The item index is 3 * hatPage + i, so page 2 covers items
        // 6, 7 and 8.
        for (int i = 0; i < 3; i++) {

            //First, we check what category is being selected
            //0: Hats
            //1: Clothes
            //2: Glasses

            //If hats are being viewed, we just change hat icon sprites.
            if(currentCategory == 0) {

                //We also disable cloth sprites
                shirtBaseLayer.SetActive(false);
                shirtLeftLayer.SetActive(false);
                shirtRightLayer.SetActive(false);

                legsBaseLayer.SetActive(false);
                legsLeftLayer.SetActive(false);
                legsRightLayer.SetActive(false);

                //We disable glass sprite jsut in case because glasses are actually just three sprites
                //In three layers: hatSprite, glassSprite and hairSprite.

                glassSprite.gameObject.SetActive(false);
                hatSprite.gameObject.SetActive(true);

                // Slots past the end of the list are hidden. On the last page of a list of seven
                // hats, only slot 0 (item 6) stays visible.
                if (3 * hatPage + i >= GC.hatList.Length) {

                    hatSlots[i].gameObject.SetActive(false);

                } else {

                    // Hat and cloth icons are forced to 100x100, while glasses use SetNativeSize
                    // below. Switching categories therefore needs this reset or a glasses size
                    // would carry over.
                    hatSlots[i].GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
                    hatSlots[i].sprite = GC.hatList[3 * hatPage + i].icon;
                    hatSlots[i].gameObject.SetActive(true);
                }
            }

            //If clothes are being viewed, we update icons accordingly and disable hat/glasses selectors, because cloth don't have icons
            //and they just change the shirt/legs sprite on the pony.
            else if (currentCategory == 1) {

                //We also disable glasses sprite and hat sprite
                glassSprite.gameObject.SetActive(false);
                hatSprite.gameObject.SetActive(false);

                if (3 * hatPage + i >= GC.clothList.Length) {

                    hatSlots[i].gameObject.SetActive(false);

                } else {

                    hatSlots[i].GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
                    hatSlots[i].sprite = GC.clothList[3 * hatPage + i].icon;
                    hatSlots[i].gameObject.SetActive(true);
                }
            }

            //Finally, for the glasses selector, we do the same.
            else if (currentCategory == 2) {

                //We also disable cloth sprites
                shirtBaseLayer.SetActive(false);
                shirtLeftLayer.SetActive(false);
                shirtRightLayer.SetActive(false);

                legsBaseLayer.SetActive(false);
                legsLeftLayer.SetActive(false);
                legsRightLayer.SetActive(false);

                //We load a special sprite for the GUI icon for glasses
                //and then enable/disable the correct layers accordingly.
                glassSprite.gameObject.SetActive(true);
                hatSprite.gameObject.SetActive(false);

                if (3 * hatPage + i >= GC.glassesList.Length) {

                    hatSlots[i].gameObject.SetActive(false);

                } else {

                    hatSlots[i].sprite = GC.glassesList[3 * hatPage + i].guiIcon;
                    hatSlots[i].SetNativeSize();
                    hatSlots[i].gameObject.SetActive(true);
                }
            }
        }
    }

    //This function just disables the selected square, on all slots, in case the user selects a new page
    //so no more than one square can be enabled at a time, which is weird.
    public void hideSelectors() {

        for (int i = 0; i < 3; i++) {

            // Child 0 of each slot is taken to be its selection square.
            hatSlots[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    //This function triggers when the previous page button is clicked, and just update to the previous page
    //including all the things that need to be disabled/enabled when on the first page.
    public void previousPage() {

        // The pre-decrement writes hatPage before Max clamps it, so pressing on page 0 still
        // leaves it at 0.
        hatPage = Mathf.Max(0, --hatPage);

        // The next button is re-enabled unconditionally, because moving back always leaves a later
        // page.
        if (hatPage == 0) {

            previousPageButton.SetActive(false);
        }

        nextPageButton.SetActive(true);

        // A new page clears the selection, so buy never takes an item that wasn't previewed.
        selectedHatID = -1;
        hideSelectors();

        updateIcons();
    }

    //Same as above but for next page.
    public void nextPage() {

        if(GC == null) {

            return;
        }

        if (currentCategory == 0) {

            // With integer division, (Length - 1) / 3 is the last page index: 7 items give pages
            // 0..2, and 6 items give 0..1. An empty list gives -1 / 3 = 0, so hatPage stays at 0.
            hatPage = Mathf.Min((GC.hatList.Length - 1) / 3, ++hatPage);

            if (hatPage == (GC.hatList.Length - 1) / 3) {

                nextPageButton.SetActive(false);
            }

            previousPageButton.SetActive(true);

        } else if (currentCategory == 1) {

            hatPage = Mathf.Min((GC.clothList.Length - 1) / 3, ++hatPage);

            if (hatPage == (GC.clothList.Length - 1) / 3) {

                nextPageButton.SetActive(false);
            }

            previousPageButton.SetActive(true);
        }

        else if (currentCategory == 2) {

            hatPage = Mathf.Min((GC.glassesList.Length - 1) / 3, ++hatPage);

            if (hatPage == (GC.glassesList.Length - 1) / 3) {

                nextPageButton.SetActive(false);
            }

            previousPageButton.SetActive(true);
        }

        selectedHatID = -1;
        hideSelectors();

        updateIcons();
    }

    //This function previews a cloth on the pony, enabling the shirt layers and the pants layers when the cloth has them.
    public void setClothes(int currentCloth) {

        shirtBaseLayer.SetActive(false);
        shirtLeftLayer.SetActive(false);
        shirtRightLayer.SetActive(false);

        legsBaseLayer.SetActive(false);
        legsLeftLayer.SetActive(false);
        legsRightLayer.SetActive(false);

        // An index of -1 only clears the cloth layers and shows nothing.
        if (currentCloth != -1) {

            // overrideBodySorting lifts the shirt to 10050 and the legs to 10090 instead of 9950
            // and 9990. The numbers are in pairs so that legs always sort above the shirt.
            shirtBaseLayer.GetComponent<SpriteRenderer>().sortingOrder = GC.clothList[currentCloth].overrideBodySorting ? 10050 : 9950;
            legsBaseLayer.GetComponent<SpriteRenderer>().sortingOrder = GC.clothList[currentCloth].overrideBodySorting ? 10090 : 9990;

            shirtBaseLayer.GetComponent<SpriteRenderer>().sprite = GC.clothList[currentCloth].shirtBodySprite;
            shirtLeftLayer.GetComponent<SpriteRenderer>().sprite = GC.clothList[currentCloth].shirtHandSprite;
            shirtRightLayer.GetComponent<SpriteRenderer>().sprite = GC.clothList[currentCloth].shirtHandSprite;

            legsBaseLayer.GetComponent<SpriteRenderer>().sprite = GC.clothList[currentCloth].legsBodySprite;
            legsLeftLayer.GetComponent<SpriteRenderer>().sprite = GC.clothList[currentCloth].legsFootSprite;
            legsRightLayer.GetComponent<SpriteRenderer>().sprite = GC.clothList[currentCloth].legsFootSprite;

            shirtBaseLayer.SetActive(true);
            shirtLeftLayer.SetActive(true);
            shirtRightLayer.SetActive(true);

            // The shirt is always shown for a selected cloth, but the legs only when it has pants.
            legsBaseLayer.SetActive(GC.clothList[currentCloth].hasPants);
            legsLeftLayer.SetActive(GC.clothList[currentCloth].hasPants);
            legsRightLayer.SetActive(GC.clothList[currentCloth].hasPants);
        }
    }

    //This function triggers when a hat is selected in the shop.
    //We load the icon jsut to preview the user's hat before buying it, and get the cost for
    //the buy hat button, which will determine if the user can buy the hat with the amount of bits/rubies
    //he owns.
    public void selectHat(int buttonID) {

        if(GC == null) {

            return;
        }

        selectedHatID = buttonID;

        hideSelectors();

        hatSlots[buttonID].transform.GetChild(0).gameObject.SetActive(true);

        // buttonID is a slot (0..2) on the current page, so it is turned into an index into the
        // whole list. The code does not check that this index is in range.
        int realSelectedSlotId = 3 * hatPage + selectedHatID;

        //We first check if the current selected is a hat.
        if (currentCategory == 0) {

            // A stored value of 1 under the category's key marks the item as owned, and then the
            // price and buy button are hidden. A missing key reads as 0, meaning not owned.
            if (PlayerPrefs.GetInt(string.Format("hatState_{0}", realSelectedSlotId), 0) == 1) {

                hatPrice.SetActive(false);
                hatPriceIcon.gameObject.SetActive(false);

                buyHatButton.SetActive(false);

            } else {

                if (GC.hatList[realSelectedSlotId].isRubies) {

                    // Index 1 of hatPriceIconList is the rubies icon and index 0 is bits, so the
                    // array needs both entries.
                    hatPriceIcon.sprite = hatPriceIconList[1];

                } else {

                    hatPriceIcon.sprite = hatPriceIconList[0];
                }

                hatPrice.SetActive(true);
                hatPriceIcon.gameObject.SetActive(true);

                // Children 1 and 2 of hatPrice both get the same cost text.
                hatPrice.transform.GetChild(1).GetComponent<Text>().text = GC.hatList[realSelectedSlotId].cost.ToString();
                hatPrice.transform.GetChild(2).GetComponent<Text>().text = GC.hatList[realSelectedSlotId].cost.ToString();

                buyHatButton.SetActive(true);
            }

            hatSprite.sprite = GC.hatList[realSelectedSlotId].icon;

            hatSprite.transform.localPosition = GC.hatList[realSelectedSlotId].uiOffset;
            hatSprite.transform.localRotation = Quaternion.identity;
            hatSprite.transform.localScale = GC.hatList[realSelectedSlotId].uiScale;

        }

        //And then, if it's clothes
        else if (currentCategory == 1) {

            if (PlayerPrefs.GetInt(string.Format("clothState_{0}", realSelectedSlotId), 0) == 1) {

                hatPrice.SetActive(false);
                hatPriceIcon.gameObject.SetActive(false);

                buyHatButton.SetActive(false);

            } else {

                if (GC.clothList[realSelectedSlotId].isRubies) {

                    hatPriceIcon.sprite = hatPriceIconList[1];

                } else {

                    hatPriceIcon.sprite = hatPriceIconList[0];
                }

                hatPrice.SetActive(true);
                hatPriceIcon.gameObject.SetActive(true);

                hatPrice.transform.GetChild(1).GetComponent<Text>().text = GC.clothList[realSelectedSlotId].cost.ToString();
                hatPrice.transform.GetChild(2).GetComponent<Text>().text = GC.clothList[realSelectedSlotId].cost.ToString();

                buyHatButton.SetActive(true);
            }

            // Clothes are previewed through the cloth layers instead of a single sprite.
            setClothes(realSelectedSlotId);

        }

        //And finally a glass
        else if (currentCategory == 2) {

            if (PlayerPrefs.GetInt(string.Format("glassesState_{0}", realSelectedSlotId), 0) == 1) {

                hatPrice.SetActive(false);
                hatPriceIcon.gameObject.SetActive(false);

                buyHatButton.SetActive(false);

            } else {

                if (GC.glassesList[realSelectedSlotId].isRubies) {

                    hatPriceIcon.sprite = hatPriceIconList[1];

                } else {

                    hatPriceIcon.sprite = hatPriceIconList[0];
                }

                hatPrice.SetActive(true);
                hatPriceIcon.gameObject.SetActive(true);

                hatPrice.transform.GetChild(1).GetComponent<Text>().text = GC.glassesList[realSelectedSlotId].cost.ToString();
                hatPrice.transform.GetChild(2).GetComponent<Text>().text = GC.glassesList[realSelectedSlotId].cost.ToString();

                buyHatButton.SetActive(true);
            }

            glassSprite.sprite = GC.glassesList[realSelectedSlotId].icon;

            glassSprite.transform.localPosition = GC.glassesList[realSelectedSlotId].uiOffset;
            glassSprite.transform.localRotation = Quaternion.identity;
            glassSprite.transform.localScale = GC.glassesList[realSelectedSlotId].uiScale;
        }
    }

    //This function triggers when the buy button is pressed.
    //Verify all the shit explained on the function above, to make sure the user can buy the hat.
    public void buyHat() {

        if (GC != null) {

            // -1 means nothing has been selected yet, so there is nothing to buy.
            if(selectedHatID == -1) {

                return;
            } 

            // This index must be computed the same way as in selectHat so that the purchase
            // matches the previewed item.
            int realSelectedSlotId = 3 * hatPage + selectedHatID;

            if (currentCategory == 0) {

                // An entry with no icon is not purchasable, and pressing buy does nothing.
                if (GC.hatList[realSelectedSlotId].icon == null) {

                    return;
                }

                //Enough currency, subtract it.
                if (GC.hatList[realSelectedSlotId].isRubies) {

                    // Currency is only taken when the full cost is available. If it falls short,
                    // nothing changes and the button stays visible.
                    if (GC.rubiesAmount >= GC.hatList[realSelectedSlotId].cost) {

                        GC.rubiesAmount -= GC.hatList[realSelectedSlotId].cost;
                        // The item is marked open in the game controller before SaveWorld, so that
                        // the save includes it.
                        GC.openedHats[realSelectedSlotId] = 1;

                        GC.SAC.playSound(buySound);

                        GC.SaveWorld();

                        buyHatButton.SetActive(false);
                        hatPrice.SetActive(false);
                        hatPriceIcon.gameObject.SetActive(false);

                    }
                } else {

                    if (GC.bitsAmount >= GC.hatList[realSelectedSlotId].cost) {

                        GC.bitsAmount -= GC.hatList[realSelectedSlotId].cost;
                        GC.openedHats[realSelectedSlotId] = 1;

                        GC.SAC.playSound(buySound);

                        GC.SaveWorld();

                        buyHatButton.SetActive(false);
                        hatPrice.SetActive(false);
                        hatPriceIcon.gameObject.SetActive(false);

                    }
                }

            } else if (currentCategory == 1) {

                if (GC.clothList[realSelectedSlotId].icon == null) {

                    return;
                }

                //Enough currency, subtract it.
                if (GC.clothList[realSelectedSlotId].isRubies) {

                    if (GC.rubiesAmount >= GC.clothList[realSelectedSlotId].cost) {

                        GC.rubiesAmount -= GC.clothList[realSelectedSlotId].cost;
                        GC.openedClothes[realSelectedSlotId] = 1;

                        GC.SAC.playSound(buySound);

                        GC.SaveWorld();

                        buyHatButton.SetActive(false);
                        hatPrice.SetActive(false);
                        hatPriceIcon.gameObject.SetActive(false);

                    }
                } else {

                    if (GC.bitsAmount >= GC.clothList[realSelectedSlotId].cost) {

                        GC.bitsAmount -= GC.clothList[realSelectedSlotId].cost;
                        GC.openedClothes[realSelectedSlotId] = 1;

                        GC.SAC.playSound(buySound);

                        GC.SaveWorld();

                        buyHatButton.SetActive(false);
                        hatPrice.SetActive(false);
                        hatPriceIcon.gameObject.SetActive(false);

                    }
                }

            } else if (currentCategory == 2) {

                if (GC.glassesList[realSelectedSlotId].icon == null) {

                    return;
                }

                //Enough currency, subtract it.
                if (GC.glassesList[realSelectedSlotId].isRubies) {

                    if (GC.rubiesAmount >= GC.glassesList[realSelectedSlotId].cost) {

                        GC.rubiesAmount -= GC.glassesList[realSelectedSlotId].cost;
                        GC.openedGlasses[realSelectedSlotId] = 1;

                        GC.SAC.playSound(buySound);

                        GC.SaveWorld();

                        buyHatButton.SetActive(false);
                        hatPrice.SetActive(false);
                        hatPriceIcon.gameObject.SetActive(false);

                    }
                } else {

                    if (GC.bitsAmount >= GC.glassesList[realSelectedSlotId].cost) {

                        GC.bitsAmount -= GC.glassesList[realSelectedSlotId].cost;
                        GC.openedGlasses[realSelectedSlotId] = 1;

                        GC.SAC.playSound(buySound);

                        GC.SaveWorld();

                        buyHatButton.SetActive(false);
                        hatPrice.SetActive(false);
                        hatPriceIcon.gameObject.SetActive(false);

                    }
                }
            }
        }
    }

    //This function triggers when any of the three tabs (hats, clothes, glasses) is pressed to change the current category.
    //This function will behave differently depending on the category we change to. Also updates icons in the list for the selector squares.
    public void selectCategory(int newCategory) {

        // Switching category resets to page 0, with its page buttons, and selects slot 0, so the
        // price panel always reflects an item from the new list.
        currentCategory = newCategory;

        hatPage = 0;
        selectedHatID = 0;

        previousPageButton.SetActive(false);
        nextPageButton.SetActive(true);

        // selectHat runs before updateIcons, so it indexes the new list at page 0 while the icons
        // still show the old one.
        selectHat(0);
        updateIcons();
    }

    //This function triggers when the back button is pressed and switches to the street scene.
    public void exitClick() {

        //We need to instantiate the transition prefab, set that we are leaving to a certain scene and trigger it.
        GameObject FadeOut = Instantiate(fadeOutPrefab, FindObjectOfType<Canvas>().gameObject.transform, false);
        // The fade prefab loads the named scene when it finishes, and fadeIn = false makes it play
        // as a fade-out.
        FadeOut.GetComponent<FadeOutController>().setSceneName("TestMapStreet");
        FadeOut.GetComponent<FadeOutController>().fadeIn = false;
    }
}
