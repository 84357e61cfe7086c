// Stand-in for Google's analytics plug-in (GoogleAnalyticsV4): no network, each hit it would send is printed as a "GA hit:" line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string androidTrackingCode, IOSTrackingCode, otherTrackingCode, productName, bundleIdentifier, bundleVersion;
	public bool enableAdId;
	static GoogleAnalyticsV4 instance;

	public static GoogleAnalyticsV4 getInstance() => instance ? instance : null;

	void Start()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		Debug.Log("GA started: " + androidTrackingCode + " " + bundleIdentifier + " " + bundleVersion);
	}

	void Hit(string hit) => Debug.Log("GA hit: " + hit);
	public void LogScreen(string title) => Hit("screenview cd=" + title);
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) => Hit("event ec=" + eventCategory + " ea=" + eventAction + " el=" + eventLabel + " ev=" + value);
	public void LogException(string exceptionDescription, bool isFatal) => Hit("exception exd=" + exceptionDescription + " exf=" + (isFatal ? 1 : 0));
	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel) => Hit("timing utc=" + timingCategory + " utt=" + timingInterval + " utv=" + timingName + " utl=" + timingLabel);
	public void LogSocial(string socialNetwork, string socialAction, string socialTarget) => Hit("social sn=" + socialNetwork + " sa=" + socialAction + " st=" + socialTarget);
}
