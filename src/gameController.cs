/*
 * Loads the saved world for one scene and spawns its ponies. Awake finds the music, sound and ad
 * controllers, records a living room as the last one visited, and reads money and the hat, cloth
 * and glasses states from PlayerPrefs. Start then spawns each saved pony whose stored layer equals
 * this scene's index in layerScenes and, once, moves the camera to a saved spawn point. SpawnPony
 * applies saved state and colours, gives a new pony the next id, and appends every pony to
 * poniesList, which SavePonies walks. SaveWorld writes money and states back, and ClearSaveData
 * wipes the save and reloads the scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One per scene: loads the saved world when the scene starts, spawns the saved ponies of this
/// scene's layer and saves the world back.
/// </summary>
public class gameController : MonoBehaviour
{
    [Serializable]
    public class hairItem
    {
        public Sprite mainLayer;
        public Sprite secondLayer;
        public bool hasSecondLayer;
        public Vector3[] uiOffset = { new Vector3(), new Vector3() };
        public Vector3[] uiScale = { new Vector3(1f, 1f, 1f), new Vector3(1f, 1f, 1f) };
    }

    [Serializable]
    public class wearItem
    {
        public Sprite icon;
        public Sprite guiIcon;
        public Vector3 uiOffset;
        public Vector3 uiScale = new Vector3(1f, 1f, 1f);
        public int cost;
        public bool isRubies;

        public bool overrideBodySorting;
        public bool hasPants;
        public Sprite shirtBodySprite;
        public Sprite shirtHandSprite;
        public Sprite legsBodySprite;
        public Sprite legsFootSprite;
    }

    /// <summary>
    /// Scene names by pony layer, in the order doorTransitionController gives the layers.
    /// </summary>
    public static readonly string[] layerScenes = { "TestMapHospital", "TestMapCheckUpRoom", "TestMapProcedure", "LeftLivingRoom", "RightLivingRoom", "TestMapSurgery", "TestMapStreet", "TestMapPriut", "PriutRoom01", "PriutRoom02", "PriutRoom03", "PriutRoom04", "PriutRoom05", "PriutRoom06", "PriutRoom07", "PriutRoom08", "TestMapBeach", "TestMapBarbershop" };

    public audioController MAC;
    public audioController SAC;
    public adController adC;
    public localeLoader locales;

    public int soundEnabled = 1;
    public int musicEnabled = 1;

    public int bitsAmount;
    public int rubiesAmount;

    public hairItem[] hairList;
    public wearItem[] hatList;
    public wearItem[] clothList;
    public wearItem[] glassesList;

    public int[] openedHats;
    public int[] openedClothes;
    public int[] openedGlasses;

    public GameObject ponyPrefab;
    public GameObject[] poniesList = new GameObject[0];
    public GameObject draggablePony;

    public bool transitionReady;
    public bool doorTransition;
    public bool isPonyTransition;
    public int transitionPonyID;
    public int transitionPonyCamID;
    public string lastSceneName;
    public int lastPonyID;
    public string lastLivingRoom;

    public bool uiObjectHandler;
    public GameObject uiObjectInstance;

    public bool isCustomPressed;
    public bool isCustomWallPressed;
    public bool isCustomItemsPressed;
    public bool isDailyRewardShowed;
    public bool isDailyCureEventCompleted;
    public bool isSaved;

    void Awake()
    {
        adC = FindObjectOfType<adController>();
        // The audio controllers outlive scenes, so they are found by name.
        if (MAC == null)
            MAC = GameObject.Find("Music")?.GetComponent<audioController>();
        if (SAC == null)
            SAC = GameObject.Find("Sounds")?.GetComponent<audioController>();

        string scene = SceneManager.GetActiveScene().name;
        if (scene == "LeftLivingRoom" || scene == "RightLivingRoom")
        {
            // LoadWorld reads this key right back, so in a living room lastLivingRoom is the
            // current scene; elsewhere it is the last saved one, or "LeftLivingRoom" by default.
            PlayerPrefs.SetString("lastLivingRoom", scene);
        }

        // LoadWorld reads the lengths of hatList, clothList and glassesList, so those lists must
        // be set before Awake.
        LoadWorld();
    }

    void Start()
    {
        // Ponies are spawned in Start, after the world was loaded in Awake, and the select-pony
        // module is refreshed only once they exist.
        LoadPonies();
        uiSelectPonyModule USPM = FindObjectOfType<uiSelectPonyModule>();
        if (USPM != null)
            USPM.updateModule();

        // The custom camera target is used once: the flag is cleared and saved after use. If no
        // spawn point has the saved name, getSpawnPoint returns the camera's own position and the
        // camera stays put; only x and y ever change.
        if (PlayerPrefs.GetInt("cameraCustomCoords", 0) == 1)
        {
            Vector3 point = getSpawnPoint(PlayerPrefs.GetString("cameraCustomTargetDSP"), Camera.main.transform.position);
            Camera.main.transform.position = new Vector3(point.x, point.y, Camera.main.transform.position.z);
            PlayerPrefs.SetInt("cameraCustomCoords", 0);
            PlayerPrefs.Save();
        }
    }

    private void LoadWorld()
    {
        bitsAmount = PlayerPrefs.GetInt("bitsAmount", 0);
        rubiesAmount = PlayerPrefs.GetInt("rubiesAmount", 0);
        lastLivingRoom = PlayerPrefs.GetString("lastLivingRoom", "LeftLivingRoom");

        openedHats = loadStates("hatState_{0}", hatList.Length);
        openedClothes = loadStates("clothState_{0}", clothList.Length);
        openedGlasses = loadStates("glassesState_{0}", glassesList.Length);
    }

    private int[] loadStates(string key, int count)
    {
        // There is one state per list entry, so indexes match the wear lists; e.g. a hatList of 4
        // reads "hatState_0" to "hatState_3", each 0 when unsaved.
        int[] states = new int[count];
        for (int i = 0; i < count; i++)
        {
            states[i] = PlayerPrefs.GetInt(string.Format(key, i), 0);
        }
        return states;
    }

    private void saveStates(string key, int[] states)
    {
        for (int i = 0; i < states.Length; i++)
        {
            PlayerPrefs.SetInt(string.Format(key, i), states[i]);
        }
    }

    /// <summary>
    /// Spawns this scene's saved ponies, none in a scene without a layer; one that came through a
    /// door appears at the spawn point named after the scene it left.
    /// </summary>
    private void LoadPonies()
    {
        // Example: in LeftLivingRoom the layer is 3, so ponies whose ponyLayer_ is 3 spawn here at
        // z 3; a scene missing from layerScenes gives -1.
        int layer = Array.IndexOf(layerScenes, SceneManager.GetActiveScene().name);
        for (int id = 0; id < PlayerPrefs.GetInt("poniesCount", 0); id++)
        {
            if (PlayerPrefs.GetInt(string.Format("ponyLayer_{0}", id), 0) == layer)
            {
                bool isArriving = PlayerPrefs.GetInt(string.Format("ponyDSPEnabled{0}", id), 0) == 1;
                // isArriving is passed both as the arrival flag and as atSpawnPoint. The zero
                // colours passed here also serve as the defaults for loadColors, so a pony with no
                // saved colours comes out black, (0, 0, 0, 255).
                SpawnPony(ponyPrefab, new Vector3(0f, 0f, layer), Quaternion.identity, true, true, false, new Color32(), new Color32(), new Color32(), isArriving, id, isArriving, PlayerPrefs.GetString(string.Format("ponyDestinationDSP{0}", id)));
            }
        }
    }

    private Vector3 getSpawnPoint(string spawnPointName, Vector3 fallback)
    {
        foreach (doorSpawnPoint point in FindObjectsOfType<doorSpawnPoint>())
        {
            if (point.name == spawnPointName)
                return point.transform.position;
        }
        return fallback;
    }

    /// <summary>
    /// The layer of the current scene, which is also the z of its ponies; scenes without one give 0.
    /// </summary>
    public int getCurrentZLayer()
    {
        // Example: RightLivingRoom gives 4, while TestMapHospital and any unlisted scene both give
        // 0.
        return Mathf.Max(0, Array.IndexOf(layerScenes, SceneManager.GetActiveScene().name));
    }

    /// <summary>
    /// loadState and loadColors read the saved pony ponyID; isNew gives it the next id, this scene's
    /// layer and the given colours and saves it; isArriving clears its door arrival, and
    /// atSpawnPoint puts it at the doorSpawnPoint named spawnPointName.
    /// </summary>
    public GameObject SpawnPony(GameObject prefab, Vector3 position, Quaternion rotation, bool loadState, bool loadColors, bool isNew, Color32 eyesColor, Color32 bodyColor, Color32 hairColor, bool isArriving, int ponyID, bool atSpawnPoint, string spawnPointName)
    {
        Vector3 point = atSpawnPoint ? getSpawnPoint(spawnPointName, position) : position;
        // z always comes from position, so a spawn point moves the pony only in x and y.
        GameObject pony = Instantiate(prefab, new Vector3(point.x, point.y, position.z), rotation);
        ponyController PC = pony.GetComponent<ponyController>();
        // The given id and colours are set first because load and loadColors keep the current
        // value of each field whose key is unsaved.
        PC.currentPonyState.idValue = ponyID;
        PC.currentPonyState.ponyEyesColor = eyesColor;
        PC.currentPonyState.ponyBodyColor = bodyColor;
        PC.currentPonyState.ponyHairColor = hairColor;

        if (loadState)
            PC.currentPonyState.load(ponyID);
        if (loadColors)
            PC.currentPonyState.loadColors(ponyID);
        if (loadState)
        {
            // currentHair indexes hairList directly and must be in range; a hair without a second
            // layer clears the sprite on hairBack.
            hairItem hair = hairList[PC.currentPonyState.currentHair];
            PC.armature.hair.GetComponent<SpriteRenderer>().sprite = hair.mainLayer;
            PC.armature.hairBack.GetComponent<SpriteRenderer>().sprite = hair.hasSecondLayer ? hair.secondLayer : null;
        }

        if (isNew)
        {
            // Example: with poniesCount 2, the new pony gets id 2 and the count becomes 3. The
            // ponyID argument is replaced, and the PlayerPrefs.Save inside ponyState.save also
            // stores the new count.
            PC.currentPonyState.idValue = PlayerPrefs.GetInt("poniesCount", 0);
            PC.currentPonyState.layer = getCurrentZLayer();
            PlayerPrefs.SetInt("poniesCount", PC.currentPonyState.idValue + 1);
            PC.currentPonyState.saveColors(PC.currentPonyState.idValue);
            PC.saveState(PC.currentPonyState.idValue);
        }

        if (isArriving)
        {
            // The flag is cleared under the ponyID argument, so the next load of this scene spawns
            // the pony at the given position instead of at a spawn point.
            PlayerPrefs.SetInt(string.Format("ponyDSPEnabled{0}", ponyID), 0);
            PlayerPrefs.Save();
        }

        PC.setColor(PC.currentPonyState.ponyHairColor, PC.currentPonyState.ponyBodyColor, PC.currentPonyState.ponyEyesColor);

        Array.Resize(ref poniesList, poniesList.Length + 1);
        poniesList[poniesList.Length - 1] = pony;
        return pony;
    }

    public void SavePonies()
    {
        for (int i = 0; i < poniesList.Length; i++)
        {
            // Destroyed ponies compare equal to null under Unity's equality and are skipped.
            if (poniesList[i] != null)
            {
                ponyController PC = poniesList[i].GetComponent<ponyController>();
                PC.saveState(PC.currentPonyState.idValue);
            }
        }
    }

    public void SaveWorld()
    {
        PlayerPrefs.SetInt("bitsAmount", bitsAmount);
        PlayerPrefs.SetInt("rubiesAmount", rubiesAmount);

        // Only money and wear states are written here; pony state is saved by SavePonies or
        // SpawnPony.
        saveStates("hatState_{0}", openedHats);
        saveStates("clothState_{0}", openedClothes);
        saveStates("glassesState_{0}", openedGlasses);

        PlayerPrefs.Save();
        isSaved = true;
    }

    /// <summary>
    /// Wipes every saved value and reloads the world and the scene from the empty save.
    /// </summary>
    public void ClearSaveData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // LoadWorld runs on the emptied save, so this instance's fields hold defaults until the
        // reloaded scene builds its own controller.
        LoadWorld();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
