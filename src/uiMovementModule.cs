using UnityEngine;

/// <summary>
/// Shifts its UI elements down by offset while a banner shows, and back when it is hidden.
/// </summary>
public class uiMovementModule : MonoBehaviour
{
    public RectTransform[] elements;
    public int offset;

    private int appliedOffset;
    private bool isMoved;

    public void moveElements(bool down)
    {
        if (down == isMoved)
            return;

        isMoved = down;
        if (down)
            appliedOffset = offset;

        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].localPosition += new Vector3(0f, down ? -appliedOffset : appliedOffset, 0f);
        }
    }
}
