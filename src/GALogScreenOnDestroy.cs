/*
 * Logs screenName as a screen view when the object is destroyed.
 */
using UnityEngine;

public class GALogScreenOnDestroy : MonoBehaviour
{
    public string screenName;

    void OnDestroy()
    {
        doLogScreen();
    }

    void doLogScreen()
    {
        GA.LogScreen(screenName);
    }
}
