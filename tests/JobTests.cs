/*
 * Drives the game's main flows from the player's side: launch consent, ads, fades, sound, pony
 * customisation, door and lift transitions, shops and tutorial hints. Scenes load through Room, or
 * through Load with builders registered in the scenes dictionary. Setup callbacks, or the help
 * field, hand the built objects to the test body. Unity messages such as OnMouseDown or
 * OnTriggerEnter2D are sent by name to stand for input. Frames is called before asserts that
 * depend on later frames.
 */
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;

/// <summary>One test a job of the game, each run from its start.</summary>
public partial class JobTests : GameTest
{
    [Fact]
    public void ConsentAtFirstLaunch()
    {
        // Registers the Loading builder before Load. On first launch the consent object shows
        // while the menu stays hidden.
        scenes["Loading"] = BuildLoading;
        Load("Loading");
        loading start = Find<loading>();
        GDPR gdpr = Find<GDPR>();
        Assert.True(start.GDPRObject.activeSelf);
        Assert.False(start.menuObject.activeSelf);

        // Accepting stores result_gdpr as 1 and shows the yes layer. Closing then expects rewarded
        // video loaded, consent given and the menu shown. After Restart the stored answer skips
        // the consent screen.
        gdpr.yesButtonPressed();
        Assert.Equal(1, PlayerPrefs.GetInt("result_gdpr"));
        Assert.True(gdpr.yesLayer.activeSelf);
        gdpr.closePressed();
        Assert.True(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) && Appodeal.hasConsent);
        Assert.True(start.menuObject.activeSelf);

