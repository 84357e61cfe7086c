/*
 * Keeps a static registry of every product's store identifiers and answers questions about the
 * product this build is: its edition, store links and naming. CheckAppInfo fills the registry
 * lazily, indexed by the ID enum, and sets currentAppInfo. Every static accessor that reads the
 * current product calls CheckAppInfo first, so callers need no setup step. Free products link to
 * their paid product through fullVersionAppInfo, and install checks, launching and the purchase
 * link fall back to that link. Install state comes from the Android package manager through
 * Unity's JNI bridge, and any failure there is reported as not installed.
 */
using System;
using System.IO;
using UnityEngine;

public class AppInfo {
	/// <summary>
	/// Each member's numeric value is its slot in appInfoArray. NOT_DEFINED is counted in the array
	/// length too.
	/// </summary>
	public enum ID
	{
		LearnAnimalsFree,
		LearnAnimalsEx,
		Nature,
		VegeFruits,
		HumanWorld,
		Transport,
		LearnAnimalsExBetaTest,
		SaveAnimalsFree,
		SaveAnimalsFull,
		LearnToRead,
		AnimalSounds,
		NOT_DEFINED
	};

	/// <summary>
	/// The array is sized from the enum name count (12 here), so every ID has a slot. Slots that
	/// CheckAppInfo never fills, such as AnimalSounds and NOT_DEFINED, stay null, and Get returns
	/// null for them.
	/// </summary>
	private static AppInfo[] appInfoArray = new AppInfo[ Enum.GetNames( typeof(ID)).Length ];
	public ID id;			///< ProductID
	public string appName;	

	public string bundleId;	
	public string appleId;
	public string wp8AppId;
	public string wp10AppId;
	public string websiteLink = "http://torvotor.net";
	public SocialNetworkInfo vkInfo;
	public SocialNetworkInfo facebookInfo;
	public string googleLVL;				///< For Google Play License Verification
	/// <summary>
	/// The paid edition of this product, or null when this entry is itself paid or stands alone. It
	/// must point at an entry already stored in appInfoArray.
	/// </summary>
	public AppInfo fullVersionAppInfo;
	public string googleAnalyticsTrackingCode;

	public struct SocialNetworkInfo
	{
		public string ApplicationId;
		
		public SocialNetworkInfo(string ApplicationId) {
			this.ApplicationId = ApplicationId;
		}
	}
	
	public AppInfo(ID id, string bundleId)	// Constructor
	{
		this.id = id;
		this.bundleId = bundleId;
	}

	/// <summary>
	/// Null until the first CheckAppInfo call; a non-null value is the signal that the registry is
	/// built.
	/// </summary>
	private static AppInfo currentAppInfo;
	public static AppInfo CurrentAppInfo {
		get {
			CheckAppInfo();
			return currentAppInfo;
		}
	}
	
	public static AppInfo Get(ID id)
	{
		CheckAppInfo();
		return _get( id );
	}

	/// <summary>
	/// Skips CheckAppInfo, so CheckAppInfo itself can read entries it has already stored without
	/// calling back into itself.
	/// </summary>
	private static AppInfo _get(ID id)
	{
		return appInfoArray[(int)id];
	}

	// ******************************* Static Properties *******************************

	public static bool IsAmazonBuild	{	get { return false;} }	
	/// <summary>
	/// Both Amazon flags are constant false, so Platform always yields "Android" and the Amazon
	/// branches below never run.
	/// </summary>
	public static bool IsAmazonUndergroundBuild	{	get { return false;} }	

	public static string Platform {
		get {
			return IsAmazonBuild ? "Amazon" : "Android";
		}
	}

	private static Boolean isDebugMode = false;
	public static Boolean IsDebugMode {
		get {
			// Setting the flag is not enough, because Unity's Debug.isDebugBuild must also be
			// true. A release build therefore always reads false.
			return isDebugMode && Debug.isDebugBuild;
		}
		set {
			isDebugMode = value;
		}
	}
	
	private static Boolean isProfilerOn = false;
	public static Boolean IsProfilerOn {
		get {
			// Chains on IsDebugMode, so profiling needs its own flag, the debug flag and a
			// development build all at once.
			return isProfilerOn && IsDebugMode;
		}
		set {
			isProfilerOn = value;
		}
	}

	public static Boolean IsFullVersion {
		get {
			CheckAppInfo();
			return currentAppInfo.isFullVersion;
		}
	}

	public static Boolean IsInAppPurchaseSupported {
		get {
			CheckAppInfo();
			return currentAppInfo.isInAppPurchaseSupported;
		}
	}

