/*
 * On start, shows the consent dialog unless a nonzero answer is saved; otherwise it calls the
 * dialog's close step directly to start ads and show the menu.
 */
using UnityEngine;

public class loading : MonoBehaviour
{

	public GameObject GDPRObject;
	public GameObject menuObject;

	// Use this for initialization
	void Start ()
	{
		int gdprResult = PlayerPrefs.GetInt ("result_gdpr", 0);
		bool finishedGDPR = false;



		if (gdprResult != 0) {
			finishedGDPR = true;
		}

		Debug.Log ("Appodeal loading...");

		if (!finishedGDPR) {
			GDPRObject.SetActive (true);
			menuObject.SetActive (false);


		} else {
			GDPRObject.GetComponent<GDPR> ().closePressed ();
		}
	}
}
