/*
 * Previews random eye, body and hair colours for a new pony on three SpriteRenderers, and creates
 * that pony on confirm. Colours are rerolled each time the window is enabled. confirmPressed
 * deducts 1000 bits when at least 1000 are held, spawns ponyPrefab with the chosen colours,
 * refreshes the pony selector if present, and closes the window. Update shows the confirm button
 * only while bits are at least 1000.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiCreatePonyWindow : MonoBehaviour 
{
	// Прототип добавляемой пони
    public GameObject ponyPrefab;
	
	// Ссылки на элементы окна
	public SpriteRenderer hairPart;
    public SpriteRenderer bodyPart;
    public SpriteRenderer eyesPart;
    
	public Color32 eyesColor = new Color32(255, 0, 0, 255);
	public Color32 bodyColor = new Color32(255, 255, 0, 255);
	public Color32 hairColor = new Color32(255, 0, 0, 255);
	
	public GameObject confirmButton;
	
	// Ссылка на игровой контроллер
	private gameController GC;
	
	void OnEnable() 
	{
		GC = FindObjectOfType<gameController>();
		randomColor();
		hairPart.color = hairColor;
		bodyPart.color = bodyColor;
		eyesPart.color = eyesColor;
	}

	// Случайные цвета
    public void randomColor()
	{
		// Random.Range with int arguments excludes the upper bound, so each channel falls in
		// 0..254. Alpha keeps its initial 255.
		eyesColor.r = (byte)Random.Range(0, 255);
		eyesColor.g = (byte)Random.Range(0, 255);
		eyesColor.b = (byte)Random.Range(0, 255);

		hairColor.r = (byte)Random.Range(0, 255);
		hairColor.g = (byte)Random.Range(0, 255);
		hairColor.b = (byte)Random.Range(0, 255);

		bodyColor.r = (byte)Random.Range(0, 255);
		bodyColor.g = (byte)Random.Range(0, 255);
		bodyColor.b = (byte)Random.Range(0, 255);

		hairPart.color = hairColor;
		bodyPart.color = bodyColor;
		eyesPart.color = eyesColor;
    }

    // Кнопка «Назад»
    public void cancelPressed()
	{
        gameObject.SetActive(false);
    }
	
	// Создаем новую пони
    public void confirmPressed()
	{
        uiController UIC = FindObjectOfType<uiController>();
        uiSelectPonyModule USPM = FindObjectOfType<uiSelectPonyModule>();
		if (GC == null)
        {
            GC = FindObjectOfType<gameController>();
        }
        
        if (GC.bitsAmount >= 1000)
        {
            GC.bitsAmount -= 1000;
            GC.SaveWorld();
        }
		
        UIC.UpdateText("BITS", GC.bitsAmount.ToString());
        // The pony appears at the main camera's x and y, on the z layer reported by
        // GC.getCurrentZLayer.
        GC.SpawnPony(ponyPrefab, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, GC.getCurrentZLayer()), Quaternion.identity, false, false, true, eyesColor, bodyColor, hairColor, false, 0, false, string.Empty);

		if (USPM != null)
		{
			USPM.updateModule();
		}
		
        gameObject.SetActive(false);
    }

    void Update() 
	{
		// This relies on the GC found in OnEnable.
		confirmButton.SetActive(GC.bitsAmount >= 1000);
    }
}