	// ******************************* Dynamic Properties *******************************

	public Boolean isFullVersion {
		get {
			// These are the paid editions. The free entries that point to them through
			// fullVersionAppInfo fall to default and read false.
			switch (id) {
			case ID.LearnAnimalsEx: 
			case ID.Nature: 
			case ID.HumanWorld: 
			case ID.LearnAnimalsExBetaTest: 
			case ID.SaveAnimalsFull:
				return true;
			default:
				return false;
			}
		}
	}

	public Boolean isInAppPurchaseSupported {
		get {
			switch (id) {
			// Only LearnToRead offers in-app purchases; every other ID reads false.
			case ID.LearnToRead: return true;
			}
			return false;

		}
	}

	public static ID Id {
		get {
			CheckAppInfo();
			return currentAppInfo.id;
		}
	}

	public static String BundleId {
		get {
			CheckAppInfo();
			return currentAppInfo.bundleId;
		}
	}

	public static String AppNameExt {	// 1. For LVL checking 2. For save Settings
		get {
			CheckAppInfo();
			return currentAppInfo.appNameExt;
		}
	}
	public String appNameExt {	// 1. For LVL checking 2. For save Settings
		get {
			char[] trimChar = new char[] {' ', '.'};
			CheckAppInfo();
			// Takes the last dot-separated segment of the bundle id with its leading dot, so
			// "a.b.HumanWorld" gives ".HumanWorld".
			string pkgSuffix = Path.GetExtension(bundleId);
			// Because path.GetExtension get rid of only .Amazon and not .Amazon.Publisher.Id	!!
			if (IsAmazonUndergroundBuild)
				pkgSuffix = Path.GetExtension(Path.ChangeExtension(bundleId, String.Empty).Trim(trimChar));
			// Hardcode bundle id
			if (id == AppInfo.ID.LearnAnimalsEx) pkgSuffix = "LearnAnimals-Full";
			// The trim drops the dot left by Path.GetExtension and any spaces, so ".HumanWorld"
			// becomes "HumanWorld". LearnAnimalsEx ignores its bundle id and gets the fixed name
			// set just above.
			return pkgSuffix.Trim(trimChar);
		}
	}

	public static String LongAppNameStr {	// 1. For LVL checking 2. For save Settings
		get {
			// Joins platform, product suffix and language with dashes, for example
			// "Android-HumanWorld-" followed by whatever Language.CurrentLanguage returns.
			return Platform+"-"+AppNameExt+"-"+Language.CurrentLanguage();
		}
	}

	public String appUrlScheme {
		get {
			CheckAppInfo();
			String appExt = appNameExt;
			char[] trimChar = new char[] { ' ', '.' };

			// Builds the URL scheme from a fixed prefix plus the product suffix; the HumanWorld
			// entry gives the prefix followed by "HumanWorld".
			return "torvotor-" + appExt.Trim(trimChar);
		}
	}

	public String getLocalizedAppName {
		get {
			// The localization key is "APPNAME:" plus the suffix, for example
			// "APPNAME:HumanWorld".
			return Language.Get("APPNAME:"+appNameExt);
		}
	}

	public static String AllAppsUrl {
		get {
			return "https://play.google.com/store/apps/developer?id=TORVOTOR";
		}
	}

	public static String AppPurchaseURL {	
		get {
			CheckAppInfo();
			return currentAppInfo.appPurchaseURL;
		}
	}

	/// <summary>
	/// When webLink is true this returns an http store page for browsers; when false it returns a
	/// URI that the device's store app opens. On the Google branches, the string from
	/// GA.GetGooglePlayParamString is appended right after the bundle id.
	/// </summary>
	public static String GetAndroidMarketLink(String bundleId, Boolean webLink)
	{
		if (webLink)
		{
			return (IsAmazonBuild) ? 
					"http://www.amazon.com/gp/mas/dl/android?p=" + bundleId
				:	"http://play.google.com/store/apps/details?id=" + bundleId + GA.GetGooglePlayParamString(String.Empty, String.Empty);
		}
		else
		{
			return (IsAmazonBuild) ? 	
					"amzn://apps/android?p=" + bundleId 
				: "market://details?id=" + bundleId + GA.GetGooglePlayParamString(String.Empty, String.Empty);
		}
	}

