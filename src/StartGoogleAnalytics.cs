/*
 * Creates the analytics object from a prefab when no instance exists yet, and fills its tracking
 * codes, product name, bundle id and version from the current AppInfo. The starter object then
 * destroys itself after one second.
 */
using System;
using UnityEngine;

public class StartGoogleAnalytics : MonoBehaviour
{
    public GoogleAnalyticsV4 googleAnalyticsPrefab;
    public bool AdIdOnAndroid = true;
    public bool AdIdOnIOS;

    public bool dryRubOnEditor = true;

    GoogleAnalyticsV4 ga;

    void Start()
    {
        if (GoogleAnalyticsV4.getInstance() == null)
        {
            if (googleAnalyticsPrefab)
            {
                StartGoogleAnalyticsNow();
            }
            else
                Debug.LogError("googleAnalyticsPrefab == null");
        }

        Destroy(gameObject, 1.0f);
    }

    void StartGoogleAnalyticsNow()
    {
        ga = Instantiate(googleAnalyticsPrefab);
        
        if (GoogleAnalyticsV4.getInstance() != null)
        {
            Debug.Log("ERROR: Awake() method should be renamed to Start() in GoogleAnalyticsV4.cs!!!");
        }

        // The same tracking code is used for Android, iOS and other platforms.
        ga.androidTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;
        ga.IOSTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;
        ga.otherTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;

        ga.productName = AppInfo.CurrentAppInfo.appNameExt;
        ga.bundleIdentifier = AppInfo.CurrentAppInfo.bundleId;
        ga.bundleVersion = AppVersion.Version;

        // enableAdId takes the AdIdOnAndroid flag.
        ga.enableAdId = AdIdOnAndroid;
    }

}
