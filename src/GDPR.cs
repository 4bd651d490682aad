/*
 * Stores the consent answer as 1 or 0 under "result_gdpr" and shows the matching reply layer;
 * closing starts any adController found, then hides this dialog and shows the menu.
 */
using UnityEngine;

public class GDPR : MonoBehaviour
{

	public GameObject menuLayer;
	public GameObject mainLayer;
	public GameObject yesLayer;
	public GameObject noLayer;

	public void yesButtonPressed() {
		mainLayer.SetActive (false);
		yesLayer.SetActive (true);

		PlayerPrefs.SetInt ("result_gdpr", 1);
		PlayerPrefs.Save ();
	}

	public void noButtonPressed() {
		mainLayer.SetActive (false);
		noLayer.SetActive (true);

		PlayerPrefs.SetInt ("result_gdpr", 0);
		PlayerPrefs.Save ();
	}

	public void closePressed() {

		adController Controller = FindObjectOfType<adController> ();

		// With no controller in the scene, the menu still opens.
		if (Controller != null) {
			Controller.init ();
		}

		gameObject.SetActive (false);
		menuLayer.SetActive (true);

	}
}
