/*
 * Marks a spawn location with a public name field that hides the inherited object name.
 */
using UnityEngine;

public class doorSpawnPoint : MonoBehaviour
{

    public new string name;
}
