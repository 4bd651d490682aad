/*
 * Fills the daily-reward panel from localeLoader.locale and does nothing if no localeLoader
 * exists. Start sets the fixed labels. OnEnable marks the slot for loginDays (1 to 3) with
 * slotSpriteList[1] and black text, resets the other slots to sprite 0 with white text, and puts
 * locale[76 + day - 1] in textFields[5].
 */
using UnityEngine;
using UnityEngine.UI;

public class uiDailyReward : MonoBehaviour
{
	public Text[] textFields;
	public Image[] slots;
    public Sprite[] slotSpriteList;
		
	void OnEnable()
    {
        localeLoader LL = FindObjectOfType<localeLoader>();
        if (LL != null)
        {
            int index = PlayerPrefs.GetInt("loginDays_0", 1);
			
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].sprite = slotSpriteList[0];
				textFields[2 + i].color = new Color(1, 1, 1, 1);
				textFields[6 + i].color = new Color(1, 1, 1, 1);
			}
			
			// Slot k pairs with textFields 2+k and 6+k. For day 2 that is slot 1, fields 3 and 7,
			// and locale[77].
			slots[index - 1].sprite = slotSpriteList[1];
			textFields[2 + index - 1].color = new Color(0, 0, 0, 1);
			textFields[6 + index - 1].color = new Color(0, 0, 0, 1);
			
			textFields[5].text = LL.locale[76 + index - 1];
        }
    }
	
	void Start()
	{
		localeLoader LL = FindObjectOfType<localeLoader>();
		
		if (LL != null)
		{
			int index = PlayerPrefs.GetInt("loginDays_0", 1);
			
			textFields[0].text = LL.locale[85];
			textFields[1].text = LL.locale[86];
			
			textFields[2].text = LL.locale[87];
			textFields[3].text = LL.locale[88];
			textFields[4].text = LL.locale[89];
			textFields[5].text = LL.locale[76 + index - 1];
			
			textFields[6].text = LL.locale[76];
			textFields[7].text = LL.locale[77];
			textFields[8].text = LL.locale[78];
		}
	}
}
