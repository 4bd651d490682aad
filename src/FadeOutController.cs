/*
 * Drives a screen fade by stepping the alpha of fadeOutColor by fadeOutSpeed each frame and
 * copying it onto fadeOutLayer. With fadeIn set, alpha starts at 255, falls to 0 and the object
 * destroys itself. Otherwise alpha rises from 0 to 255 and then, once setSceneName has supplied a
 * name, any playing music source is stopped and that scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeOutController : MonoBehaviour
{
    public Image fadeOutLayer;
    public Color32 fadeOutColor = new Color32(0, 0, 0, 0);
    public byte fadeOutSpeed = 2;
    public bool fadeIn;

    /// <summary>
    /// "NULL" means no scene was requested, so a fade-out just holds at full opacity.
    /// </summary>
    private string sceneTransition = "NULL";
    private gameController gameController;
    
    // Start is called before the first frame update
    void Start()
    {
        gameController = FindObjectOfType<gameController>();

        if (fadeIn)
            fadeOutColor.a = 255;
        else
            fadeOutColor.a = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeIn)
        {
            if (fadeOutColor.a <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                // The subtraction is done in int and floored at 0 before the byte cast, so with
                // alpha 1 and speed 2 the result is 0 rather than wrapping to 255.
                fadeOutColor.a = (byte)Mathf.Max(0, fadeOutColor.a - fadeOutSpeed);
            }
        }
        else
        {
            if (fadeOutColor.a >= 255)
            {
                if (sceneTransition != "NULL")
                {
                    if(gameController != null && gameController.MAC != null && gameController.MAC.GetComponent<AudioSource>().isPlaying)
                    {
                        gameController.MAC.GetComponent<AudioSource>().Stop();
                    }
                    SceneManager.LoadScene(sceneTransition);
                }
            }
            else
            {
                fadeOutColor.a = (byte)Mathf.Min(255, fadeOutColor.a + fadeOutSpeed);
            }
        }
        fadeOutLayer.color = fadeOutColor;
    }
    public void setSceneName(string name)
    {
        sceneTransition = name;
    }
}
