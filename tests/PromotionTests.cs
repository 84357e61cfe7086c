/*
 * Checks how sister apps are promoted and what follows: which promotion card or icon the main menu
 * shows, how it changes between starts, when a promotion turns off, and which analytics hits,
 * store links and app starts result. AdControl is reached through Ads after each Game.Start.
 * StartMenu forces its run-day and run counts to 1 and sets a show mode so that a promotion can
 * appear. Installed apps are simulated by adding package names to Host.installedPackages, usually
 * in the Game.Start callback so the names are present before the level reads them. Private static
 * flags of AdControl are set by reflection to reproduce first-start logging.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PromotionTests
{
	static AdControl Ads
	{
		// Looks the object up in the loaded scene on every access, so after a Game.Start it
		// returns that start's instance.
		get { return UnityEngine.Object.FindObjectOfType<AdControl>(); }
	}

	// the main menu on a run that may promote (RunDayCount and RunVersionCount reached) in the given mode
	static void StartMenu(AdControl.AdShowMode mode, Action before = null)
	{
		Game.Start(Levels.MainMenu, null, before);
		// Both counts and the mode are set right after Game.Start and before the one-second wait.
		// The callers then expect a single promotion card in the grid.
		Ads.RunDayCount = 1;
		Ads.RunVersionCount = 1;
		Ads.adShowMode = mode;
		Game.Do("wait 1");
	}

	static string Promoted()
	{
		// Single throws unless the grid holds exactly one AdCard. Each call therefore also checks
		// that one promotion is shown.
		return GameObject.Find("grid").GetComponentsInChildren<AdCard>().Single().mainMenuItem.cardSetId;
	}

	[Fact]
	public void EachStartPromotesTheNextSisterAppThatIsNotInstalled()
	{
		// Rotation wraps through this array. For example, if the first start promotes index 2, the
		// next must show apps[(2 + 1) % 3], which is "zAnimalsFull".
		string[] apps = { "zAnimalsFull", "zNature", "zLearnToRead" };
		StartMenu(AdControl.AdShowMode.AdFilmSingleApp);
		int first = Array.IndexOf(apps, Promoted());
		Assert.True(first >= 0);
		StartMenu(AdControl.AdShowMode.AdFilmSingleApp);
		Assert.Equal(apps[(first + 1) % 3], Promoted());

		// Two starts with Nature installed cover two turns of the rotation, and zNature is skipped
		// on both.
		for (int i = 0; i < 2; i++)
		{
			StartMenu(AdControl.AdShowMode.AdFilmSingleApp, () => Host.installedPackages.Add("net.torvotor.Nature"));
			Assert.NotEqual("zNature", Promoted());
		}
		// A GameObject converts to false when Find returns null, so no Nature icon is present.
		Assert.False(GameObject.Find("natureIcon"));
		// Clicking whichever promotion card is shown opens its demo set in the study level.
		Game.Do("click " + GameObject.Find("grid").GetComponentInChildren<AdCard>().name, "wait 0.2");
		Assert.Equal(Levels.StudyCards, Host.level);
	}

	[Fact]
	public void NothingIsPromotedBeforeTheRunDaysAndRunsAreReached()
	{
		// Without StartMenu the counts are not forced, so the grid holds no AdCard.
		Game.Start(Levels.MainMenu);
		Game.Do("wait 1");
		Assert.Empty(GameObject.Find("grid").GetComponentsInChildren<AdCard>());
		Assert.Equal(Levels.MainMenu, Host.level);
	}

	// as on the first main menu of a run, when AdControl logs the state of each promotion
	static void FirstStartOfTheRun()
	{
		// Both flags are private and static, so SetValue is given a null target. Setting them to
		// true reproduces a run's first menu, when each promotion's state is logged.
		foreach (string flag in new[] { "isFirstStart", "logThisOnce" })
		{
			typeof(AdControl).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		}
	}

	[Fact]
	public void AllAppsModeShowsMoreAppsAndButtonModeAnIcon()
	{
		// In all-apps mode the single card is zMoreApps, and the first-start log records one
		// Enabled event for LearnAnimalsEx.
		StartMenu(AdControl.AdShowMode.AdFilmAllAps, FirstStartOfTheRun);
		Assert.Equal("zMoreApps", Promoted());
		Assert.Equal(1, Game.Count("GA hit: event ec=Ads ea=LearnAnimalsEx el=Enabled"));
		Game.Do("click zzAdAllApp", "wait 2");
		// Clicking the all-apps card opens a study list of the three apps in this order.
		Assert.Equal(new[] { "zAnimals", "zNature", "zLearnToRead" }, UnityEngine.Object.FindObjectOfType<CardSelector>().studyCards.Select(card => card.info.resName));

		StartMenu(AdControl.AdShowMode.AdButton, FirstStartOfTheRun);
		// In button mode the first-start log reports zNature as Not Installed with value 0.
		Assert.Equal(1, Game.Count("GA hit: event ec=Ads ea=zNature el=Not Installed ev=0"));
		// The icon is captured before the wait. After the wait it must be active and show the
		// texture at its set's resource path.
		AdIconButton icon = Ads.adIconButton;
		Game.Do("wait 0.1");
		Assert.True(icon.gameObject.activeSelf);
		Assert.Contains("texture adIconButton/adIcon: " + new CardSetInfo(icon.cardSetId).resourcePath, Commands.Show());
		Game.Do("click adIconButton", "wait 0.7");
		Assert.Equal(Levels.StudyCards, Host.level);
		// The icon's set id is passed to the study level through Params as "CardSet".
		Assert.Equal(icon.cardSetId, Params.Get<string>("CardSet"));
	}

	[Fact]
	public void ShowOneAdOnlyShowsItsAdsInTurn()
	{
		Game.Start(Levels.MainMenu);
		Game.Do("wait 0.5");
		// Exactly one of the two fixed ads shows per start, and the next start shows the other, so
		// the presence of adLearnToRead flips.
		bool learnToRead = GameObject.Find("adLearnToRead");
		Assert.NotEqual(learnToRead, (bool)GameObject.Find("adSaveAnimals"));
		Game.Start(Levels.MainMenu);
		Game.Do("wait 0.5");
		Assert.NotEqual(learnToRead, (bool)GameObject.Find("adLearnToRead"));
	}

	[Fact]
	public void APromotionIsOnUntilTurnedOffOrItsAppInstalled()
	{
		Game.Start(Levels.MainMenu);
		CardSetInfo nature = new CardSetInfo("zNature");
		Assert.True(AdControl.IsAdEnabledForCardset(nature));
		Assert.True(AdControl.IsAdEnabledForStudyCard(AppInfo.ID.Nature));
		// Turning off the card set's promotion leaves IsAdEnabledForStudyCard true for the same
		// app, so the two are stored apart.
		AdControl.DisableAdForCardset(nature, null);
		Assert.False(AdControl.IsAdEnabledForCardset(nature));
		Assert.True(AdControl.IsAdEnabledForStudyCard(AppInfo.ID.Nature));

		Assert.True(AdControl.IsAdEnabledForStudyCard(AppInfo.ID.SaveAnimalsFree));
		// The free app's promotion turns off once its full package is installed and the menu
		// starts again.
		Game.Start(Levels.MainMenu, null, () => Host.installedPackages.Add("net.torvotor.SaveAnimalsFull"));
		Assert.False(AdControl.IsAdEnabledForStudyCard(AppInfo.ID.SaveAnimalsFree));
	}

	[Fact]
	public void MoreAppsListsTheAppsNotInstalledNorTurnedOffForTheLanguage()
	{
		Game.Start(Levels.MainMenu);
		// Under EN three apps are listed; under RU zSaveAnimals is added.
		Assert.Equal(new[] { "zAnimals", "zNature", "zLearnToRead" }, StudyCards.GetAdvertCards().Select(card => card.resName));
		Language.SwitchLanguage(LanguageCode.RU);
		Assert.Equal(new[] { "zAnimals", "zNature", "zSaveAnimals", "zLearnToRead" }, StudyCards.GetAdvertCards().Select(card => card.resName));
		// Storing 1 under the versioned LearnToRead key turns that promotion off, and installing
		// LearnAnimalsEx removes zAnimals. The list is read again after a 31-second wait.
		PlayerPrefs.SetInt(AdControl.AddVersionCode("LearnToRead"), 1);
		Host.installedPackages.Add("net.torvotor.LearnAnimalsEx");
		Game.Do("wait 31");
		Assert.Equal(new[] { "zNature", "zSaveAnimals" }, StudyCards.GetAdvertCards().Select(card => card.resName));
		// Switches back to English so later tests start in it.
		Language.SwitchLanguage(LanguageCode.EN);
	}

	static void ToTheDemoCard()
	{
		// Three Next clicks with three-second waits move from the first card to the fourth. In
		// zAnimalsFull that is the zAnimals demo card.
		Game.Do("wait 2", "click buttonNext", "wait 3", "click buttonNext", "wait 3", "click buttonNext", "wait 3");
	}

	[Fact]
	public void ADemoCardOffersItsAppForALongPressAndOpensItOnceInstalled()
	{
		Game.Start(Levels.StudyCards, "zAnimalsFull");
		// The demo set holds three animal cards followed by its app card.
		Assert.Equal(new[] { "cat", "dog", "cow", "zAnimals" }, UnityEngine.Object.FindObjectOfType<CardSelector>().studyCards.Select(card => card.info.resName));
		ToTheDemoCard();
		string shown = Commands.Show();
		Assert.Contains("label infoLabelCenter: Baby Learns Animals", shown);
		Assert.Contains("button buttonPurchase: Download", shown);
		Assert.DoesNotContain("buttonQuestion", shown);
		// A click only shows the long-press hint and opens no URL. A 2.1-second hold opens the
		// store page once, with "day_0" as the referrer term because the install day is today.
		Game.Do("click buttonPurchase");
		Assert.True(Game.Visible("hintMessageLongClick"));
		Assert.Equal(0, Game.Count("OpenURL"));
		Game.Do("hold buttonPurchase 2.1");
		Assert.Equal(1, Game.Count("OpenURL: market://details?id=net.torvotor.LearnAnimalsEx&referrer=utm_source%3Dtorvotor-app%26utm_medium%3DHumanWorld%26utm_term%3Dday_0"));

		// After the install and the wait, the button reads Open. Clicking it starts the app and
		// returns to the menu.
		Game.Do("install net.torvotor.LearnAnimalsEx", "wait 31");
		Assert.Contains("button buttonPurchase: Open", Commands.Show());
		Game.Do("click buttonPurchase", "wait 0.1");
		Assert.Equal(1, Game.Count("startActivity: net.torvotor.LearnAnimalsEx"));
		Assert.Equal(Levels.MainMenu, Host.level);
	}

	[Fact]
	public void ClosingADemoSetTurnsItsPromotionOff()
	{
		Game.Start(Levels.StudyCards, "zNature");
		ToTheDemoCard();
		// Closing the demo returns to the menu and stores 1 under the set id and under the bare
		// app name, both with the same suffix.
		Game.Do("click buttonCloseAd", "wait 0.1");
		Assert.Equal(Levels.MainMenu, Host.level);
		Assert.Equal(1, PlayerPrefs.GetInt("zNature_655"));
		Assert.Equal(1, PlayerPrefs.GetInt("Nature_655"));
	}

	[Fact]
	public void TheDemoSetOfAnInstalledAppStartsItAndLearnToReadOpens()
	{
		// With its app installed, opening the demo set starts that app at once and returns to the
		// menu.
		Game.Start(Levels.StudyCards, "zAnimalsFull", () => Host.installedPackages.Add("net.torvotor.LearnAnimalsEx"));
		Game.Do("wait 0.1");
		Assert.Equal(1, Game.Count("startActivity: net.torvotor.LearnAnimalsEx"));
		Assert.Equal(Levels.MainMenu, Host.level);

		// zLearnToRead still opens in the study level and shows its name.
		Game.Start(Levels.StudyCards, "zLearnToRead");
		Game.Do("wait 2");
		Assert.Contains("label infoLabelCenter: Learn to Read", Commands.Show());
	}

	[Fact]
	public void AnalyticsStartWithTheAppAndLogItsScreens()
	{
		Game.Start(Levels.MainMenu);
		Game.Do("wait 1");
		// Analytics starts once with the app's package and version string.
		Assert.Equal(1, Game.Count("GA started: <GA_TRACKING_ID_HUMAN_WORLD> net.torvotor.HumanWorld 6.5.5"));
		// The First Start screen is logged once, and the install day is stored as today.
		Assert.Equal(1, Game.Count("GA hit: screenview cd=First Start"));
		Assert.Equal(1, Game.Count("GA hit: screenview cd=MainMenu"));
		Assert.Equal(DaysFromInstall.GetToday(), PlayerPrefs.GetInt("InstallDay"));
		// The route goes to Clothes, through the question and exam buttons, and back. Play and
		// Exam are logged once each, MainMenu a second time, and First Start stays at one.
		Game.Do("click Clothes", "wait 2", "click buttonQuestion", "click buttonExam", "wait 2", "click buttonBack", "wait 2");
		Assert.Equal(1, Game.Count("GA hit: screenview cd=Play:Clothes"));
		Assert.Equal(1, Game.Count("GA hit: screenview cd=Exam:Clothes"));
		Assert.Equal(2, Game.Count("GA hit: screenview cd=MainMenu"));
		Assert.Equal(1, Game.Count("GA hit: screenview cd=First Start"));
	}

	/// <summary>
	/// InstallDay is set to today minus days. Four days keeps its exact number, 5 to 9 share a
	/// name, 29 falls in 20-29, 364 falls in 180-365, and 365 is named day_366.
	/// </summary>
	[Theory]
	[InlineData(4, "day_4")]
	[InlineData(5, "day_5-9")]
	[InlineData(29, "day_20-29")]
	[InlineData(30, "day_30-60")]
	[InlineData(364, "day_180-365")]
	[InlineData(365, "day_366")]
	public void DaysFromInstallAreNamedByRange(int days, string name)
	{
		Game.Start(Levels.MainMenu, null, () => PlayerPrefs.SetInt("InstallDay", DaysFromInstall.GetToday() - days));
		Assert.Equal(name, DaysFromInstall.GetDaysStr());
		// The same range name is the utm_term at the end of the store referrer.
		Assert.Equal("&referrer=utm_source%3Dtorvotor-app%26utm_medium%3DHumanWorld%26utm_term%3D" + name, GA.GetGooglePlayParamString());
	}

	/// <summary>
	/// Counts use their own ranges. For example, 19 gives "10-20" while 20 gives "20-50", and 499
	/// gives "100-500" while 500 gives "500-9999".
	/// </summary>
	[Theory]
	[InlineData(4, "4")]
	[InlineData(5, "5-9")]
	[InlineData(19, "10-20")]
	[InlineData(20, "20-50")]
	[InlineData(499, "100-500")]
	[InlineData(500, "500-9999")]
	public void CountsAreNamedByRange(int value, string name)
	{
		Assert.Equal(name, DaysFromInstall.IntToStrRange(value));
	}

	[Fact]
	public void AppFactsAreTheCurrentApps()
	{
		Game.Start(Levels.MainMenu);
		Assert.Equal(AppInfo.ID.HumanWorld, AppInfo.Id);
		Assert.True(AppInfo.IsFullVersion);
		Assert.Equal("net.torvotor.HumanWorld", AppInfo.BundleId);
		Assert.Equal("Android-HumanWorld-EN", AppInfo.LongAppNameStr);
		Assert.Equal("Human World", AppInfo.CurrentAppInfo.getLocalizedAppName);
		Assert.Equal("torvotor-HumanWorld", AppInfo.CurrentAppInfo.appUrlScheme);
		string referrer = GA.GetGooglePlayParamString();
		// The rate URL and Transport's purchase URL both name the current app's package, followed
		// by the same referrer.
		Assert.Equal("market://details?id=net.torvotor.HumanWorld" + referrer, AppInfo.AppRateURL);
		Assert.Equal("market://details?id=net.torvotor.HumanWorld" + referrer, AppInfo.Get(AppInfo.ID.Transport).appPurchaseURL);
		// With true as the second argument, the link is the web store address for the given
		// package with the referrer appended.
		Assert.Equal("http://play.google.com/store/apps/details?id=net.torvotor.Nature" + referrer, AppInfo.GetAndroidMarketLink("net.torvotor.Nature", true));
	}

	[Fact]
	public void AFreeAppCountsAsInstalledWithItsFullVersionAndStarts()
	{
		// With only the HumanWorld package installed, Transport counts as installed and starting
		// it launches HumanWorld, while VegeFruits neither counts as installed nor starts.
		Game.Start(Levels.MainMenu, null, () => Host.installedPackages.Add("net.torvotor.HumanWorld"));
		Assert.True(AppInfo.IsAppInstalled(AppInfo.ID.Transport));
		Assert.False(AppInfo.IsAppInstalled(AppInfo.ID.VegeFruits));
		Assert.True(AppInfo.Get(AppInfo.ID.Transport).StartAppIfInstalled());
		Assert.Equal(1, Game.Count("startActivity: net.torvotor.HumanWorld"));
		Assert.False(AppInfo.Get(AppInfo.ID.VegeFruits).StartAppIfInstalled());
	}
}
