/*
 * Xunit tests that build game scenes through the GameTest and Program helpers, then call
 * controllers, buttons and mouse messages directly, as a player's input would. Each test sets
 * saved values or a scene builder first and then loads the room, asserting on PlayerPrefs,
 * currency amounts and UI state. The tests cover consent, video rewards, shop limits, the hair
 * counter, door dragging and per-scene pony loading.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ConsentNoIsStoredAsZeroAndAskedAgain()
    {
        // The builder is registered under "Loading" before Load, so loading that name runs
        // BuildLoading.
        scenes["Loading"] = BuildLoading;
        Load("Loading");
        GDPR gdpr = Find<GDPR>();
        gdpr.noButtonPressed();
        Assert.True(gdpr.noLayer.activeSelf);
        // The default of -1 tells a stored zero apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("result_gdpr", -1));
        gdpr.closePressed();
        Assert.True(Appodeal.isLoaded(Appodeal.BANNER));
        Assert.False(Appodeal.hasConsent);

        // After Restart, the consent object must show again, so a stored 0 does not end the
        // question.
        Restart();
        Load("Loading");
        Assert.True(Find<loading>().GDPRObject.activeSelf);
    }

    [Fact]
    public void VideoPaysNothingInDebugBuildOrWhenNotAsked()
    {
        gameController GC = Room();
        GC.adC.init();
        GC.adC.showVideo();
        Assert.Equal(0, GC.rubiesAmount);
        // Only the call passing true credits rubies here, taking the total from 0 to 2; the later
        // finished callback adds nothing.
        GC.adC.showVideo(true);
        Assert.Equal(2, GC.rubiesAmount);
        GC.adC.onRewardedVideoFinished(1, "reward");
        Assert.Equal(2, GC.rubiesAmount);

        // With a debug build, the reward button leaves the total at 2.
        Debug.isDebugBuild = true;
        Find<uiController>().rewardButtonClick();
        Assert.Equal(2, GC.rubiesAmount);
    }

    [Fact]
    public void FoodShopStopsAtFiftyOwned()
    {
        PlayerPrefs.SetInt("bitsAmount", 1000);
        // With 50 apples owned, buying item 0 must leave both the 1000 bits and the count
        // unchanged.
        PlayerPrefs.SetInt("inventoryItem_1", 50);
        gameController GC = Room(() => BuildFoodShop());
        foodShopController shop = Find<foodShopController>();
        Assert.Equal("50", Text(shop.uiItemList[0], 3).text);
        shop.buttonPress(0);
        Assert.Equal(1000, GC.bitsAmount);
        Assert.Equal(50, Find<Inventory>().FindItem("apple").amount);
    }

    [Fact]
    public void HatShopBuysNothingShortOfRubies()
    {
        // A 100-ruby balance lets the failed buy be checked: the balance stays at 100 and
        // clothState_1 stays at 0.
        PlayerPrefs.SetInt("rubiesAmount", 100);
        gameController GC = Room(() => BuildHatShop());
        hatShopController shop = Find<hatShopController>();
        shop.selectCategory(1);
        shop.selectHat(1);
        shop.buyHat();
        Assert.Equal(100, GC.rubiesAmount);
        Assert.True(shop.buyHatButton.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("clothState_1"));
    }

    [Fact]
    public void HairCounterStopsAtTheFirstStyle()
    {
        gameController GC = Room();
        Find<uiController>().customPressed();
        NewPony(GC).gameObject.SendMessage("OnMouseDown");
        customRoomController panel = Find<customRoomController>();
        panel.setMode(1);
        // Stepping back from here must keep the counter at "1/2" and the saved hair index at 0.
        panel.prevHair();
        Assert.Equal("1/2", Text(panel.hairSelectorObject, 3).text);
        Assert.Equal(0, PlayerPrefs.GetInt("currentHair_0", -1));
    }

    [Fact]
    public void PonyReleasedAwayFromADoorStays()
    {
        gameController GC = Room(() => Door("TestMapStreet"));
        ponyController PC = NewPony(GC);
        GameObject door = Find<doorTransitionController>().gameObject;
        PC.gameObject.SendMessage("OnMouseDown");
        // The pony enters and then leaves the door trigger before release, so it is let go away
        // from the door. It must still exist and no longer be dragged.
        door.SendMessage("OnTriggerEnter2D", DoorCollider(PC));
        door.SendMessage("OnTriggerExit2D", DoorCollider(PC));
        PC.gameObject.SendMessage("OnMouseUp");
        Assert.True(PC != null);
        Assert.Null(GC.draggablePony);

        // Moving the mouse to x 5 for one frame after release must leave the pony at x 0.
        Input.mousePosition = new Vector3(5f, 0f, 0f);
        Frames(1);
        Assert.Equal(0f, PC.transform.position.x);
    }

    [Fact]
    public void PoniesLoadOnlyInTheirLayersScene()
    {
        gameController GC = Room();
        // The pony is saved with layer 0, and neither scene below may list it.
        NewPony(GC).currentPonyState.layer = 0;
        GC.SavePonies();
        foreach (string scene in new[] { "TestMapStreet", "Shop" })
        {
            // Each scene is built with Game() so that a gameController exists to inspect.
            scenes[scene] = () => Game();
            Load(scene);
            Assert.Empty(Find<gameController>().poniesList);
        }
    }
}
