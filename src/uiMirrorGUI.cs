using UnityEngine;

/// <summary>
/// Mirrors a panel horizontally: flip(-1) for the left side, flip(1) unmirrored.
/// </summary>
public class uiMirrorGUI : MonoBehaviour
{
    public void flip(int direction)
    {
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * direction;
        transform.localScale = scale;
    }
}