	public String appDownloadURL { get { return GetAndroidMarketLink(bundleId, false); } }
	/// <summary>
	/// Sends users to the paid edition's store page when one is linked, otherwise to this product's
	/// own page.
	/// </summary>
	public String appPurchaseURL { get { return (fullVersionAppInfo != null) ? GetAndroidMarketLink(fullVersionAppInfo.bundleId, false) : GetAndroidMarketLink(bundleId, false); } }

	public static String AppRateURL {	
		get {
			CheckAppInfo();
			return currentAppInfo.appRateURL;
		}
	}
	public String appRateURL { get { return GetAndroidMarketLink(bundleId, false); } }

	// Static methods
	protected static Boolean IsAppInstalledForced( AppInfo app)
	{
		try {
			// Through JNI, takes the running Unity activity and asks its package manager for a
			// launch intent for the bundle id.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", app.bundleId);
			if (intent == null) throw new Exception("no launch intent");	// Android answers null for a package that is not installed
			Debug.LogWarning ("App Installed! ->"+app.bundleId);
			return true;
		}
		catch (Exception e) {
			// Any exception, including the one thrown above or a JNI failure when not running on
			// Android, becomes false with a warning.
			Debug.LogWarning ("App NOT Installed ->"+app.bundleId+"  Error: "+e.Message);
			return false;
		}
	}

	public static Boolean IsWindows8x()
	{
		if (SystemInfo.operatingSystemFamily != OperatingSystemFamily.Windows)
			return false;
		string os = SystemInfo.operatingSystem;
		// Finds the first digit in the OS string and returns true only if it is '8'. "Windows 8.1
		// (6.3.9600)" gives true, "Windows 10 (10.0)" stops at '1' and gives false, and a string
		// with no digits gives false.
		for (int i = 0; i < os.Length; i++)
		{
			if (os[i] == '8') {
				return true;
			}
			if (os[i] >= '0' && os[i] <= '9') {
				break;
			}
		}
		return false;
	}
	
	public static Boolean IsWindowsPhone8x()
	{
		if (SystemInfo.operatingSystemFamily != OperatingSystemFamily.Windows)
			return false;
		string os = SystemInfo.operatingSystem;
		// Applies the same first-digit test as IsWindows8x, but only after "Windows Phone" is
		// found somewhere in the OS string.
		if (os.IndexOf("Windows Phone") < 0)
			return false;
		for (int i = 0; i < os.Length; i++)
		{
			if (os[i] == '8') {
				return true;
			}
			if (os[i] >= '0' && os[i] <= '9') {
				break;
			}
		}
		return false;
	}

	public static Boolean IsAppInstalled( ID id) 
	{
		// Checks the product, then the registry entry of its paid edition. Since the instance
		// property already tries the paid package too, this second step reads that edition's own
		// cached state.
		AppInfo app = AppInfo.Get(id);
		if (app.isAppInstalled)
			return true;
		if (app.fullVersionAppInfo != null)
		{
			return AppInfo.Get(app.fullVersionAppInfo.id).isAppInstalled;
		}
		return false;
	}
	
	// For TRIAL \ PACK \ FULL Activations. Detect installed versions
	private bool appInstalled;
	/// <summary>
	/// Starts at -9999, far below game time, so the first read is due for a check.
	/// Utils.IsTimeoutReached decides when each later check is due, with 30 as its interval.
	/// </summary>
	private float lastAppCheckTime = -9999;
	public Boolean isAppInstalled {
		get {
			if (Utils.IsTimeoutReached(ref lastAppCheckTime, 30 )) 
			{
				try {
					// Tries this package first and, only if it is missing, the paid edition, so
					// owning either one counts as installed. The result is cached until the next
					// due check.
					appInstalled = IsAppInstalledForced( this );
					if (!appInstalled && fullVersionAppInfo != null) appInstalled = IsAppInstalledForced( fullVersionAppInfo );
				}
				catch (Exception e) {
					Debug.LogError("Error: "+e.Message);
					appInstalled = false;
				}
			}
			
			return appInstalled;
		}
	}

	public static Boolean StartAppIfInstalled(AppInfo app)
	{
		Debug.Log ("StartAppIfInstalled( "+app.bundleId+" )");
		// Any exception raised while getting the launch intent or starting the activity is logged
		// and gives false.
		try {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", app.bundleId);
			Debug.Log ("App Installed, starting!");
			jo.Call("startActivity", intent);
			Debug.Log ("OK!");
			return true;
		}
		catch (Exception e) {
			Debug.Log ("App NOT Installed ->"+app.bundleId+"  Error: "+e.Message);
			return false;
		}
	}

