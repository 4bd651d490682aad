// The start. Unity, which loads these scripts, is not here: this console program does the engine's
// part and no more. It builds the scenes, runs frames, and delivers the player's clicks read from
// standard input, one a line, as "Object method [argument]", as a Unity Button's onClick would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Host.Reset("PlayerPrefs.json");
        // The handler is attached before the first LoadScene so the Loading scene is built when it
        // loads. It builds a scene only by its name, so each later load of LeftLivingRoom,
        // including a reload of the active scene, is built afresh, and any other scene name gets
        // no objects from here.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading")
                BuildLoading();
            else if (scene.name == "LeftLivingRoom")
                BuildLivingRoom();
        };
        SceneManager.LoadScene("Loading");
        Run();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The object is the longest run of leading words that names an active object.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameObject target = null;
            // n starts one short of the word count, so at least one word is always left for the
            // method name; a one-word line leaves n at 0, the loop does not run, and the line is
            // reported as having no object.
            int n = words.Length - 1;
            // Example: "Cure Event Foo bar" first tries "Cure Event Foo", finds nothing, then
            // tries "Cure Event", which matches with n = 2, so the method is "Foo".
            while (n > 0 && (target = GameObject.Find(string.Join(" ", words, 0, n))) == null)
                n--;
            if (target == null)
            {
                Console.WriteLine("no active object for: " + line);
                continue;
            }
            Console.WriteLine("> " + line);
            // The argument is every word after the method, joined by single spaces because empty
            // entries were dropped in the split, or null when nothing follows; for "Cure Event Foo
            // bar" it is "bar". Run then lets the reaction play out before printing.
            target.SendMessage(words[n], n + 1 < words.Length ? string.Join(" ", words, n + 1, words.Length - n - 1) : null);
            Run();
        }
    }

    /// <summary>Runs frames enough for a fade to finish, then prints the scene.</summary>
    static void Run()
    {
        for (int i = 0; i < 300; i++)
            Host.Frame();
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            Print(root, "  ");
    }

    static void Print(GameObject go, string indent)
    {
        // Returning here drops the whole subtree, so a child is never printed while its parent is
        // inactive, as with the windows built inactive under HUD.
        if (!go.activeSelf)
            return;
        Text text = go.GetComponent<Text>();
        Console.WriteLine(indent + go.name + (text != null ? ": " + text.text : ""));
        for (int i = 0; i < go.transform.childCount; i++)
            Print(go.transform.GetChild(i).gameObject, indent + "  ");
    }

    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root, and false keeps the new local values
        // instead of adjusting them to hold a world position.
        go.transform.SetParent(parent?.transform, false);
        // Activation comes after parenting, so objects made with active false, such as the
        // windows, stay hidden until something activates them.
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static GameObject FadePrefab()
    {
        GameObject fade = Make("Fade");
        fade.AddComponent<Image>();
        // The Image is added before the controller so it can be handed to fadeOutLayer on the same
        // object; each call builds a new fade.
        fade.AddComponent<FadeOutController>().fadeOutLayer = fade.GetComponent<Image>();
        return Host.Prefab(fade);
    }

    /// <summary>The objects that outlive scenes: music, sounds and ads.</summary>
    public static void BuildGlobals()
    {
        // gameController.Awake finds these two by the names "Music" and "Sounds" and the ads by
        // type, so renaming them here leaves its MAC and SAC null.
        Make("Music").AddComponent<AudioSource>().gameObject.AddComponent<audioController>();
        Make("Sounds").AddComponent<AudioSource>().gameObject.AddComponent<audioController>();
        Make("Ads").AddComponent<adController>();
    }

    /// <summary>The first scene: the consent screen, the menu with its Play button and the ads.</summary>
    public static void BuildLoading()
    {
        Make("Canvas").AddComponent<Canvas>();
        BuildGlobals();

        GameObject menu = Make("Menu");
        Label("Title", menu, "Pony game");
        GameObject play = Make("Play", menu);
        play.AddComponent<doorTransitionController>().fadeOutPrefab = FadePrefab();
        play.AddComponent<mapButtonVolume>().buttonsList = new GameObject[0];

        GDPR gdpr = Make("GDPR").AddComponent<GDPR>();
        gdpr.menuLayer = menu;
        gdpr.mainLayer = Label("Question", gdpr.gameObject, "May we show you personalised ads?").gameObject;
        gdpr.yesLayer = Label("Yes", gdpr.gameObject, "Thank you: personalised ads.").gameObject;
        gdpr.noLayer = Label("No", gdpr.gameObject, "Ads will not be personalised.").gameObject;
        // Label returns active objects, so the question shows at once, while Yes and No have to be
        // switched off after they are made.
        gdpr.yesLayer.SetActive(false);
        gdpr.noLayer.SetActive(false);

        loading load = Make("Loading").AddComponent<loading>();
        load.GDPRObject = gdpr.gameObject;
        load.menuObject = menu;
    }

    /// <summary>A pony: armature/body/Door Collider, as doorTransitionController expects.</summary>
    public static GameObject PonyPrefab()
    {
        GameObject pony = Make("Pony");
        ponyController PC = pony.AddComponent<ponyController>();
        // Every part is a child of Armature, and the loop below gives each a SpriteRenderer,
        // because SpawnPony and ponyController.setColor fetch one from hair, hairBack, body and
        // eyes without checking for null.
        GameObject armature = Make("Armature", pony);
        PC.armature = new ponyController.ponyArmature
        {
            body = Make("Body", armature),
            hair = Make("Hair", armature),
            hairBack = Make("Hair Back", armature),
            eyes = Make("Eyes", armature)
        };
        foreach (GameObject part in new[] { PC.armature.body, PC.armature.hair, PC.armature.hairBack, PC.armature.eyes })
            part.AddComponent<SpriteRenderer>();
        GameObject door = Make("Door Collider", PC.armature.body);
        door.tag = "Player";
        door.AddComponent<Collider2D>();
        return Host.Prefab(pony);
    }

    public static gameController.wearItem[] Wear(string name, int count)
    {
        var items = new gameController.wearItem[count];
        // Example: Wear("hat", 4) gives icons hat0 to hat3 costing 100, 200, 300 and 400, with
        // only the second and fourth (i = 1 and 3) priced in rubies.
        for (int i = 0; i < count; i++)
            items[i] = new gameController.wearItem { icon = new Sprite { name = name + i }, guiIcon = new Sprite(), cost = 100 * (i + 1), isRubies = i % 2 == 1 };
        return items;
    }

    /// <summary>The scene's gameController with a few hairs, hats, clothes and glasses on blank sprites.</summary>
    public static gameController Game()
    {
        gameController GC = Make("Game").AddComponent<gameController>();
        // Index 0 is a hair with one layer and index 1 a hair with a second layer; SpawnPony
        // indexes hairList directly with a pony's saved currentHair, so that value must be 0 or 1
        // here.
        GC.hairList = new[] { new gameController.hairItem { mainLayer = new Sprite() }, new gameController.hairItem { mainLayer = new Sprite(), secondLayer = new Sprite(), hasSecondLayer = true } };
        GC.hatList = Wear("hat", 4);
        GC.clothList = Wear("cloth", 2);
        GC.glassesList = Wear("glasses", 2);
        GC.ponyPrefab = PonyPrefab();
        return GC;
    }

    /// <summary>A living room with the HUD, its windows and the game's controllers.</summary>
    public static void BuildLivingRoom()
    {
        GameObject camera = Make("Main Camera");
        // The MainCamera tag is what lets Camera.main, used by gameController.Start and
        // ponyController, find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<cameraController>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject hud = Make("HUD", canvas);
        Make("Stats", canvas, false);

        Make("Locale").AddComponent<localeLoader>();
        Make("Time").AddComponent<timeController>();

        gameController GC = Game();
        // The object is found by the name given just above, so the two names must match.
        GC.locales = GameObject.Find("Locale").GetComponent<localeLoader>();

        Inventory inventory = Make("Inventory").AddComponent<Inventory>();
        inventory.itemCatalogue = new Inventory.InventoryItem[9];
        inventory.itemCatalogue[0] = new Inventory.InventoryItem { id = 1, name = "apple", icon = new Sprite() };
        inventory.itemCatalogue[1] = new Inventory.InventoryItem { id = 2, name = "carrot", icon = new Sprite() };
        // Example: i = 2 gives id 21 and "herb21", and i = 8 gives id 27 and "herb27", all in
        // category 1, while apple and carrot keep ids 1 and 2 and category 0; saved amounts are
        // keyed by these ids.
        for (int i = 2; i < 9; i++)
            inventory.itemCatalogue[i] = new Inventory.InventoryItem { id = 19 + i, name = "herb" + (19 + i), category = 1, icon = new Sprite() };

        uiController UIC = Make("UI", hud).AddComponent<uiController>();
        // Index 0 is the bits label and index 1 the rubies label, each holding an Amount and an
        // Outline Text.
        UIC.labels = new uiController.StateLabel[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject label = Make(i == 0 ? "Bits" : "Rubies", hud);
            UIC.labels[i] = new uiController.StateLabel { text = Label("Amount", label).gameObject, outline = Label("Outline", label).gameObject };
        }
        UIC.secondCamera = Make("Second Camera", hud);
        UIC.secondCamera.AddComponent<Camera>();
        UIC.mainCustomButton = Make("Custom", hud).AddComponent<Button>();
        UIC.customButtons = new Button[0];

        uiCreatePonyWindow create = Make("Create Pony", hud, false).AddComponent<uiCreatePonyWindow>();
        UIC.createPonyLayer = create.gameObject;
        // Game() has to have run before this line, since the window takes the same ponyPrefab that
        // GC holds.
        create.ponyPrefab = GC.ponyPrefab;
        create.hairPart = Make("Hair", create.gameObject).AddComponent<SpriteRenderer>();
        create.bodyPart = Make("Body", create.gameObject).AddComponent<SpriteRenderer>();
        create.eyesPart = Make("Eyes", create.gameObject).AddComponent<SpriteRenderer>();
        create.confirmButton = Label("Confirm", create.gameObject, "Create for 1000 bits").gameObject;

        UIC.cureEventLayer = Make("Cure Event", hud, false);
        Label("Text", UIC.cureEventLayer, "Take 10 of each cure plant");
        // This sets customLayer and clothSelectionWindow on UIC, which ponyController.OnMouseDown
        // reads when a pony is pressed in custom mode.
        BuildCustomisation(UIC, canvas, hud);

        uiDailyReward reward = Make("Daily Reward", hud, false).AddComponent<uiDailyReward>();
        UIC.dailyRewardLayer = reward.gameObject;
        reward.textFields = new Text[9];
        for (int i = 0; i < 9; i++)
            reward.textFields[i] = Label("Text " + i, reward.gameObject);
        reward.slots = new Image[3];
        for (int i = 0; i < 3; i++)
            reward.slots[i] = Make("Slot " + i, reward.gameObject).AddComponent<Image>();
        reward.slotSpriteList = new[] { new Sprite(), new Sprite() };

        GameObject fadeIn = UnityEngine.Object.Instantiate(FadePrefab(), hud.transform, false);
        fadeIn.GetComponent<FadeOutController>().fadeIn = true;
    }

    /// <summary>The customisation panel, which hides the HUD while open, and its cloth window.</summary>
    static void BuildCustomisation(uiController UIC, GameObject canvas, GameObject hud)
    {
        // The panel sits under the canvas, not the HUD, because opening it deactivates
        // mainGUILayer, which is the HUD; as a HUD child it would be hidden along with it.
        customRoomController panel = Make("Custom Panel", canvas, false).AddComponent<customRoomController>();
        UIC.customLayer = panel.gameObject;
        panel.mainGUILayer = hud;
        Make("Mirror", panel.gameObject).AddComponent<uiMirrorGUI>();
        panel.hairSelectorObject = Make("Hair Selector", panel.gameObject);
        foreach (string button in new[] { "Previous", "Next", "Random" })
            Make(button, panel.hairSelectorObject);
        Label("Counter", panel.hairSelectorObject);
        panel.CCP = Make("Picker", panel.gameObject).AddComponent<CUIColorPicker>();
        Make("Picked", panel.CCP.gameObject).AddComponent<Image>();

        // Built inactive inside the panel, the cloth window can show only while the panel is open
        // and the window itself is activated.
        uiClothSelectionWindow window = Make("Cloth Window", panel.gameObject, false).AddComponent<uiClothSelectionWindow>();
        UIC.clothSelectionWindow = window.gameObject;
        window.normalBackground = new Sprite();
        window.selectedBackground = new Sprite();
        window.emptySprite = new Sprite();
        window.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            window.buttons[i] = Make("Cloth " + i, window.gameObject);
            // Creation order sets the child indexes: Background is child 0 and Icon is child 1,
            // which the line after the loop relies on.
            Make("Background", window.buttons[i]).AddComponent<Image>();
            Make("Icon", window.buttons[i]).AddComponent<Image>();
        }
        window.buttons[0].transform.GetChild(1).GetComponent<Image>().sprite = window.emptySprite;
    }
}
