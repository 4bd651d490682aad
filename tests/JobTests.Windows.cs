/*
 * Exercises the game's windows end to end: the pony living room, post box, cloth picker, reset
 * confirmation, HUD buttons, daily reward, cure-plant event, pony creation and world saving. Most
 * tests seed PlayerPrefs and load a scene with Room. Some pass a setup callback that adds the
 * objects under test. They then call public handlers and assert on components and saved keys.
 * Values written in one load are checked again after a second Room or a Restart, so PlayerPrefs
 * carry state between loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;

public partial class JobTests
{
    /// <summary>
    /// Setup callback for PonyRoom. It gives the first two catalogue entries spawnable prefabs and
    /// adds a visitor ponyTransition. It wires a livingRoomController with two-sprite button arrays
    /// and three content rows, each with an Image and a livingRoomButton. Three rows against two
    /// items in category 0 let the test see an unused row hidden.
    /// </summary>
    livingRoomController BuildPonyRoom()
    {
        Inventory inventory = Find<Inventory>();
        inventory.itemCatalogue[0].uiSpawnPrefab = Host.Prefab(Make("Apple Toy"));
        inventory.itemCatalogue[1].uiSpawnPrefab = Host.Prefab(Make("Carrot Toy"));
        Make("Visitor").AddComponent<ponyTransition>();

        livingRoomController room = Make("Room").AddComponent<livingRoomController>();
        room.fadeOutPrefab = FadePrefab();
        // The three category buttons share one array. Index 0 is the sprite expected before a
        // toggle and index 1 after showHat; both are compared by reference.
        room.hatButtonSprites = room.clothButtonSprites = room.glassButtonSprites = new[] { new Sprite(), new Sprite() };
        room.hatButton = Make("Hat", room.gameObject).AddComponent<Image>();
        room.clothButton = Make("Cloth", room.gameObject).AddComponent<Image>();
        room.glassButton = Make("Glasses", room.gameObject).AddComponent<Image>();
        room.contentScroller = Make("Scroller", room.gameObject);
        room.contentButtons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            room.contentButtons[i] = Make("Row", room.contentScroller);
            room.contentButtons[i].AddComponent<Image>();
            room.contentButtons[i].AddComponent<livingRoomButton>();
        }
        return room;
    }

    [Fact]
    public void PonyRoom()
    {
        // Seeds counts: two of item 1 and one of item 2 for category 0, and five of item 21 for
        // category 1. Spawning one apple later takes item 1 from 2 to 1.
        PlayerPrefs.SetInt("inventoryItem_1", 2);
        PlayerPrefs.SetInt("inventoryItem_2", 1);
        PlayerPrefs.SetInt("inventoryItem_21", 5);
        // Saves a pony in slot 0 with hat 2 and hair 1 before the living room loads. The visitor
        // starts from these values, and lastSelectedHat_0 later keeps the 2.
        ponyController PC = NewPony(Room());
        PC.currentPonyState.currentHat = 2;
        PC.currentPonyState.currentHair = 1;
        PC.saveState(0);
        gameController GC = Room(() => BuildPonyRoom());
        livingRoomController room = Find<livingRoomController>();
        Assert.Same(room.hatButtonSprites[0], room.hatButton.sprite);
        // Category 0 holds items 1 and 2, so only the first two of the three rows are filled and
        // the third is hidden.
        Assert.Equal(2, room.itemsByCategory.Count);
        Assert.False(room.contentButtons[2].activeSelf);
        room.changeCategory(1);
        Assert.Equal("herb21", room.itemsByCategory[0].name);

        room.changeCategory(0);
        // The spawned UI object is expected at Input.mousePosition, so (3, 4, 0) is checked on the
        // instance, and one apple is used up, 2 becoming 1.
        Input.mousePosition = new Vector3(3f, 4f, 0f);
        room.spawnObject(room.contentButtons[0].GetComponent<livingRoomButton>());
        Assert.Equal(new Vector3(3f, 4f, 0f), GC.uiObjectInstance.transform.position);
        Assert.Equal(1, Find<Inventory>().FindItem("apple").amount);
        // With uiObjectHandler cleared, spawning the single carrot uses it up and drops it from
        // the category, leaving only the apple.
        GC.uiObjectHandler = false;
        room.spawnObject(room.contentButtons[1].GetComponent<livingRoomButton>());
        Assert.Single(room.itemsByCategory);

        ponyTransition visitor = Find<ponyTransition>();
        // Each showHat call toggles the visitor's hat. The first call takes it off (-1) and swaps
        // in sprite 1. After three calls it is off again, which goBack saves as currentHat_0 -1,
        // while lastSelectedHat_0 keeps 2.
        room.showHat();
        Assert.Equal(-1, visitor.currentPonyState.currentHat);
        Assert.Same(room.hatButtonSprites[1], room.hatButton.sprite);
        room.showHat();
        room.showHat();
        room.goBack();
        Assert.Equal(-1, PlayerPrefs.GetInt("currentHat_0"));
        Assert.Equal(2, PlayerPrefs.GetInt("lastSelectedHat_0"));
        // After goBack and 140 frames, Unity's == reports the destroyed room as null and
        // LeftLivingRoom is active. The apple count stays 1, so the spawn's use was kept. The pony
        // reloads with hair 1, no hat and blue hair.
        Frames(140);
        Assert.True(room == null);
        Assert.Equal("LeftLivingRoom", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Find<Inventory>().FindItem("apple").amount);
        PC = Find<ponyController>();
        Assert.Equal(1, PC.currentPonyState.currentHair);
        Assert.Equal(-1, PC.currentPonyState.currentHat);
        Assert.Equal(new Color32(0, 0, 255, 255), PC.currentPonyState.ponyHairColor);
    }

    [Fact]
    public void PostBox()
    {
        Room(() =>
        {
            uiController UIC = Find<uiController>();
            UIC.followPonyWindow = Make("Follow Pony", Hud);
            UIC.followPonyWindow.AddComponent<uiFollowPony>();
            UIC.cureShopLayer = Make("Cure Shop", Hud, false);
            Make("Post").AddComponent<postController>();
        });
        // onClick hides the follow-pony window and shows the cure shop layer, which was created
        // inactive.
        Find<postController>().onClick();
        Assert.False(Find<uiController>().followPonyWindow.activeSelf);
        Assert.True(Find<uiController>().cureShopLayer.activeSelf);
    }

    [Fact]
    public void ClothWindow()
    {
        // Marks cloth 1 as opened before loading. The window then draws button 1 with cloth 1's
        // icon and the selected background, since the pony wears cloth 1, while button 2 stays
        // hidden.
        PlayerPrefs.SetInt("clothState_1", 1);
        gameController GC = Room();
        ponyController PC = NewPony(GC);
        PC.currentPonyState.currentCloth = 1;
        uiClothSelectionWindow window = Find<uiController>().clothSelectionWindow.GetComponent<uiClothSelectionWindow>();
        Find<uiController>().customPressed();
        PC.gameObject.SendMessage("OnMouseDown");
        window.gameObject.SetActive(true);
        Image icon = window.buttons[1].transform.GetChild(1).GetComponent<Image>();
        Assert.Same(GC.clothList[1].icon, icon.sprite);
        Assert.Same(window.selectedBackground, window.buttons[1].transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.False(window.buttons[2].activeSelf);

        // Clicking button 0's icon saves currentCloth_0 as -1. Clicking cloth 1's icon sets the
        // pony's cloth back to 1 and saves it.
        window.buttonClick(window.buttons[0].transform.GetChild(1).GetComponent<Image>());
        Assert.Equal(-1, PlayerPrefs.GetInt("currentCloth_0"));
        window.buttonClick(icon);
        Assert.Equal(1, window.PC.currentPonyState.currentCloth);
        Assert.Equal(1, PlayerPrefs.GetInt("currentCloth_0"));
    }

    [Fact]
    public void Reset()
    {
        PlayerPrefs.SetInt("bitsAmount", 500);
        PlayerPrefs.SetInt("inventoryItem_21", 5);
        GameObject settings = null;
        // Builds a confirm window bound to the settings object under a caller name. The lambda
        // reads settings when it is called, after Room's setup has assigned it, not when it is
        // defined.
        Func<string, uiConfirmWindow> window = name =>
        {
            uiConfirmWindow confirm = Make("Confirm").AddComponent<uiConfirmWindow>();
            confirm.instigator = settings;
            confirm.instigator_name = name;
            return confirm;
        };
        gameController GC = Room(() => settings = Make("Settings", Hud, false));
        NewPony(GC);
        // isDailyRewardShowed still reads false after DailyShow in this load; the confirmed reset
        // below sets it true.
        Find<uiController>().DailyShow();
        Assert.False(GC.isDailyRewardShowed);

        // A confirm named "shop window" survives both Confirm and Cancel and leaves settings
        // hidden. The later cases use the "settings window" name.
        uiConfirmWindow other = window("shop window");
        Frames(1);
        other.Confirm();
        other.Cancel();
        Assert.False(other == null || settings.activeSelf);

        // Cancel on a settings confirm destroys it and shows settings again. The balance then
        // reads 600, which is 100 above the seeded 500.
        uiConfirmWindow cancel = window("settings window");
        Frames(1);
        cancel.Cancel();
        Assert.True(cancel == null && settings.activeSelf);
        Assert.Equal(600, PlayerPrefs.GetInt("bitsAmount"));

        settings.SetActive(false);
        // Confirm resets progress: the bitsAmount key is deleted, the balance drops to 0 and the
        // daily reward counts as shown. After two frames the label reads 0. The cure event yields
        // 10 of herb21 rather than the old 5, and a new pony gets id 0 as the only one.
        uiConfirmWindow confirm = window("settings window");
        Frames(1);
        confirm.Confirm();
        Assert.True(confirm == null && settings.activeSelf);
        Assert.False(PlayerPrefs.HasKey("bitsAmount"));
        Assert.Equal(0, GC.bitsAmount);
        Assert.True(GC.isDailyRewardShowed);

        Frames(2);
        Assert.Equal("0", Find<uiController>().labels[0].text.GetComponent<Text>().text);
        Find<uiController>().CureEventShow();
        Assert.Equal(10, PlayerPrefs.GetInt("inventoryItem_21"));
        Assert.Equal(0, NewPony(Find<gameController>()).currentPonyState.idValue);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ponyController>());
    }

    [Fact]
    public void HUD()
    {
        // Adds the layers the HUD handlers switch on, all inactive. It also adds an inactive Wall
        // Tools under an active group, because GameObject.Find returns only active objects and so
        // can show when it appears.
        gameController GC = Room(() =>
        {
            uiController UIC = Find<uiController>();
            GameObject hud = Make("Layers", Hud);
            UIC.cureShopLayer = Make("Cure Shop", hud, false);
            UIC.inventoryLayer = Make("Inventory", hud, false);
            UIC.giftWindow = Make("Gift", hud, false);
            UIC.rateusWindow = Make("Rate", hud, false);
            UIC.mapLayer = Make("Map", hud, false);
            UIC.gameMenuLayer = Make("Pause", hud, false);
            UIC.ponySelectorLayer = Make("Pony Selector", hud, false);
            UIC.zoomInButton = Make("Zoom In", hud, false);
            UIC.zoomOutButton = Make("Zoom Out", hud, false);
            UIC.customButtons = new[] { Make("Wall", hud, false).AddComponent<Button>() };
            Make("Wall Tools", Make("Custom Buttons Group", hud), false);
        });
        uiController UIC = Find<uiController>();
        Find<cameraController>().customFollowMode = true;
        Assert.Equal("0", UIC.labels[0].text.GetComponent<Text>().text);
        // Each handler is invoked by name through SendMessage. The next loop expects ten objects
        // active for nine messages, including both zoom buttons and the Canvas's second child.
        foreach (string press in new[] { "cureShopPressed", "InventoryPressed", "createPonyPressed", "giftWindowPressed", "showRateWindow", "mapButtonPressed", "pauseButtonPressed", "statsButtonPressed", "zoomMenuPressed" })
            UIC.gameObject.SendMessage(press);
        foreach (GameObject layer in new[] { UIC.cureShopLayer, UIC.inventoryLayer, UIC.createPonyLayer, UIC.giftWindow, UIC.rateusWindow, UIC.mapLayer, UIC.gameMenuLayer, GameObject.Find("Canvas").transform.GetChild(1).gameObject, UIC.zoomInButton, UIC.zoomOutButton })
            Assert.True(layer.activeSelf);

        UIC.customPressed();
        Assert.True(GC.isCustomPressed && UIC.customButtons[0].gameObject.activeSelf);
        // ponySelectorPressed toggles its layer, and the second press also clears the camera's
        // customFollowMode set above.
        UIC.ponySelectorPressed();
        Assert.True(UIC.ponySelectorLayer.activeSelf);
        UIC.ponySelectorPressed();
        Assert.False(UIC.ponySelectorLayer.activeSelf || Find<cameraController>().customFollowMode);

        // customWallPressed raises its flag, shows the second camera and Wall Tools, and hides the
        // custom buttons. customItemsPressed then raises its own flag and clears isCustomPressed.
        UIC.customWallPressed();
        Assert.True(GC.isCustomWallPressed && UIC.secondCamera.activeSelf && GameObject.Find("Wall Tools") != null);
        Assert.False(UIC.customButtons[0].gameObject.activeSelf);
        UIC.customItemsPressed();
        Assert.True(GC.isCustomItemsPressed && !GC.isCustomPressed);

        // A field of view of 90 is back to 60 after one frame on both the main and the second
        // camera.
        Camera.main.fieldOfView = 90f;
        Frames(1);
        Assert.Equal(60f, Camera.main.fieldOfView);
        Assert.Equal(60f, UIC.secondCamera.GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void DailyReward()
    {
        // Covers three days in a row. Each pass restarts and loads the room, expecting slot day
        // marked with sprite 1 and locale entry 76 + day shown. Claiming closes the window, and
        // the balance reaches 100, 350 and 850, growing by 100, 250 and 500. A second load the
        // same day has no window. lastRewardDay is then set to an earlier day and saved, so the
        // next pass counts as a new day.
        for (int day = 0; day < 3; day++)
        {
            Restart();
            Room();
            uiDailyReward window = Find<uiDailyReward>();
            Assert.Same(window.slotSpriteList[1], window.slots[day].sprite);
            Assert.Equal(Find<localeLoader>().locale[76 + day], window.textFields[5].text);
            Find<uiController>().DailyShow();
            Frames(1);
            Assert.False(window.gameObject.activeSelf);
            Assert.Equal(new[] { 100, 350, 850 }[day], PlayerPrefs.GetInt("bitsAmount"));

            Restart();
            Room();
            Assert.Null(Find<uiDailyReward>());
            PlayerPrefs.SetString("lastRewardDay", "2000-01-01");
            PlayerPrefs.Save();
        }
    }

    [Fact]
    public void CurePlantEvent()
    {
        // The event layer is shown on first load. CureEventShow gives 10 of each of the seven
        // herbs 21 to 27 and hides the layer. A reload without a day change keeps it hidden, and
        // after lastRewardDay moves to an earlier day the next load shows it again.
        Room();
        Assert.True(Find<uiController>().cureEventLayer.activeSelf);
        Find<uiController>().CureEventShow();
        for (int id = 21; id <= 27; id++)
            Assert.Equal(10, PlayerPrefs.GetInt("inventoryItem_" + id));
        Assert.Equal(10, Find<Inventory>().FindItem("herb27").amount);
        Assert.False(Find<uiController>().cureEventLayer.activeSelf);

        Room();
        Assert.False(Find<uiController>().cureEventLayer.activeSelf);
        PlayerPrefs.SetString("lastRewardDay", "2000-01-01");
        Room();
        Assert.True(Find<uiController>().cureEventLayer.activeSelf);
    }

    [Fact]
    public void CreatePony()
    {
        // Starting from 1500, confirming spends 1000 and leaves 500. At 500 the reopened window's
        // confirm button stays hidden after a frame.
        PlayerPrefs.SetInt("bitsAmount", 1500);
        // The selector gets a button prefab, so a created pony adds one child to it.
        gameController GC = Room(() => Make("Selector").AddComponent<uiSelectPonyModule>().buttonPrefab = Host.Prefab(Make("Pony Button")));
        Find<uiController>().createPonyPressed();
        uiCreatePonyWindow window = Find<uiCreatePonyWindow>();
        Assert.Equal((Color)window.hairColor, window.hairPart.color);
        Frames(1);
        Assert.True(window.confirmButton.activeSelf);

        window.confirmPressed();
        Assert.Equal(500, GC.bitsAmount);
        Assert.Equal("500", Find<uiController>().labels[0].text.GetComponent<Text>().text);
        ponyController PC = GC.poniesList[0].GetComponent<ponyController>();
        Assert.Equal(window.bodyColor, PC.currentPonyState.ponyBodyColor);
        // The new pony is saved in slot 0 with layer 3, and each body colour channel goes under
        // its own key.
        Assert.Equal(3, PlayerPrefs.GetInt("ponyLayer_0"));
        Assert.Equal(window.bodyColor.g, PlayerPrefs.GetInt("ponyBodyColor_g_0"));
        Assert.Equal(1, Find<uiSelectPonyModule>().transform.childCount);
        Assert.False(window.gameObject.activeSelf);

        Find<uiController>().createPonyPressed();
        Frames(1);
        Assert.False(window.confirmButton.activeSelf);
        window.cancelPressed();
        Assert.False(window.gameObject.activeSelf);

        // After Restart the balance of 500 left by the purchase is loaded again.
        Restart();
        Assert.Equal(500, Room().bitsAmount);
    }

    [Fact]
    public void SavedWorld()
    {
        // SaveWorld saves the world values and one pony. The extra item 2, read back as one
        // carrot, is saved separately by SaveInventory. The loop checks everything once on a
        // reload in the same session and once after Restart.
        gameController GC = Room();
        GC.bitsAmount = 70;
        GC.rubiesAmount = 3;
        GC.openedGlasses[1] = 1;
        NewPony(GC);
        GC.SaveWorld();
        Find<Inventory>().AddItem(2);
        Find<Inventory>().SaveInventory();

        for (int run = 0; run < 2; run++)
        {
            GC = Room();
            Assert.Equal(70, GC.bitsAmount);
            Assert.Equal(3, GC.rubiesAmount);
            Assert.Equal(1, GC.openedGlasses[1]);
            Assert.Single(GC.poniesList);
            Assert.Equal(1, Find<Inventory>().FindItem("carrot").amount);
            Restart();
        }
    }
}