        Restart();
        Load("Loading");
        Assert.False(Find<loading>().GDPRObject.activeSelf);
        Assert.True(Find<loading>().menuObject.activeSelf);
    }

    [Fact]
    public void RewardedVideo()
    {
        // A rewarded press grants 2 rubies, which are saved and shown on the second label.
        // rewardButtonClick grants 2 more, for a total of 4. adC.init is called before the press.
        gameController GC = Room(() => Make("Video").AddComponent<uiADButton>());
        GC.adC.init();
        Find<uiADButton>().onPressed();
        Assert.Equal(2, GC.rubiesAmount);
        Assert.Equal(2, PlayerPrefs.GetInt("rubiesAmount"));
        Assert.Equal("2", Find<uiController>().labels[1].text.GetComponent<Text>().text);

        Find<uiController>().rewardButtonClick();
        Assert.Equal(4, GC.rubiesAmount);
    }

    [Fact]
    public void InterstitialAndBanner()
    {
        RectTransform bar = null;
        // The setup lambda assigns bar while building the mover, so the test body can read the
        // moved element afterwards.
        gameController GC = Room(() => Make("Mover").AddComponent<uiMovementModule>().elements = new[] { bar = (RectTransform)Make("Top Bar").transform });
        GC.adC.init();
        GC.adC.showInterstitial();
        Assert.Contains(Appodeal.INTERSTITIAL, Appodeal.shown);

        // At 320 dpi, showing the banner moves the bar to y -100 and sets isMovementTriggered. Two
        // hides bring it back to 0 rather than +100, so a repeated hide does not move it twice.
        Screen.dpi = 320f;
        GC.adC.showBanner();
        Assert.Equal(-100f, bar.localPosition.y);
        Assert.True(GC.adC.isMovementTriggered);
        GC.adC.hideBanner();
        GC.adC.hideBanner();
        Assert.Equal(0f, bar.localPosition.y);
    }

    [Fact]
    public void Fades()
    {
        gameController GC = Room();
        // A fade-in instance is gone within 130 frames. A plain one stays at full alpha after 200
        // frames and, with no scene name set, leaves LeftLivingRoom active.
        GameObject fadeIn = Object.Instantiate(FadePrefab(), Hud.transform, false);
        fadeIn.GetComponent<FadeOutController>().fadeIn = true;
        Frames(130);
        Assert.True(fadeIn == null);

        FadeOutController stays = Object.Instantiate(FadePrefab(), Hud.transform, false).GetComponent<FadeOutController>();
        Frames(200);
        Assert.Equal(1f, stays.fadeOutLayer.color.a);
        Assert.Equal("LeftLivingRoom", SceneManager.GetActiveScene().name);

        // Giving the finished fade a scene name loads that scene within two frames and stops the
        // playing music.
        GC.MAC.playMusic(new AudioClip(), true);
        stays.setSceneName("TestMapStreet");
        Frames(2);
        Assert.Equal("TestMapStreet", SceneManager.GetActiveScene().name);
        Assert.False(GC.MAC.isPlayed());
    }

    [Fact]
    public void SoundAndMusic()
    {
        AudioClip bell = new AudioClip();
        // The room is loaded twice, the second time with an audioList whose only sample is named
        // bell.
        Room();
        gameController GC = Room(() =>
        {
            audioList list = Make("Samples").AddComponent<audioList>();
            list.samples = new[] { new audioList.AudioSample { name = "bell", clip = bell } };
        });
        GC.SAC.buttonClickSound = new AudioClip();
        GC.SAC.bedTransitionSound = new AudioClip();
        GC.SAC.playButtonSound();
        Assert.Same(GC.SAC.buttonClickSound, GC.SAC.getCurrentClip());
        GC.SAC.playTransitionSound(true);
        Assert.Same(GC.SAC.bedTransitionSound, GC.SAC.getCurrentClip());
        // An unknown name such as drum plays nothing, leaving bell as the current clip.
        Find<audioList>().playSoundByName("bell");
        Assert.Same(bell, GC.SAC.getCurrentClip());
        Find<audioList>().playSoundByName("drum");
        Assert.Same(bell, GC.SAC.getCurrentClip());

        // With musicEnabled or soundEnabled at 0, playing sets the matching AudioSource volume to
        // 0.
        GC.musicEnabled = 0;
        GC.MAC.playMusic(bell, true);
        Assert.Equal(0f, GC.MAC.GetComponent<AudioSource>().volume);
        GC.soundEnabled = 0;
        GC.SAC.playButtonSound();
        Assert.Equal(0f, GC.SAC.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void PonyCustomisation()
    {
        // Outside custom mode a click makes the pony draggable. After customPressed the same click
        // opens the customisation panel instead, locks the camera and clears draggablePony.
        gameController GC = Room();
        ponyController PC = NewPony(GC), other = NewPony(GC);
        PC.transform.position = new Vector3(-2f, 0f, 0f);
        PC.gameObject.SendMessage("OnMouseDown");
        Assert.Same(PC.gameObject, GC.draggablePony);
        PC.gameObject.SendMessage("OnMouseUp");
        Find<uiController>().customPressed();
        PC.gameObject.SendMessage("OnMouseDown");
        customRoomController panel = Find<customRoomController>();
        Assert.True(Find<cameraController>().isLocked && GC.draggablePony == null);
        Assert.False(panel.mainGUILayer.activeSelf);
        // For the pony at x -2 the panel's first child has scale x -1; for the other pony it is 1.
        Assert.Equal(-1f, panel.transform.GetChild(0).localScale.x);
        Assert.Equal((Color)PC.currentPonyState.ponyEyesColor, panel.CCP.Color);

        // Mode 1 edits hair, and the counter starts at 1/2. A colour set on CCP reaches the hair
        // sprite after one frame. Two nextHair calls end on 2/2 with currentHair_0 saved as 1.
        panel.setMode(1);
        Text counter = Text(panel.hairSelectorObject, 3);
        Assert.Equal("1/2", counter.text);
        panel.CCP.Color = new Color(1f, 1f, 0f);
        Frames(1);
        Assert.Equal(new Color(1f, 1f, 0f), PC.armature.hair.GetComponent<SpriteRenderer>().color);

        panel.nextHair();
        panel.nextHair();
        Assert.Equal("2/2", counter.text);
        Assert.Equal(1, PlayerPrefs.GetInt("currentHair_0"));
        // randomColor puts panel.hairColor into CCP, replacing the yellow.
        panel.randomColor();
        Assert.Equal((Color)panel.hairColor, panel.CCP.Color);

        // Yellow is set again before confirmClick, which unlocks the camera, restores the main GUI
        // and hides the panel.
        panel.CCP.Color = new Color(1f, 1f, 0f);
        Frames(1);
        panel.confirmClick();
        Assert.False(Find<cameraController>().isLocked);
        Assert.True(panel.mainGUILayer.activeSelf);
        Assert.False(panel.gameObject.activeSelf);

        // Opening the second pony shows scale 1 and currentPonyID 1. Reopening the first then
        // shows its yellow and 2/2 again.
        other.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(1f, panel.transform.GetChild(0).localScale.x);
        Assert.Equal(1, panel.currentPonyID);
        panel.confirmClick();
        PC.gameObject.SendMessage("OnMouseDown");
        panel.setMode(1);
        Assert.Equal(new Color(1f, 1f, 0f), panel.CCP.Color);
        Assert.Equal("2/2", counter.text);

        // After Restart the pony reloads with hair 1, that hair's second-layer sprite and yellow
        // hair, Color32 (255, 255, 0, 255).
        Restart();
        GC = Room();
        PC = GC.poniesList[0].GetComponent<ponyController>();
        Assert.Equal(new Color32(255, 255, 0, 255), PC.currentPonyState.ponyHairColor);
        Assert.Equal(1, PC.currentPonyState.currentHair);
        Assert.Same(GC.hairList[1].secondLayer, PC.armature.hairBack.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new Color(1f, 1f, 0f), PC.armature.hair.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void DoorTransitions()
    {
        // While dragged, the pony follows the mouse x after a frame. A door trigger during the
        // drag, followed by OnMouseUp, removes the pony from the room and the selector and saves
        // ponyLayer_0 as 6.
        gameController GC = Room(() => Door("TestMapStreet"));
        ponyController PC = NewPony(GC);
        uiSelectPonyModule selector = Find<uiSelectPonyModule>();
        selector.updateModule();
        Assert.Equal(1, selector.transform.childCount);

        PC.gameObject.SendMessage("OnMouseDown");
        Input.mousePosition = new Vector3(5f, 2f, 0f);
        Frames(1);
        Assert.Equal(5f, PC.transform.position.x);
        GameObject door = Find<doorTransitionController>().gameObject;
        door.SendMessage("OnTriggerEnter2D", DoorCollider(PC));
        PC.gameObject.SendMessage("OnMouseUp");
        Assert.True(PC == null);
        Assert.Equal(0, selector.transform.childCount);
        Assert.Equal(6, PlayerPrefs.GetInt("ponyLayer_0"));

        // The street builder places a doorSpawnPoint named LeftLivingRoom at (7, 2). The arriving
        // pony appears at x 7, and ponyDSPEnabled0 stays 0 after a walk through a door.
        scenes["TestMapStreet"] = () =>
        {
            Game();
            Make("Spawn").AddComponent<doorSpawnPoint>().name = "LeftLivingRoom";
            GameObject.Find("Spawn").transform.position = new Vector3(7f, 2f, 0f);
            Door("TestMapHospital");
        };
        Load("TestMapStreet");
        Assert.Equal(7f, Find<ponyController>().transform.position.x);
        Assert.Equal(1, Find<uiSelectPonyModule>().transform.childCount);
        Assert.Equal(0, PlayerPrefs.GetInt("ponyDSPEnabled0"));
    }

    [Fact]
    public void DoorTransitionsByVolumeButton()
    {
        // Entering the volume shows its first button and leaving hides it. directTransition from
        // inside removes the pony and saves ponyDSPEnabled0 as 1, with LeftLivingRoom as
        // destination.
        gameController GC = Room(() => Door("TestMapStreet"));
        ponyController PC = NewPony(GC);
        mapButtonVolume volume = Find<mapButtonVolume>();
        Assert.False(volume.buttonsList[0].activeSelf);
        volume.gameObject.SendMessage("OnTriggerEnter2D", DoorCollider(PC));
        Assert.True(volume.buttonsList[0].activeSelf);
        volume.gameObject.SendMessage("OnTriggerExit2D", DoorCollider(PC));
        Assert.False(volume.buttonsList[0].activeSelf);

        volume.gameObject.SendMessage("OnTriggerEnter2D", DoorCollider(PC));
        volume.directTransition();
        Assert.True(PC == null);
        Assert.Equal(1, PlayerPrefs.GetInt("ponyDSPEnabled0"));
        Assert.Equal("LeftLivingRoom", PlayerPrefs.GetString("ponyDestinationDSP0"));
    }

    [Fact]
    public void DoorTransitionsToBedAndCamera()
    {
        // A spawn point named LeftLivingRoom at (4, 1) is where the camera ends up: after
        // cameraTransition and 140 frames the main camera sits at (4, 1, -10).
        gameController GC = Room(() =>
        {
            Door("LeftLivingRoom");
            Make("Spawn").AddComponent<doorSpawnPoint>().name = "LeftLivingRoom";
            GameObject.Find("Spawn").transform.position = new Vector3(4f, 1f, 0f);
        });
        ponyController PC = NewPony(GC);
        // transitionStart with an empty scene name and true destroys the old gameController within
        // 140 frames, and a pony is found in the scene that follows.
        Find<doorTransitionController>().transitionStart(PC, string.Empty, true);
        Frames(140);
        Assert.True(GC == null);
        Assert.NotNull(Find<ponyController>());

        Find<mapButtonVolume>().cameraTransition();
        Frames(140);
        Assert.Equal(new Vector3(4f, 1f, -10f), Camera.main.transform.position);
    }

    [Fact]
    public void FoodShop()
    {
        // With 15 bits, the first item, Apple, costs 10. Buying it leaves 5 and raises its count
        // label and inventoryItem_1 to 1. With 5 left, the second press changes neither the
        // balance nor inventoryItem_2.
        PlayerPrefs.SetInt("bitsAmount", 15);
        gameController GC = Room(() => BuildFoodShop());
        foodShopController shop = Find<foodShopController>();
        Assert.Equal("15", shop.moneyLabel[0].text);
        Assert.Equal("Apple", Text(shop.uiItemList[0], 1).text);
        Assert.Equal("0", Text(shop.uiItemList[0], 3).text);

        shop.buttonPress(0);
        Assert.Equal(5, GC.bitsAmount);
        Assert.Equal("1", Text(shop.uiItemList[0], 3).text);
        Assert.Equal(1, PlayerPrefs.GetInt("inventoryItem_1"));
        shop.buttonPress(1);
        Assert.Equal(5, GC.bitsAmount);
        Assert.Equal(0, PlayerPrefs.GetInt("inventoryItem_2"));

        // closeButton leads to TestMapStreet after 140 frames, and the balance of 5 carries over.
        scenes["TestMapStreet"] = () => Game();
        shop.closeButton();
        Frames(140);
        Assert.Equal("TestMapStreet", SceneManager.GetActiveScene().name);
        Assert.Equal(5, Find<gameController>().bitsAmount);
    }

    [Fact]
    public void HatShop()
    {
        // Hat 0 costs 100 with price icon 0, so buying it from 500 leaves 400 and hides the buy
        // button. Page two starts at hatList[3], whose first hat uses price icon 1. Buying hat 0
        // again costs nothing, while buyHat in category 1 takes another 100, leaving 300.
        PlayerPrefs.SetInt("bitsAmount", 500);
        gameController GC = Room(() => BuildHatShop());
        hatShopController shop = Find<hatShopController>();
        shop.selectHat(0);
        Assert.Equal("100", Text(shop.hatPrice, 1).text);
        Assert.Same(shop.hatPriceIconList[0], shop.hatPriceIcon.sprite);
        Assert.Same(GC.hatList[0].icon, shop.hatSprite.sprite);
        shop.buyHat();
        Assert.Equal(400, GC.bitsAmount);
        Assert.False(shop.buyHatButton.activeSelf);

        shop.nextPage();
        Assert.Same(GC.hatList[3].icon, shop.hatSlots[0].sprite);
        Assert.False(shop.hatSlots[1].gameObject.activeSelf);
        shop.selectHat(0);
        Assert.Same(shop.hatPriceIconList[1], shop.hatPriceIcon.sprite);
        shop.previousPage();
        shop.buyHat();
        Assert.Equal(400, GC.bitsAmount);

        shop.selectCategory(1);
        Assert.True(shop.shirtBaseLayer.activeSelf);
        shop.buyHat();
        Assert.Equal(300, GC.bitsAmount);
        // Switching category returns to the first page, so the next button is shown and the
        // previous button hidden.
        shop.nextPage();
        shop.selectCategory(0);
        Assert.True(shop.nextPageButton.activeSelf);
        Assert.False(shop.previousPageButton.activeSelf);

        // After Restart hat 0 is owned, so its price is hidden, and the category 1 purchase is
        // saved as clothState_0.
        Restart();
        Room(() => BuildHatShop());
        shop = Find<hatShopController>();
        shop.selectHat(0);
        Assert.False(shop.hatPrice.activeSelf);
        Assert.Equal(1, Find<gameController>().openedHats[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("clothState_0"));

        shop.exitClick();
        Frames(140);
        Assert.Equal("TestMapStreet", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Set by Hints during Room's setup and read by TutorialHints. Each Room(Hints) replaces it
    /// with the new scene's helper.
    /// </summary>
    helpController help;

    /// <summary>
    /// Builds a helpController with a shadow image and two bottom-right hint clouds. Each cloud has
    /// a background and a label under a position object.
    /// </summary>
    void Hints()
    {
        help = Make("Help").AddComponent<helpController>();
        help.shadowLayer = Make("Shadow").AddComponent<Image>();
        help.currentHintList = new List<hintCloudController>();
        for (int i = 0; i < 2; i++)
        {
            hintCloudController hint = Make("Hint", help.gameObject).AddComponent<hintCloudController>();
            hint.backgroundPosition = Make("Position", hint.gameObject);
            hint.backgroundImage = Make("Background", hint.backgroundPosition).AddComponent<Image>();
            hint.label = Label("Label", hint.backgroundPosition);
            hint.currentDirection = hintCloudController.direction.bottomRight;
        }
    }

    [Fact]
    public void TutorialHints()
    {
        // On first load hint one shows with the shadow at alpha 100/255, checked to three
        // decimals. Bottom-right mirrors the background to -1 and the label to -2. Each
        // nextHintClick advances, and past the last hint the helper hides and the shadow clears.
        // After Restart the hints stay hidden until showTutorial.
        Room(Hints);
        hintCloudController first = help.transform.GetChild(0).GetComponent<hintCloudController>();
        GameObject second = help.transform.GetChild(1).gameObject;
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.activeSelf);
        Assert.Equal(100f / 255f, help.shadowLayer.color.a, 3);
        Assert.Equal(-1f, first.backgroundPosition.transform.localScale.x);
        Assert.Equal(-2f, first.label.transform.localScale.x);

        help.nextHintClick();
        Assert.True(second.activeSelf);
        help.nextHintClick();
        Assert.False(help.gameObject.activeSelf);
        Assert.Equal(0f, help.shadowLayer.color.a);

        Restart();
        Room(Hints);
        Assert.False(help.gameObject.activeSelf);
        help.showTutorial();
        Assert.True(help.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void Lift()
    {
        // Two Player-tagged colliders enter, and with doorSpeed 0.1 the doors pass ±1.1 within 15
        // frames. They stay open while one collider remains. They close once both have left, with
        // the left door back above -0.05.
        scenes["Lift"] = () =>
        {
            liftController lift = Make("Lift").AddComponent<liftController>();
            lift.doorSpeed = 0.1f;
            lift.leftDoor = new[] { Make("Left", lift.gameObject) };
            lift.rightDoor = new[] { Make("Right", lift.gameObject) };
        };
        Load("Lift");
        liftController lift = Find<liftController>();
        Collider2D[] mouths = new Collider2D[2];
        for (int i = 0; i < 2; i++)
        {
            mouths[i] = new GameObject("mouth") { tag = "Player" }.AddComponent<Collider2D>();
            lift.gameObject.SendMessage("OnTriggerEnter2D", mouths[i]);
        }
        Frames(15);
        Assert.True(lift.leftDoor[0].transform.localPosition.x < -1.1f);
        Assert.True(lift.rightDoor[0].transform.localPosition.x > 1.1f);

        lift.gameObject.SendMessage("OnTriggerExit2D", mouths[0]);
        Frames(15);
        Assert.True(lift.leftDoor[0].transform.localPosition.x < -1.1f);
        lift.gameObject.SendMessage("OnTriggerExit2D", mouths[1]);
        Frames(15);
        Assert.True(lift.leftDoor[0].transform.localPosition.x > -0.05f);
    }
}
