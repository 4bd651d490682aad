using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Program;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new process with its own save file; scenes are built by the start's builders
/// plus the objects a test adds, and loaded through SceneManager as the engine would.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test instance gets its own save file under a fresh Guid name, so saves never leak
    /// between tests; Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    protected readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    protected GameTest()
    {
        Restart();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    /// <summary>A new process on the same save.</summary>
    protected void Restart()
    {
        Host.Reset(prefs);
        // The builder is looked up by scene name when the load happens, so entries added to scenes
        // after Restart still apply. A scene with no entry loads empty.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scenes.TryGetValue(scene.name, out Action build))
                build();
        };
    }

    protected void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene finishes on the following frame. Tests read the new scene only after both
        // frames have run.
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>The start's living room, with the objects that outlive scenes and the test's own.</summary>
    protected gameController Room(Action extra = null)
    {
        // The entry is replaced on every call, so extra objects from an earlier Room call are not
        // rebuilt.
        scenes["LeftLivingRoom"] = () =>
        {
            // The Music object marks that the globals already exist. A second Room load keeps them
            // rather than building duplicates.
            if (GameObject.Find("Music") == null)
                BuildGlobals();
            BuildLivingRoom();
            extra?.Invoke();
        };
        Load("LeftLivingRoom");
        return Find<gameController>();
    }

    protected static GameObject Hud => GameObject.Find("HUD");

    protected static ponyController NewPony(gameController GC)
    {
        return GC.SpawnPony(GC.ponyPrefab, new Vector3(), Quaternion.identity, false, false, true, new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 255), false, 0, false, string.Empty).GetComponent<ponyController>();
    }

    /// <summary>
    /// The first child of the body carries the collider that the doors and volumes receive in their
    /// trigger messages.
    /// </summary>
    protected static Collider2D DoorCollider(ponyController PC) => PC.armature.body.transform.GetChild(0).GetComponent<Collider2D>();

    protected static Text Text(GameObject go, int child) => go.transform.GetChild(child).GetComponent<Text>();

    protected static SpriteRenderer Renderer(string name, GameObject parent) => Make(name, parent).AddComponent<SpriteRenderer>();

    protected static void Door(string sceneName)
    {
        GameObject door = Make("Door");
        doorTransitionController DTC = door.AddComponent<doorTransitionController>();
        DTC.sceneName = sceneName;
        DTC.fadeOutPrefab = FadePrefab();
        // The "Go" button is what mapButtonVolume shows while a pony is inside the volume.
        door.AddComponent<mapButtonVolume>().buttonsList = new[] { Make("Go", door) };
        // Every door scene also gets a pony selector, whose child count the door tests compare
        // against the ponies present.
        Make("Selector").AddComponent<uiSelectPonyModule>().buttonPrefab = Host.Prefab(Make("Pony Button"));
    }

    protected static foodShopController BuildFoodShop()
    {
        foodShopController shop = Make("Food Shop").AddComponent<foodShopController>();
        shop.fadeOutPrefab = FadePrefab();
        shop.moneyLabel = new[] { Label("Bits", shop.gameObject), Label("Bits", shop.gameObject) };
        shop.rubyLabel = new[] { Label("Rubies", shop.gameObject), Label("Rubies", shop.gameObject) };
        shop.uiItemList = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            shop.uiItemList[i] = Make("Item", shop.gameObject);
            Make("Icon", shop.uiItemList[i]).AddComponent<Image>();
            // Child 0 is the icon, so the three labels are children 1 to 3. Tests read 1 as the
            // name and 3 as the owned count.
            for (int j = 0; j < 3; j++)
                Label("Text", shop.uiItemList[i]);
        }
        // With 15 bits, the apple at 10 leaves 5, and the carrot at 20 cannot be afforded.
        shop.itemList = new[] { new foodShopController.shopItem { name = "apple", cost = 10 }, new foodShopController.shopItem { name = "carrot", cost = 20 } };
        return shop;
    }

    protected static hatShopController BuildHatShop()
    {
        hatShopController shop = Make("Hat Shop").AddComponent<hatShopController>();
        GameObject o = shop.gameObject;
        shop.fadeOutPrefab = FadePrefab();
        shop.buyHatButton = Make("Buy", o);
        shop.hatPrice = Make("Price", o);
        // The test reads the middle label, child 1, as the price text.
        for (int i = 0; i < 3; i++)
            Label("Cost", shop.hatPrice);
        shop.hatPriceIcon = Make("Currency", o).AddComponent<Image>();
        // Index 0 is the icon shown for a hat on the first page; index 1 is shown after moving to
        // the next page.
        shop.hatPriceIconList = new[] { new Sprite(), new Sprite() };
        shop.hatSlots = new Image[3];
        // Three slots per page, so the next page starts at hatList[3] in slot 0.
        for (int i = 0; i < 3; i++)
        {
            shop.hatSlots[i] = Make("Slot", o).AddComponent<Image>();
            Make("Selected", shop.hatSlots[i].gameObject);
        }
        shop.previousPageButton = Make("Previous", o);
        shop.nextPageButton = Make("Next", o);
        shop.mainHairLayer = Renderer("Hair", o);
        shop.secondHairLayer = Renderer("Hair Back", o);
        shop.mainBodyLayer = Renderer("Body", o);
        shop.mainEyesLayer = Renderer("Eyes", o);
        shop.hatSprite = Renderer("Hat", o);
        shop.glassSprite = Renderer("Glasses", o);
        shop.shirtBaseLayer = Renderer("Shirt", o).gameObject;
        shop.shirtLeftLayer = Renderer("Shirt Left", o).gameObject;
        shop.shirtRightLayer = Renderer("Shirt Right", o).gameObject;
        shop.legsBaseLayer = Renderer("Legs", o).gameObject;
        shop.legsLeftLayer = Renderer("Legs Left", o).gameObject;
        shop.legsRightLayer = Renderer("Legs Right", o).gameObject;
        return shop;
    }
}
