/*
 * Lists the cloth items the player owns as buttons, highlights the one the pony wears, and stores
 * a new choice. Ownership comes from PlayerPrefs keys clothState_{index} equal to 1. Slot 0 is
 * always shown ahead of the owned items. A click maps the pressed icon back to a clothList index,
 * saves it through ponyController, and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiClothSelectionWindow : MonoBehaviour 
{
	// Основные ссылки на компоненты
    public ponyController PC;
    public gameController GC;
    public GameObject[] buttons;
	public Sprite normalBackground;
	public Sprite selectedBackground;
    public Sprite emptySprite;
	
	void OnEnable()
	{
		drawButtons();
	}
	
	void drawButtons()
	{
        if (PC == null)
        {
            return;
        }

        if (GC == null)
        {
            GC = FindObjectOfType<gameController>();
        }

		// Every button is hidden first so that entries left over from an earlier draw do not stay
		// visible.
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetActive(false);
		}

		// Первый спрайт в группе
		buttons[0].transform.GetChild(1).gameObject.SetActive(true);
		buttons[0].SetActive(true);

		int ownedCount = 0;
		for (int i = 0; i < GC.clothList.Length; i++)
		{
			if (PlayerPrefs.GetInt(string.Format("clothState_{0}", i), 0) == 1) 
			{
				// Owned items are packed one after another from slot 1, so owned indices 2 and 5
				// fill slots 1 and 2. buttons needs at least one more entry than the number of
				// owned items.
				buttons[ownedCount + 1].transform.GetChild(0).GetComponent<Image>().sprite = (i == PC.currentPonyState.currentCloth) ? selectedBackground : normalBackground;
				buttons[ownedCount + 1].transform.GetChild(1).GetComponent<Image>().sprite = GC.clothList[i].icon;
				
				buttons[ownedCount + 1].transform.GetChild(1).gameObject.SetActive(true);
				buttons[ownedCount + 1].SetActive(true);
				ownedCount++;
			}
		}
	}

	public void buttonClick(Image image)
    {
        int cloth = 0;
        // The last icon that matches wins. If nothing matches, cloth stays 0, and a press on
        // emptySprite gives -1. After the state is saved, the redraw moves the selected background
        // to the new item.
        for (int i = 0; i < GC.clothList.Length; i++)
        {
            if (image.sprite == GC.clothList[i].icon)
            {
                cloth = i;
            }
            else if (image.sprite == emptySprite)
            {
                cloth = -1;
            }
        }

        PC.currentPonyState.currentCloth = cloth;
		PC.saveState(PC.currentPonyState.idValue);

		drawButtons();
    }

	public void closeClick()
    {
        this.gameObject.SetActive(false);
    }
}
