/*
 * Mirrors a hint bubble's background so its tail points to a chosen corner, and keeps the label's
 * on-screen scale positive. Start hides the object and then calls initHint. initHint flips
 * backgroundPosition's RectTransform by negative scale when isGUI is set, then shows the object.
 * Update runs every frame and undoes any mirroring inherited from the background and its parent,
 * so the text never reads backwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class hintCloudController : MonoBehaviour
{
    public Image backgroundImage;
    public SpriteRenderer backgroundSprite;
    public GameObject backgroundPosition;
    public Text label;
    public TextMesh labelMesh;
    
    /// <summary>
    /// Names with "top" flip the y scale and names with "Right" flip the x scale; bottomLeft leaves
    /// both axes unchanged.
    /// </summary>
    public enum direction
	{
		bottomLeft,
		topLeft,
		bottomRight,
		topRight
	}

	public direction currentDirection;
	public bool isGUI = true;
	
	void Start()
	{
		gameObject.SetActive(false);
		initHint();
	}

    /// <summary>
    /// The current scale is multiplied rather than assigned, so each call toggles the flips.
    /// Calling it twice with topRight brings the scale back to where it started. With isGUI false
    /// nothing is flipped, but the object is still activated.
    /// </summary>
    public void initHint()
    {
		if (isGUI)
		{
			Vector3 scale = new Vector3();
			switch (currentDirection)
			{
				case direction.bottomLeft:
					scale = backgroundPosition.GetComponent<RectTransform>().localScale;
					scale.x *= 1;
					scale.y *= 1;
					backgroundPosition.GetComponent<RectTransform>().localScale = scale;
					break;
				case direction.topLeft:
					scale = backgroundPosition.GetComponent<RectTransform>().localScale;
					scale.x *= 1;
					scale.y *= -1;
					backgroundPosition.GetComponent<RectTransform>().localScale = scale;
					break;
				case direction.bottomRight:
					scale = backgroundPosition.GetComponent<RectTransform>().localScale;
					scale.x *= -1;
					scale.y *= 1;
					backgroundPosition.GetComponent<RectTransform>().localScale = scale;
					break;
				case direction.topRight:
					scale = backgroundPosition.GetComponent<RectTransform>().localScale;
					scale.x *= -1;
					scale.y *= -1;
					backgroundPosition.GetComponent<RectTransform>().localScale = scale;
					break;
			}
		}
		
        gameObject.SetActive(true);
    }
	
	void Update () 
	{
		if (isGUI)
		{
			// Each axis is |background scale| times the sign of the parent's scale, doubled, so
			// parent scale components must be nonzero because each is divided by. Example:
			// background (0.5, -0.5, 1) under parent (-1, 1, 1) gives (-0.5, 0.5, 1) * 2 = (-1, 1,
			// 2).
			label.gameObject.GetComponent<RectTransform>().localScale = new Vector3(Mathf.Abs(this.backgroundImage.gameObject.GetComponent<RectTransform>().localScale.x) * (Mathf.Abs(backgroundImage.gameObject.transform.parent.GetComponent<RectTransform>().localScale.x) / backgroundImage.gameObject.transform.parent.GetComponent<RectTransform>().localScale.x), Mathf.Abs(this.backgroundImage.gameObject.GetComponent<RectTransform>().localScale.y) * (Mathf.Abs(backgroundImage.gameObject.transform.parent.GetComponent<RectTransform>().localScale.y) / backgroundImage.gameObject.transform.parent.GetComponent<RectTransform>().localScale.y), Mathf.Abs(this.backgroundImage.gameObject.GetComponent<RectTransform>().localScale.z) * (Mathf.Abs(backgroundImage.gameObject.transform.parent.GetComponent<RectTransform>().localScale.z) / backgroundImage.gameObject.transform.parent.GetComponent<RectTransform>().localScale.z)) * 2f;
		}
	}
}
