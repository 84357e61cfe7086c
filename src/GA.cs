/*
 * Static wrapper over GoogleAnalyticsV4 that echoes most calls to the Unity console, fetches the
 * singleton again on each call and forwards the call only when it exists. Exceptions are caught
 * and logged, so analytics failures never reach the caller. It also builds the Google Play
 * referrer string with utm parameters, and opens URLs after logging an event.
 */
using UnityEngine;

public static class GA
{
    static GoogleAnalyticsV4 ga;
    /// <summary>
    /// Refreshes the cached field every call; returns false until the analytics object has been
    /// created.
    /// </summary>
    static bool CheckInstance()
    {
        ga = GoogleAnalyticsV4.getInstance();
        return ga != null;
    }
    // ###########################################################
    public static void LogScreen(string title)
    {
		Debug.Log("GA.LogScreen: " + title);

		try
		{
			if (CheckInstance())
			{
				ga.LogScreen(title);
			}
			else
				Debug.LogError("Google Analitics is not initialized yet!");
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.LogFormat("GA.LogEvent: cat:{0} act:{1} L:{2}", eventCategory, eventAction, eventLabel);
        try
        {
            if (CheckInstance())
            {
                ga.LogEvent(eventCategory, eventAction, eventLabel, value);
                
            }
            else
                Debug.LogError("Google Analitics is not initialized yet!");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
	
    public static void LogException(string exceptionDescription, bool isFatal)
	{
		try
		{
			if (CheckInstance())
			{
				ga.LogException(exceptionDescription, isFatal);
			}
			else
				Debug.LogError("Google Analitics is not initialized yet!");
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}    
    }

    public static void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Debug.LogFormat("GA.LogTiming: cat:{0} interval:{1} name:{2} label:{3}", timingCategory, timingInterval, timingName, timingLabel);
        try
        {
            if (CheckInstance())
            {
                ga.LogTiming(timingCategory, timingInterval, timingName, timingLabel);
            }
            else
                Debug.LogError("Google Analitics is not initialized yet!");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static void LogSocial(string socialNetwork, string socialAction, string socialTarget)
    {
        Debug.LogFormat("GA.LogSocial({0}, {1}, {2})", socialNetwork, socialAction, socialTarget);
        try
        {
            if (CheckInstance())
            {
                ga.LogSocial(socialNetwork, socialAction, socialTarget);
            }
            else
                Debug.LogError("Google Analitics is not initialized yet!");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
	// ###########################################################
	public static string GetGooglePlayParamString(string content_LinkName = "", string keyword="") // Пример: LEARNANIMALS
    {
        // The utm pairs are percent-encoded, %3D for '=' and %26 for '&', because they sit inside
        // the referrer value.
        string param = "&referrer=utm_source%3Dtorvotor-app";
        
        // The medium is the current app's extended name.
        param += "%26utm_medium%3D" + AppInfo.AppNameExt; // источник
        
        if (!string.IsNullOrEmpty(content_LinkName))
            param += "%26utm_content%3D" + content_LinkName; // где стоит эта кнопка

		// The term is the given keyword, or else the install-age bucket such as "day_5-9".
		if (!string.IsNullOrEmpty(keyword))
            param += "%26utm_term%3D" + keyword;
		else
			param += "%26utm_term%3D" + DaysFromInstall.GetDaysStr();

        return param;
    }

    public static void OpenURL(string url, string eventAction)
    {
        // The event is logged before the URL opens, with the URL as its label.
        GA.LogEvent("OpenURL", eventAction, url, 0L);
        Application.OpenURL(url);
    }
}

/*
* тестирование производительности приложений. Таким образом, вы можете понять, является ли конкретная область 
* приложения, например, время загрузки ресурсов, более медленной, чем другие. Вы можете использовать эту информацию,
 * чтобы определить, нужно ли приложение, чтобы загрузить больше ресурсов асинхронно или оптимизировать определенный 
 * процесс, который медленно закачивает скорость на устройствах.
*/
