// Stand-in for the CUIColorPicker widget: no drawing or dragging. A player's pick is a set of Color,
// shown on the picker's child 0 Image, where customRoomController reads the picked colour.
using UnityEngine;
using UnityEngine.UI;

public class CUIColorPicker : MonoBehaviour
{
    Color color;

    public Color Color
    {
        get { return color; }
        set
        {
            color = value;
            transform.GetChild(0).GetComponent<Image>().color = value;
        }
    }
}
