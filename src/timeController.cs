using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Reopens the daily reward and the cure event once a new day comes by the machine's clock.
/// </summary>
public class timeController : MonoBehaviour
{
    void Start()
    {
        StartCoroutine("GetInternetTime");
    }

    IEnumerator GetInternetTime()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("lastRewardDay", "") != today)
        {
            PlayerPrefs.SetString("lastRewardDay", today);
            PlayerPrefs.SetInt("isClosed_0", 0);
            PlayerPrefs.SetInt("isClosed_1", 0);
            PlayerPrefs.Save();
        }

        gameController GC = FindObjectOfType<gameController>();
        if (GC != null)
        {
            GC.isDailyRewardShowed = PlayerPrefs.GetInt("isClosed_0", 0) == 0;
            GC.isDailyCureEventCompleted = PlayerPrefs.GetInt("isClosed_1", 0) == 0;
        }
        yield break;
    }
}
