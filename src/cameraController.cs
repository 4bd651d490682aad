/*
 * Holds two flags; ponyController sets isLocked when a pony opens the customisation panel.
 */
using UnityEngine;

public class cameraController : MonoBehaviour
{
    public bool isLocked;
    public bool customFollowMode;
}
