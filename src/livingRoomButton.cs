/*
 * Holds the prefab this list button spawns, assigned by livingRoomController.fillRows.
 */
using UnityEngine;
using UnityEngine.UI;

public class livingRoomButton : MonoBehaviour {

    public GameObject spawnPrefab;
}
