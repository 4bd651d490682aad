/*
 * On click, closes the follow-pony window and opens the cure shop through uiController, doing
 * nothing if either controller was not found at Start.
 */
using UnityEngine;

public class postController : MonoBehaviour {

    private uiController UIC;

    private gameController GC;

    void Start () {
		
        UIC = FindObjectOfType<uiController>();

        GC = FindObjectOfType<gameController>();
    }

    public void onClick() {

        if(UIC != null && GC != null) {

            UIC.followPonyWindow.GetComponent<uiFollowPony>().closePressed();

            UIC.cureShopPressed();
        }
    }
}
