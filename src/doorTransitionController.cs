/*
 * Moves a pony, or the camera alone, to another scene through a door. The trigger callbacks record
 * which pony stands in the doorway and flag the game controller as ready. transitionStart then
 * sets the pony's layer and the controller's transition fields and saves ponies and world. It then
 * either fades out to a new scene or removes the pony from the current one. The second overload
 * does the same for the camera without a pony, and both need Start to have found the game
 * controller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class doorTransitionController : MonoBehaviour
{

    public string sceneName;
    public GameObject fadeOutPrefab;

    public GameObject ponyObject = null;
    private gameController GC;

    // Use this for initialization
    void Start()
    {
        GC = FindObjectOfType<gameController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the collider named "Door Collider" on a Player-tagged object counts, and its pony
        // root is three parents up; nothing happens while the controller has no draggable pony.
        if (collision.gameObject.tag == "Player" && collision.gameObject.name == "Door Collider")
        {
            if (GC != null && GC.draggablePony != null)
            {
                GC.transitionReady = true;
                ponyObject = collision.transform.parent.parent.parent.gameObject;
                ponyObject.GetComponent<ponyController>().DTC = gameObject;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving clears the ready flag, whatever its tag or name.
        if (GC != null)
        {
            GC.transitionReady = false;
        }

        if(ponyObject != null)
        {
            ponyObject.GetComponent<ponyController>().DTC = null;
            if (ponyObject.GetComponent<ponyController>().DTC == null)
            {
                ponyObject = null;
            }
        }
    }
    public void transitionStart(ponyController pony, string targetScene = "", bool isBedTransition = false)
    {
        // With an explicit target, only the three construction rooms reset the layer to 0 and
        // other targets leave it unchanged. Without one, the layer comes from this door's
        // sceneName, so "PriutRoom03" gives 10 and an unlisted name gives 0.
        if (targetScene != string.Empty)
        {
            switch(targetScene)
            {
                case "Construction_CheckupRoom":
                case "Construction_OperationRoom":
                case "Construction_ProcedureRoom":
                    pony.currentPonyState.layer = 0;
                    break;
            }

            GC.lastSceneName = targetScene;
        }
        else
        {
            switch (sceneName)
            {
                case "TestMapHospital":
                    pony.currentPonyState.layer = 0;
                    break;
                case "TestMapCheckUpRoom":
                    pony.currentPonyState.layer = 1;
                    break;
                case "TestMapProcedure":
                    pony.currentPonyState.layer = 2;
                    break;
                case "LeftLivingRoom":
                    pony.currentPonyState.layer = 3;
                    break;
                case "RightLivingRoom":
                    pony.currentPonyState.layer = 4;
                    break;
                case "TestMapSurgery":
                    pony.currentPonyState.layer = 5;
                    break;
                case "TestMapStreet":
                    pony.currentPonyState.layer = 6;
                    break;
                case "TestMapPriut":
                    pony.currentPonyState.layer = 7;
                    break;
                case "PriutRoom01":
                    pony.currentPonyState.layer = 8;
                    break;
                case "PriutRoom02":
                    pony.currentPonyState.layer = 9;
                    break;
                case "PriutRoom03":
                    pony.currentPonyState.layer = 10;
                    break;
                case "PriutRoom04":
                    pony.currentPonyState.layer = 11;
                    break;
                case "PriutRoom05":
                    pony.currentPonyState.layer = 12;
                    break;
                case "PriutRoom06":
                    pony.currentPonyState.layer = 13;
                    break;
                case "PriutRoom07":
                    pony.currentPonyState.layer = 14;
                    break;
                case "PriutRoom08":
                    pony.currentPonyState.layer = 15;
                    break;
                case "TestMapBeach":
                    pony.currentPonyState.layer = 16;
                    break;
                case "TestMapBarbershop":
                    pony.currentPonyState.layer = 17;
                    break;
                default:
                    pony.currentPonyState.layer = 0;
                    break;
            }
            // In this branch lastSceneName is the scene being left, not the destination.
            GC.lastSceneName = SceneManager.GetActiveScene().name;
        }
        pony.currentPonyState.transitionState = 0;
        // isSaved is cleared before saving so the checks below see only the result of these saves;
        // if it is still false, no fade is created and no scene loads.
        GC.isSaved = false;

        GC.SavePonies();

        GC.doorTransition = true;
        GC.isPonyTransition = true;


        GC.transitionPonyID = pony.currentPonyState.idValue;
        GC.transitionPonyCamID = pony.currentPonyState.idValue;
        GC.SAC.playTransitionSound(isBedTransition);

        GC.SaveWorld();

        // A bed transition fades the whole screen to the target scene; any other transition keeps
        // the current scene and only sends this pony away.
        if (isBedTransition)
        {
            if(GC.isSaved)
            {
                GameObject go = Instantiate(fadeOutPrefab, FindObjectOfType<Canvas>().gameObject.transform, false);

                if (targetScene == string.Empty)
                    go.GetComponent<FadeOutController>().setSceneName(sceneName);
                else
                    go.GetComponent<FadeOutController>().setSceneName(targetScene);

                go.GetComponent<FadeOutController>().fadeIn = false;
            }
        }
        else
        {
            // Records, under the pony's id, the active scene's name and an enabled flag for its
            // destination spawn point.
            PlayerPrefs.SetString(string.Format("ponyDestinationDSP{0}", pony.currentPonyState.idValue), SceneManager.GetActiveScene().name);
            PlayerPrefs.SetInt(string.Format("ponyDSPEnabled{0}", pony.currentPonyState.idValue), 1);
            PlayerPrefs.Save();

            for (int i = 0; i < GC.poniesList.Length; i++)
            {
                if(GC.poniesList[i] == pony.gameObject)
                {
                    // The slot is set to null rather than removed, so the array keeps its length
                    // and other ponies keep their indices.
                    GC.poniesList[i] = null;
                }
            }

            Destroy(pony.gameObject);

            uiSelectPonyModule USPM = GameObject.FindObjectOfType<uiSelectPonyModule>();
            if(USPM != null)
            {
                USPM.updateModule();
            }
        }
    }

    /// <summary>
    /// This camera-only transition moves or destroys no pony, and it stores lastSceneName as the
    /// camera's custom target before the fade.
    /// </summary>
    public void transitionStart(string targetScene = "")
    {
        if (targetScene != string.Empty)
            GC.lastSceneName = targetScene;
        else
            GC.lastSceneName = SceneManager.GetActiveScene().name;   

        GC.isSaved = false;

        GC.SavePonies();

        GC.doorTransition = true;
        GC.isPonyTransition = true;


        GC.SAC.playTransitionSound(false);

        GC.SaveWorld();

        PlayerPrefs.SetString("cameraCustomTargetDSP", GC.lastSceneName);
        PlayerPrefs.SetInt("cameraCustomCoords", 1);
        PlayerPrefs.Save();

        if (GC.isSaved)
        {
            // The fade prefab goes under the first Canvas found, and setting fadeIn to false
            // before its Start runs makes it start transparent, darken, then load the chosen
            // scene.
            GameObject go = Instantiate(fadeOutPrefab, FindObjectOfType<Canvas>().gameObject.transform, false);

            if (targetScene == string.Empty)
                go.GetComponent<FadeOutController>().setSceneName(sceneName);
            else
                go.GetComponent<FadeOutController>().setSceneName(targetScene);

            go.GetComponent<FadeOutController>().fadeIn = false;
        }
    }

}
