/*
 * Slides lift doors open while ponies are inside and closed when they leave. Trigger callbacks
 * track colliders named "mouth" and set doClose, and FixedUpdate moves each door by doorSpeed per
 * physics step. Doors head toward local x 0 when closing and ±1.2 when opening.
 */
using System.Collections.Generic;
using UnityEngine;

public class liftController : MonoBehaviour
{
    public GameObject[] leftDoor;
    public GameObject[] rightDoor;
    public float doorSpeed = 0.01f;
    private bool doClose = true;

    private List<GameObject> ponies = new List<GameObject>();

    void FixedUpdate()
    {
        if(doClose)
        {
            for (int i = 0; i < leftDoor.Length; i++)
            {
                // Each step moves a door by at most doorSpeed, so closing from -1.2 at speed 0.01
                // takes about 120 physics steps.
                if (leftDoor[i].transform.localPosition.x < 0f)
                {
                    leftDoor[i].transform.position += new Vector3(doorSpeed, 0f, 0f);
                }
            }

            for (int i = 0; i < rightDoor.Length; i++)
            {
                if (rightDoor[i].transform.localPosition.x > 0f)
                {
                    rightDoor[i].transform.position -= new Vector3(doorSpeed, 0f, 0f);
                }
            }
        }
        else
        {
            for (int i = 0; i < leftDoor.Length; i++)
            {
                if (leftDoor[i].transform.localPosition.x > -1.2)
                {
                    leftDoor[i].transform.position -= new Vector3(doorSpeed, 0f, 0f);
                }
            }

            for (int i = 0; i < rightDoor.Length; i++)
            {
                if (rightDoor[i].transform.localPosition.x < 1.2)
                {
                    rightDoor[i].transform.position += new Vector3(doorSpeed, 0f, 0f);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The count is checked before this collider is added, so only entry into an empty lift
        // opens the doors.
        if (ponies.Count == 0 && collision.gameObject.tag == "Player")
        {
            doClose = false;
        }

        if (collision.gameObject.name == "mouth" && !ponies.Contains(collision.gameObject))
        {
            ponies.Add(collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "mouth" && ponies.Contains(collision.gameObject))
        {
            ponies.Remove(collision.gameObject);
        }

        // Checked after removal, so a Player-tagged exit closes the doors only once no tracked
        // mouth remains.
        if (ponies.Count == 0 && collision.gameObject.tag == "Player")
        {
            doClose = true;
        }
    }
}
