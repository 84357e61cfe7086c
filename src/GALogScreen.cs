/*
 * Logs screenName as a screen view one frame after start; on first start it first sends a one-time
 * "First Start" and clears Language.IsFirstStart.
 */
using UnityEngine;
using System.Collections;

public class GALogScreen : MonoBehaviour
{
    public string screenName;

    void Start()
    {
        StartCoroutine(doLogScreen());
    }

    IEnumerator doLogScreen() // Логирует Первый запуск (Инсталл)
    {
        yield return 0;
        if (Language.IsFirstStart)
        {
            GA.LogScreen("First Start");
            Language.IsFirstStart = false;
        }

        GA.LogScreen(screenName);
    }
}