	public Boolean StartAppIfInstalled()
	{
		// Probes installation first, so the static launcher is only asked to start a package that
		// has a launch intent. The paid edition is tried second.
		if (IsAppInstalledForced(this))
			return StartAppIfInstalled(this);

		if (fullVersionAppInfo != null && IsAppInstalledForced(fullVersionAppInfo))
			return StartAppIfInstalled(fullVersionAppInfo);

		return false;
	}


	// *************** Init on Demand ***************

	public static void CheckAppInfo() 
	{
		// Builds the registry only once; later calls see currentAppInfo set and return at once.
		if (currentAppInfo == null)
		{
			{
				// Google Play
				AppInfo ai = new AppInfo(ID.SaveAnimalsFull, "net.torvotor.SaveAnimalsFull");
				ai.appName = "Учись читать (полная)";
				ai.appleId = "<APPLE_APP_ID_SAVE_ANIMALS_FULL>";
				ai.wp8AppId = "<WP8_APP_ID_SAVE_ANIMALS_FULL>";
				ai.wp10AppId = "<WP10_APP_ID_SAVE_ANIMALS_FULL>";
				ai.fullVersionAppInfo = null;
				// websiteLink starts from the field's default value and gets a per-product query
				// string appended.
				ai.websiteLink += "/?app=sa";
				ai.vkInfo = new SocialNetworkInfo( "???" );
				ai.facebookInfo = new SocialNetworkInfo( "???" );
				ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_SAVE_ANIMALS_FULL>";
				ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_SAVE_ANIMALS_FULL>";
				// Storing by the cast ID puts each entry in the slot that Get and _get read.
				appInfoArray[(int)ai.id] = ai;
				
				// Google Play
				ai = new AppInfo(ID.SaveAnimalsFree, "net.torvotor.SaveAnimalsFree");
				ai.appName = "Учись читать, спасай зверей";
				ai.appleId = "<APPLE_APP_ID_SAVE_ANIMALS_FREE>";
				ai.wp8AppId = "<WP8_APP_ID_SAVE_ANIMALS_FREE>";
				ai.wp10AppId = "<WP10_APP_ID_SAVE_ANIMALS_FREE>";
				// _get reads the slot filled above, so each paid entry must be stored before the
				// free entry that links to it. Reversing the order would leave fullVersionAppInfo
				// null.
				ai.fullVersionAppInfo = AppInfo._get(ID.SaveAnimalsFull);
				ai.websiteLink += "/?app=sa";
				ai.vkInfo = new SocialNetworkInfo( "???" );
				ai.facebookInfo = new SocialNetworkInfo( "???" );
				ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_SAVE_ANIMALS_FREE>";
				ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_SAVE_ANIMALS_FREE>";
				appInfoArray[(int)ai.id] = ai;
				

				// Google Play
				ai = new AppInfo(ID.LearnToRead, "net.torvotor.LearnToRead");
				ai.appName = "Learn to Read & Save the Animals";
				ai.appleId = "??";
				ai.wp8AppId = "???";
				ai.wp10AppId = "???";
				ai.fullVersionAppInfo = null;
				ai.websiteLink += "/?app=lr";
				ai.vkInfo = new SocialNetworkInfo( "???" );
				ai.facebookInfo = new SocialNetworkInfo( "???" );
				ai.googleLVL = "";
				ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_LEARN_TO_READ>";
				appInfoArray[(int)ai.id] = ai;
				
				// Общий
				ai = new AppInfo(ID.LearnAnimalsEx, "net.torvotor.LearnAnimalsEx");
				ai.appName = "Animals";
				ai.appleId = "<APPLE_APP_ID_ANIMALS_FULL>";
				ai.wp8AppId = "<WP8_APP_ID_ANIMALS_FULL>";
				ai.wp10AppId = "<WP10_APP_ID_ANIMALS_FULL>";
				ai.fullVersionAppInfo = null;
				ai.websiteLink += "/?app=a";
				ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_ANIMALS_FULL>" );
				ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_ANIMALS_FULL>" );
				ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_ANIMALS_FULL>";
				ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_ANIMALS_FULL>";
				appInfoArray[(int)ai.id] = ai;  
				
				// Общий
				ai = new AppInfo(ID.LearnAnimalsExBetaTest, "net.torvotor.LearnAnimalsExBetaTest");
				ai.appName = "Animals Test";
				ai.appleId = "?????";
				ai.wp8AppId = "?????";
				ai.wp10AppId = "???";
				ai.fullVersionAppInfo = null;
				ai.websiteLink += "/?app=a";
				ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_ANIMALS_BETA>" );
				ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_ANIMALS_FULL>" );
				ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_ANIMALS_BETA>";
				ai.googleAnalyticsTrackingCode = "???";
				appInfoArray[(int)ai.id] = ai;  

				{
					// Google Play
					ai = new AppInfo(ID.LearnAnimalsFree, "net.torvotor.LearnAnimals");
					ai.appName = "Animals";
					ai.appleId = "<APPLE_APP_ID_ANIMALS_FREE>";
					ai.wp8AppId = "<WP8_APP_ID_ANIMALS_FREE>";
					ai.wp10AppId = "<WP10_APP_ID_ANIMALS_FREE>";
					// Relies on LearnAnimalsEx having been stored earlier in this method.
					ai.fullVersionAppInfo = AppInfo._get(ID.LearnAnimalsEx);
					ai.websiteLink += "/?app=a";
					ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_ANIMALS_FREE>" );
					ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_ANIMALS_FREE>" );
					ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_ANIMALS_FREE>";
					ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_ANIMALS_FREE>";
					appInfoArray[(int)ai.id] = ai;  
				}

				{
					// Google Play
					ai = new AppInfo(ID.Nature, "net.torvotor.Nature");
					ai.appName = "Nature";
					ai.appleId = "<APPLE_APP_ID_NATURE>";
					ai.wp8AppId = "<WP8_APP_ID_NATURE>";
					ai.wp10AppId = "<WP10_APP_ID_NATURE>";
					ai.fullVersionAppInfo = null;
					ai.websiteLink += "/?app=nature";
					ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_NATURE>" );
					ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_NATURE>" );
					ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_NATURE>";
					ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_NATURE>";
					appInfoArray[(int)ai.id] = ai;
					
					// Google Play
					ai = new AppInfo(ID.VegeFruits, "net.torvotor.VegeFruits");
					ai.appName = "VegeFruits";
					ai.appleId = "<APPLE_APP_ID_VEGEFRUITS>";
					ai.wp8AppId = "<WP8_APP_ID_VEGEFRUITS>";
					ai.wp10AppId = "<WP10_APP_ID_VEGEFRUITS>";
					// Relies on Nature being stored just above.
					ai.fullVersionAppInfo = AppInfo._get(ID.Nature);
					ai.websiteLink += "/?app=vf";
					ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_VEGEFRUITS>" );
					ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_VEGEFRUITS>" );
					ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_VEGEFRUITS>";
					ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_VEGEFRUITS>";
					appInfoArray[(int)ai.id] = ai;
					
					// Google Play
					ai = new AppInfo(ID.HumanWorld, "net.torvotor.HumanWorld");
					ai.appName = "Human World";
					ai.appleId = "<APPLE_APP_ID_HUMAN_WORLD>";
					ai.wp8AppId = "<WP8_APP_ID_HUMAN_WORLD>";
					ai.wp10AppId = "<WP10_APP_ID_HUMAN_WORLD>";
					ai.fullVersionAppInfo = null;
					ai.websiteLink += "/?app=hw";
					ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_HUMAN_WORLD>" );
					ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_HUMAN_WORLD>" );
					ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_HUMAN_WORLD>";
					ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_HUMAN_WORLD>";
					appInfoArray[(int)ai.id] = ai;
					
					// Google Play
					ai = new AppInfo(ID.Transport, "net.torvotor.Transport");
					ai.appName = "Cars";
					ai.appleId = "<APPLE_APP_ID_TRANSPORT>";
					ai.wp8AppId = "<WP8_APP_ID_TRANSPORT>";
					ai.wp10AppId = "<WP10_APP_ID_TRANSPORT>";
					// Relies on HumanWorld being stored just above.
					ai.fullVersionAppInfo = AppInfo._get(ID.HumanWorld);
					ai.websiteLink += "/?app=cars";
					ai.vkInfo = new SocialNetworkInfo( "<VK_APP_ID_TRANSPORT>" );
					ai.facebookInfo = new SocialNetworkInfo( "<FACEBOOK_APP_ID_TRANSPORT>" );
					ai.googleLVL = "<GOOGLE_PLAY_LICENSE_KEY_TRANSPORT>";
					ai.googleAnalyticsTrackingCode = "<GA_TRACKING_ID_TRANSPORT>";
					appInfoArray[(int)ai.id] = ai;
				}

				
				// Picks which entry this build reports as itself. Id, BundleId, IsFullVersion and
				// the other static accessors all read this entry, so building another product
				// means changing this ID.
				currentAppInfo =  _get(ID.HumanWorld);
			}
		}
	}
}
