/*
 * Builds the cross-promotion list of other card sets and shows it in one of three modes: an icon
 * button, one card in the film strip, or one card that links to all apps. Start waits one frame,
 * then InitAdInfoList picks entries by current app id, full or free version and language.
 * InitAdCards then sorts each entry into installed, advertisable or disabled and reports it to
 * analytics. The static adIndex survives scene loads, so each rebuild shows the next advertisable
 * entry in turn. Static helpers read and write PlayerPrefs flags that switch ads off per card set
 * or per app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdControl : MonoBehaviour
{
	/// <summary>
	/// Serializable so the list appears in the Inspector; the constructor resolves the card set,
	/// checks once whether its auto-start app is installed and leaves adDisplayTime at -1.
	/// </summary>
	[System.Serializable]
	public struct AdInfo
	{
		public string cardSetId;
        public CardSetInfo cardSetInfo;
		public bool showIfInstalled;
		public bool isInstalled;
		public float adDisplayTime;
     
        public AdInfo(string mCardSetId, bool mShowIfInstalled)
        {
            cardSetId = mCardSetId;
            cardSetInfo = new CardSetInfo(mCardSetId);
            showIfInstalled = mShowIfInstalled;
            // Captured at construction, so a later install is only seen after the list is rebuilt.
            isInstalled = AppInfo.Get(cardSetInfo.autoStartAppId).isAppInstalled;
            adDisplayTime = -1;
        }
	}

    /// <summary>
    /// AdButton hands one entry to adIconButton, AdFilmSingleApp spawns one AdCard for it, and
    /// AdFilmAllAps spawns a single "zMoreApps" card.
    /// </summary>
    public enum AdShowMode
    {
        AdButton,
        AdFilmSingleApp,
        AdFilmAllAps,
    }

    /// <summary>
    /// SimulateAllInstalled treats every entry as installed; ShowAllIgnoreRunCount bypasses the day
    /// and run thresholds in DoShowAd.
    /// </summary>
    public enum DebugMode
    {
        None,
        SimulateAllInstalled,
        ShowAllIgnoreRunCount
    }

	public List<AdInfo> adInfoList;
	public AdCard adCardPrefab;
    public UIAnchor FilmFillerRight;
    public UILabel labelHint;

    public AdShowMode adShowMode;
    public bool showIfInstalled;
    public AdIconButton adIconButton;

    [Tooltip("RunDayCount - показываем рекламу только после прошествия этого количества дней")]
    public int RunDayCount = 2;
    [Tooltip("RunVersionCount - показываем рекламу только после такого количества запусков этой версии")]
    public int RunVersionCount = 2;

    public DebugMode debugMode;
    public bool execute;

    /// <summary>
    /// Static, so it keeps its value across scene reloads; InitAdCards wraps it to 0 once it passes
    /// the number of advertisable entries.
    /// </summary>
    private static int adIndex;

    /// <summary>
    /// Stays true until the first doInitializeAd finishes, so GA_InitAdCardEvent reports card
    /// states during the first build of the process only.
    /// </summary>
    static bool isFirstStart = true;
	/// <summary>
	/// Gates the analytics event in IsAdEnabledForStudyCard; InitAdCards clears it unless the mode
	/// is AdFilmAllAps, and DisplayAllAppCard clears it itself.
	/// </summary>
	static bool logThisOnce = true;

    public enum AppState // for GA
    {
        NotInstalled,
        Installed,
        AdDisabled
    }

    // ######### Static Methods #########
    public static string GetCardsetId(CardSetInfo cardSetInfo)
    {
        return AddVersionCode(cardSetInfo.resourcePath);
    }

    /// <summary>
    /// Trims and appends an underscore and a fixed number, so " Animals " becomes "Animals_655".
    /// </summary>
    public static string AddVersionCode(string str)
    {
        return str.Trim() + "_" + 655;
    }


    public static bool IsAdEnabledForCardset(CardSetInfo cardSetInfo)
    {
		// The free version always allows ads; the full version allows them until
		// DisableAdForCardset stores a nonzero flag under this card set's key.
		return !AppInfo.CurrentAppInfo.isFullVersion || 
            PlayerPrefs.GetInt(GetCardsetId(cardSetInfo), 0) == 0;
    }

	public static bool IsAdEnabledForStudyCard(AppInfo.ID demoCardId)
	{
        bool gameIsInstalled = AppInfo.IsAppInstalled(demoCardId);

		// Same rule keyed by the app id string, and also requires that the app is not installed.
		bool b =  (!AppInfo.CurrentAppInfo.isFullVersion || 
                  PlayerPrefs.GetInt(AddVersionCode("" + demoCardId), 0) == 0)
               && gameIsInstalled == false;

		// Installed takes precedence in the label; b is always false for an installed app anyway.
		if (logThisOnce)
        {
            string mode = "Disabled";
            if (gameIsInstalled) // приложение уже установлено
            {
                mode = "Installed";
            }
            else if (b) // реклама разрешена -> показываем
            {
                mode = "Enabled";
            }
            // else - реклама Запрещена -> НЕ показываем

            GA.LogEvent("Ads", demoCardId.ToString(), mode, 0L);
		}
		return b;
	}

	/// <summary>
	/// Sets the card set flag and, when a study card is given, the flag for its demo app, so both
	/// IsAdEnabled checks return false in the full version.
	/// </summary>
	public static void DisableAdForCardset(CardSetInfo cardSetInfo, StudyCard selectedCard)
	{
		PlayerPrefs.SetInt(GetCardsetId(cardSetInfo), 1);
		if (selectedCard != null)
		{
			PlayerPrefs.SetInt(AddVersionCode("" + selectedCard.info.demoCardInfo.demoAppId), 1);
		}
	}
    // ######### Static Methods #########

	void Start()
    {
// Forced to None on each start, so the debug paths only act if the value is changed afterwards.
debugMode = DebugMode.None;

        StartCoroutine(doInitializeAd());
	}

	IEnumerator doInitializeAd() // вынесено в отдельный метод, т.к. не все адкарты инициализируются с первого кадра
    {
		yield return 0;
		InitAdInfoList();
		InitAdCards();
        // Cleared only after InitAdCards, so the per-card analytics events of the first build
        // still go out.
        isFirstStart = false;
    }

    void InitAdInfoList() // набор Всех Реклам в игре
    {
        // Cleared first so that rebuilding from Update does not duplicate entries.
        adInfoList.Clear();
		AppInfo.ID id = AppInfo.CurrentAppInfo.id;
		bool isFullVersion = AppInfo.CurrentAppInfo.isFullVersion;

		// Each block skips the pair containing the current app and adds either the full or the
		// free variant; for example, a free Nature app adds zAnimalsFree, then zTransport, and
		// skips the third block.
		if (id != AppInfo.ID.AnimalSounds
			&& id != AppInfo.ID.LearnAnimalsEx
			&& id != AppInfo.ID.LearnAnimalsExBetaTest)
		{
			if (isFullVersion)
			{
				adInfoList.Add(new AdInfo("zAnimalsFull", true));
			}
			else
			{
			    adInfoList.Add(new AdInfo("zAnimalsFree", true));
			}
		}

		if (id != AppInfo.ID.Transport
			&& id != AppInfo.ID.HumanWorld)
		{
			if (isFullVersion)
			{
				adInfoList.Add(new AdInfo("zHuman", true));
			}
			else
			{
				adInfoList.Add(new AdInfo("zTransport", true));
			}
		}

		if (id != AppInfo.ID.Nature
			&& id != AppInfo.ID.VegeFruits)
		{
			if (isFullVersion)
			{
				adInfoList.Add(new AdInfo("zNature", true));
			}
			else
			{
				adInfoList.Add(new AdInfo("zVegeFruits", true));
			}
		}            

		// zSaveAnimals is added only for RU or UK; it and zLearnToRead pass false, so they never
		// appear as installed links.
		if (Language.CurrentLanguage() == LanguageCode.RU || Language.CurrentLanguage() == LanguageCode.UK)
		{	adInfoList.Add(new AdInfo("zSaveAnimals", false)); }

		adInfoList.Add(new AdInfo("zLearnToRead", false));
	}

    bool DoShowAd()
    {
        // With the defaults of 2 and 2, the first run on the first day gives 1 and 1, so no ad; a
        // second run on a second distinct day gives 2 and 2, so ads show.
        return
            (DaysFromInstall.GetRunDayCount() >= RunDayCount &&      // RunDayCount - показываем рекламу только после прошествия этого количества дней
             DaysFromInstall.GetRunVersionCount() >= RunVersionCount) // RunVersionCount - после такого количества запусков этой версии
         ||  debugMode == DebugMode.ShowAllIgnoreRunCount;
    }

    void InitAdCards()
    {
        var ads = new List<AdInfo>();
        AdCard firstAdCard = null;
		for (int i = 0; i < adInfoList.Count; i++)
        {
			// An installed app becomes a link card only when both the entry and this component
			// allow it; firstAdCard keeps the last such card unless an ad card replaces it below.
			if (adInfoList[i].isInstalled || debugMode == DebugMode.SimulateAllInstalled) // Приложение установлено на этом телефоне
			{
				if (adInfoList[i].showIfInstalled && showIfInstalled)
				{
					firstAdCard = DisplayAdCard(adInfoList[i], "zLink_" + i);
				}
				GA_InitAdCardEvent(adInfoList[i].cardSetInfo, AppState.Installed);
			}

			else if (IsAdEnabledForCardset(adInfoList[i].cardSetInfo)) // Платная версия отключает рекламу
			{
				// Only not-installed entries with ads enabled are candidates for display.
				ads.Add(adInfoList[i]);
				GA_InitAdCardEvent(adInfoList[i].cardSetInfo, AppState.NotInstalled);
			}

			else // Реклама Отключена. GA_Event
			{
                GA_InitAdCardEvent(adInfoList[i].cardSetInfo, AppState.AdDisabled);
            }
        }

		// logThisOnce
        if (adShowMode != AdShowMode.AdFilmAllAps)
        {
			// The all-apps mode leaves the flag set here because DisplayAllAppCard clears it.
			logThisOnce = false;
        }

        // At most one entry is shown per build.
        if (DoShowAd() && ads.Count > 0)
		{
            // Wraps around; with 3 candidates and adIndex 3, it shows entry 0.
            if (adIndex >= ads.Count)
                adIndex = 0;

            if (adShowMode == AdShowMode.AdButton)
                adIconButton.Display(ads[adIndex].cardSetId, ads[adIndex].cardSetInfo);
            else if (adShowMode == AdShowMode.AdFilmSingleApp)
                firstAdCard = DisplayAdCard(ads[adIndex], "zzAd_" + adIndex);
            else if (adShowMode == AdShowMode.AdFilmAllAps)
                firstAdCard = DisplayAllAppCard(ads[adIndex], "zzAdAllApp");

            // Advancing the static index makes the next scene load show the next entry.
            adIndex++;
        }

        // UIGrid lays the new children out only after Reposition.
        GetComponent<UIGrid>().Reposition();

        // The right filler stays anchored as before when no card was created.
        if (firstAdCard != null)
            FilmFillerRight.widgetContainer = firstAdCard.mainMenuItem.GetComponent<UITexture>();
    }

    /// <summary>
    /// Returns null without creating anything when no advert study cards exist; otherwise it
    /// creates a single "zMoreApps" card with the hint on and the all-apps flag set.
    /// </summary>
    AdCard DisplayAllAppCard(AdInfo adInfo, string objName)
	{
		StudyCardInfo[] cards = StudyCards.GetAdvertCards();

		logThisOnce = false;
		if (cards.Length == 0)
		{
			return null; // we can't display card WITHOUT StudyCards !!!
		}

		AdCard card = GameObject.Instantiate(adCardPrefab);
		card.name = objName;
		// Parenting then resetting scale keeps the card a unit-scale child of the grid.
		card.transform.parent = transform;
		card.transform.localScale = new Vector3(1, 1, 1);
		card.Init("zMoreApps", new CardSetInfo("zMoreApps"), true, true);
		card.mainMenuItem.labelHint = labelHint;
		return card;
	}

	AdCard DisplayAdCard(AdInfo adInfo, string objName) // inited by AdInfo-List
    {
		AdCard card = GameObject.Instantiate(adCardPrefab);
		card.name = objName;
        card.transform.parent = transform;
        card.transform.localScale = new Vector3(1, 1, 1);

		// The hint shows only for an app that is not installed and not simulated as installed.
		bool showHint = !(AppInfo.Get(adInfo.cardSetInfo.autoStartAppId).isAppInstalled || debugMode == DebugMode.SimulateAllInstalled);

		card.Init(adInfo.cardSetId, adInfo.cardSetInfo, showHint, adShowMode == AdShowMode.AdFilmAllAps);
		card.mainMenuItem.labelHint = labelHint;
		return card;
	}

	void Update() // Имитация - из Инспектора - без перезапуска игры
    {
        // Rebuilds only the info list from the Inspector; the cards already shown are not
        // recreated.
        if (execute)
        {
            InitAdInfoList();
            execute = false;
        }
    }

    void GA_InitAdCardEvent(CardSetInfo cardSetInfo, AppState appState)
    {
        // Sends only during the first build and only in AdButton mode; the value sent is the enum
        // ordinal, 0 to 2.
        if (isFirstStart && adShowMode == AdShowMode.AdButton)
        {
            string state = "???";
            switch (appState)
            {
                case AppState.AdDisabled:  state = "Ad Disabled"; break;
                case AppState.Installed:   state = "Installed"; break;
                case AppState.NotInstalled:state = "Not Installed"; break;
            }

            GA.LogEvent("Ads", cardSetInfo.resourcePath, state, (long)appState);
        }
    }
}
