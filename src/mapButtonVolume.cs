/*
 * Shows a set of buttons while at least one pony's door collider is inside this trigger, and
 * starts door, camera or plain scene transitions from those buttons. Entering adds the pony's root
 * object to poniesList and records its id in GC.lastPonyID; leaving removes it again. With
 * isCameraOnly set both triggers return early, so the buttons stay hidden after Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class mapButtonVolume : MonoBehaviour {

    private List<GameObject> poniesList = new List<GameObject>();

    public bool isCameraOnly;

    private gameController GC;

    public GameObject[] buttonsList;

    // Use this for initialization
    void Start() {

        GC = FindObjectOfType<gameController>();

        updateButtonVisible();
    }

    private void OnTriggerEnter2D(Collider2D collision) {

        if(isCameraOnly) {

            return;
        }

        if (collision.gameObject.tag == "Player" && collision.gameObject.name == "Door Collider") {

            // The pony root is three parents above the "Door Collider" object; only roots carrying
            // a ponyController are tracked.
            if (collision.transform.parent.parent.parent.GetComponent<ponyController>() != null) {

                GC.lastPonyID = collision.transform.parent.parent.parent.GetComponent<ponyController>().currentPonyState.idValue;

                poniesList.Add(collision.transform.parent.parent.parent.gameObject);

                updateButtonVisible();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {

        if (isCameraOnly) {

            return;
        }

        if (collision.gameObject.tag == "Player" && collision.gameObject.name == "Door Collider") {

            // Removing an object that was never added leaves the list unchanged.
            poniesList.Remove(collision.transform.parent.parent.parent.gameObject);

            updateButtonVisible();
        }
    }

    private void updateButtonVisible() {

        for (int i = 0; i < buttonsList.Length; i++) {

            buttonsList[i].SetActive(poniesList.Count > 0);
        }
    }

    public void directTransition() {

        doorTransitionController DTC = GetComponent<doorTransitionController>();

        if (DTC != null) {

            if (poniesList.Count > 0) {

                // The pony that entered most recently is the one sent through the door.
                DTC.ponyObject = poniesList[poniesList.Count - 1];
                DTC.transitionStart(poniesList[poniesList.Count - 1].GetComponent<ponyController>(), string.Empty, false);
            }
        }
    }

    public void cameraTransition() {

        doorTransitionController DTC = GetComponent<doorTransitionController>();

        if (DTC != null) {

            DTC.transitionStart(string.Empty);
        }
    }

    public void simpleSceneTransition(string targetScene) {

        doorTransitionController DTC = GetComponent<doorTransitionController>();

        if (DTC != null) {

            // The door controller is used only for its fade prefab; the fade then loads
            // targetScene directly.
            GameObject FadeOut = Instantiate(DTC.fadeOutPrefab, FindObjectOfType<Canvas>().gameObject.transform, false);
            FadeOut.GetComponent<FadeOutController>().setSceneName(targetScene);
            FadeOut.GetComponent<FadeOutController>().fadeIn = false;
        }
    }
}
