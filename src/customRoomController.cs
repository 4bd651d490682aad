/*
 * Edits one pony's eye, hair and body colors and its hairstyle from a color picker, previews the
 * changes live on the pony and persists them to PlayerPrefs keyed by the pony's id. init binds the
 * pony and its hair sprites and copies its current colors; it must run first, since the other
 * methods use PC and GC. colorMode selects which color the picker edits, and Update copies the
 * picker's swatch into that color every frame. confirmClick saves the colors and hands control
 * back to the main GUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class customRoomController : MonoBehaviour
{

    public SpriteRenderer mainHairLayer;
    public SpriteRenderer secondHairLayer;
    public GameObject hairSelectorObject;

    /// <summary>
    /// 0 edits eyes, 1 hair, 2 body; any other value changes no color in setMode, changeColor or
    /// Update.
    /// </summary>
    private int colorMode = 0;

    public int currentPonyID;
    public GameObject mainGUILayer;
    public CUIColorPicker CCP;


    public Color32 eyesColor = new Color32(255, 0, 0, 255);
    public Color32 bodyColor = new Color32(255, 255, 0, 255);
    public Color32 hairColor = new Color32(255, 0, 0, 255);

    private ponyController PC;
    private gameController GC;

    public void init(ponyController ponyC, bool isLeftSide)
    {
        GC = GameObject.FindObjectOfType<gameController>();
        PC = ponyC;
        mainHairLayer = PC.armature.hair.GetComponent<SpriteRenderer>();
        secondHairLayer = PC.armature.hairBack.GetComponent<SpriteRenderer>();

        eyesColor   =   PC.currentPonyState.ponyEyesColor;
        bodyColor   =   PC.currentPonyState.ponyBodyColor;
        hairColor   =   PC.currentPonyState.ponyHairColor;
        setMode(0);

        if (isLeftSide)
        {
            transform.GetChild(0).GetComponent<uiMirrorGUI>().flip(-1);
        }
        else
        {
            transform.GetChild(0).GetComponent<uiMirrorGUI>().flip(1);
        }

        if(PC != null)
        {
            currentPonyID = PC.currentPonyState.idValue;
        }

        setHairs(PC.currentPonyState.currentHair, ref secondHairLayer, ref mainHairLayer);
    }

    /// <summary>
    /// Positions, scales and assigns both hair sprites from hair entry hairID, where index 0 of
    /// uiOffset and uiScale is the front sprite and index 1 the back. The back sprite is cleared
    /// when the entry has no second layer. The value saved is the pony's currentHair, not hairID;
    /// these match because every caller passes currentHair.
    /// </summary>
    public void setHairs(int hairID, ref SpriteRenderer backSprite, ref SpriteRenderer frontSprite)
    {
        
        frontSprite.transform.localPosition = GC.hairList[hairID].uiOffset[0];
        backSprite.transform.localPosition = GC.hairList[hairID].uiOffset[1];

        frontSprite.transform.localScale = GC.hairList[hairID].uiScale[0];
        backSprite.transform.localScale = GC.hairList[hairID].uiScale[1];

        frontSprite.sprite = GC.hairList[hairID].mainLayer;
        backSprite.sprite = (GC.hairList[hairID].hasSecondLayer) ? GC.hairList[hairID].secondLayer : null;

        PlayerPrefs.SetInt(string.Format("currentHair_{0}", PC.currentPonyState.idValue), PC.currentPonyState.currentHair);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores the red, green and blue channels of each color as separate ints under keys suffixed
    /// with the pony id; alpha is not saved.
    /// </summary>
    private void setPonyColor(int ponyID)
    {
        PlayerPrefs.SetInt(string.Format("ponyHairColor_r_{0}", ponyID), hairColor.r);
        PlayerPrefs.SetInt(string.Format("ponyHairColor_g_{0}", ponyID), hairColor.g);
        PlayerPrefs.SetInt(string.Format("ponyHairColor_b_{0}", ponyID), hairColor.b);

        PlayerPrefs.SetInt(string.Format("ponyEyesColor_r_{0}", ponyID), eyesColor.r);
        PlayerPrefs.SetInt(string.Format("ponyEyesColor_g_{0}", ponyID), eyesColor.g);
        PlayerPrefs.SetInt(string.Format("ponyEyesColor_b_{0}", ponyID), eyesColor.b);

        PlayerPrefs.SetInt(string.Format("ponyBodyColor_r_{0}", ponyID), bodyColor.r);
        PlayerPrefs.SetInt(string.Format("ponyBodyColor_g_{0}", ponyID), bodyColor.g);
        PlayerPrefs.SetInt(string.Format("ponyBodyColor_b_{0}", ponyID), bodyColor.b);

        PlayerPrefs.Save();
    }

    private void activateHairBlock()
    {
        hairSelectorObject.SetActive(true);
        // The counter is one-based, so index 2 of 10 styles shows "3/10".
        hairSelectorObject.transform.GetChild(3).GetComponent<Text>().text = string.Format("{0}/{1}", PC.currentPonyState.currentHair + 1, GC.hairList.Length);
    }

    public void nextHair()
    {
        // Stops at the ends instead of wrapping: with 5 styles at index 4, the increment gives 5
        // and the clamp returns 4, so the last style stays selected.
        PC.currentPonyState.currentHair = Mathf.Clamp(++PC.currentPonyState.currentHair, 0, GC.hairList.Length - 1);
        hairSelectorObject.transform.GetChild(3).GetComponent<Text>().text = string.Format("{0}/{1}", PC.currentPonyState.currentHair + 1, GC.hairList.Length);
        setHairs(PC.currentPonyState.currentHair, ref secondHairLayer, ref mainHairLayer);
    }

    public void prevHair()
    {
        PC.currentPonyState.currentHair = Mathf.Clamp(--PC.currentPonyState.currentHair, 0, GC.hairList.Length - 1);
        hairSelectorObject.transform.GetChild(3).GetComponent<Text>().text = string.Format("{0}/{1}", PC.currentPonyState.currentHair + 1, GC.hairList.Length);
        setHairs(PC.currentPonyState.currentHair, ref secondHairLayer, ref mainHairLayer);
    }

    public void randomColor()
    {
        // The int overload of Random.Range excludes its upper bound, so each channel lands in 0 to
        // 254, and alpha keeps its previous value.
        eyesColor.r = (byte)Random.Range(0, 255);
        eyesColor.g = (byte)Random.Range(0, 255);
        eyesColor.b = (byte)Random.Range(0, 255);

        hairColor.r = (byte)Random.Range(0, 255);
        hairColor.g = (byte)Random.Range(0, 255);
        hairColor.b = (byte)Random.Range(0, 255);

        bodyColor.r = (byte)Random.Range(0, 255);
        bodyColor.g = (byte)Random.Range(0, 255);
        bodyColor.b = (byte)Random.Range(0, 255);

        // Re-entering the current mode pushes the matching new color into the picker and
        // re-applies all three colors to the pony.
        setMode(colorMode);
    }

    /// <summary>
    /// Copies the picker's swatch, the Image color of its first child, into the color chosen by
    /// colorMode and applies all three colors to the pony. Update does the same every frame.
    /// </summary>
    public void changeColor()
    {
        switch(colorMode)
        {
            case 0:
                eyesColor       =   CCP.transform.GetChild(0).GetComponent<Image>().color;
                break;
            case 1:
                hairColor       =   CCP.transform.GetChild(0).GetComponent<Image>().color;
                break;
            case 2:
                bodyColor       =   CCP.transform.GetChild(0).GetComponent<Image>().color;
                break;
        }
        
        PC.setColor(hairColor, bodyColor, eyesColor);
    }

    public void setMode(int newMode)
    {
        colorMode = newMode;
        switch (colorMode)
        {
            case 0:
                CCP.Color = eyesColor;
                break;
            case 1:
                CCP.Color = hairColor;
                break;
            case 2:
                CCP.Color = bodyColor;
                break;
        }

        PC.setColor(hairColor, bodyColor, eyesColor);
        // The hair selector is shown only in hair mode, and its counter is refreshed each time it
        // opens.
        if(newMode == 1)
            activateHairBlock();
        else
            hairSelectorObject.SetActive(false);
    }

    /// <summary>
    /// Unlocks the camera if one exists, saves the colors under the pony's id, then shows the main
    /// GUI and hides this panel, which also stops its Update loop.
    /// </summary>
    public void confirmClick()
    {
        cameraController CC = FindObjectOfType<cameraController>();
        if(CC != null)
        {
            CC.isLocked = false;
        }
        setPonyColor(PC.currentPonyState.idValue);
        mainGUILayer.SetActive(true);
        gameObject.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {
        // Polling the swatch every frame makes picker drags show on the pony immediately, with no
        // change event needed.
        switch (colorMode)
        {
            case 0:
                eyesColor = CCP.transform.GetChild(0).GetComponent<Image>().color;
                break;
            case 1:
                hairColor = CCP.transform.GetChild(0).GetComponent<Image>().color;
                break;
            case 2:
                bodyColor = CCP.transform.GetChild(0).GetComponent<Image>().color;
                break;
        }

        PC.setColor(hairColor, bodyColor, eyesColor);
    }
}
