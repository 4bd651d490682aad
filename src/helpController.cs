/*
 * Shows hint clouds one at a time, taken from this object's children, over a darkened shadow
 * layer. Start hides the whole object once the PlayerPrefs key in saveName holds 1. Enabling
 * rebuilds the hint list and shows only the first child, each nextHintClick drops the front hint,
 * and disabling clears the list, removes the shadow and stores 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class helpController : MonoBehaviour {

    public List<hintCloudController> currentHintList;
    public Image shadowLayer;
    public string saveName = "hintLayer_";

    // Use this for initialization
    void Start() {

        int hintState = PlayerPrefs.GetInt(saveName, 0);

        gameObject.SetActive(hintState == 0);
    }

    private void OnEnable() {

        drawBackground(false);

        // The list is filled from the children on each enable and emptied in OnDisable, so it does
        // not grow across repeated show and hide cycles.
        for (int i = 0; i < this.transform.childCount; i++) {

            currentHintList.Add(this.transform.GetChild(i).GetComponent<hintCloudController>());
        }

        for (int i = 0; i < currentHintList.Count; i++) {

            currentHintList[i].gameObject.SetActive(false);
        }

        currentHintList[0].gameObject.SetActive(true);
    }

    public void showTutorial() {

        gameObject.SetActive(true);

    }

    public void nextHintClick() {

        if (currentHintList.Count > 0) {

            currentHintList[0].gameObject.SetActive(false);

            currentHintList.Remove(currentHintList[0]);

            if (currentHintList.Count == 0) {

                gameObject.SetActive(false);

            } else {

                currentHintList[0].gameObject.SetActive(true);
            }
        }
    }

    private void OnDisable() {

        currentHintList.Clear();

        drawBackground(true);

        // Any disable, not only finishing the last hint, marks the hints as seen.
        PlayerPrefs.SetInt(saveName, 1);
        PlayerPrefs.Save();
    }

    private void drawBackground(bool reverse) {

        Color32 newColor = new Color32(0, 0, 0, 100);

        if (!reverse) {

            shadowLayer.color = newColor;

        } else {

            shadowLayer.color = new Color32(0, 0, 0, 0);
        }
    }
}
