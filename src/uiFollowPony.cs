using UnityEngine;

public class uiFollowPony : MonoBehaviour
{
    public void closePressed()
    {
        gameObject.SetActive(false);
    }
}
