/*
 * On press, asks the gameController's adC to show a video, and does nothing if Start found no
 * gameController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class uiADButton : MonoBehaviour
{
	// Объект игрового контроллера
	gameController GC;
	
	void Start () 
	{
		GC = FindObjectOfType<gameController>();
	}

    public void onPressed()
    {
        if (GC != null)
        {
            GC.adC.showVideo(true);
        }
	}
}
