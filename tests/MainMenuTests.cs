/*
 * Drives the main menu through the input scripts passed to Game.Do, then checks the scene text
 * from Commands.Show, the current level, stored preferences and counted sounds. Every test begins
 * with Game.Start, sometimes with a callback that writes PlayerPrefs before the menu reads them.
 * Each then waits so the menu has laid out before it is queried. Stars, language and long-press
 * behaviour all come from preference keys. PickedLanguageRenamesTheSetsAndIsKept switches back to
 * English at its end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MainMenuShowsTheSetsWithStarsAndOpensOneHeldForItsName()
	{
		// The callback runs before the menu loads, so the stored key is already there when
		// Tableware reads its stars. Keys join the set and the language, as in
		// "stars:Tableware-EN".
		Game.Start(Levels.MainMenu, null, () => PlayerPrefs.SetInt("stars:Tableware-EN", 2));
		Game.Do("wait 1");
		Assert.Contains("item grid/Musical Instruments: Musical Instruments", Commands.Show());
		Assert.Equal(2, GameObject.Find("Tableware").GetComponentInChildren<LittleStars>().starCount);
		// A set with no stored key reports -1, not 0.
		Assert.Equal(-1, GameObject.Find("Transport").GetComponentInChildren<LittleStars>().starCount);

		// A one-second hold shows the name as a hint and plays its sound once while the level
		// stays on the menu. Only the click after it changes level.
		Game.Do("hold Tableware 1", "wait 0.2");
		Assert.Equal("Tableware", Game.Get<UILabel>("labelHint").text);
		Assert.Equal(1, Game.Count("sound: Tableware/EN/Names/Tableware"));
		Assert.Equal(Levels.MainMenu, Host.level);

		Game.Do("click Tableware", "wait 0.2");
		Assert.Equal(Levels.StudyCards, Host.level);
		// The chosen set reaches the study level through Params under "CardSet".
		Assert.Equal("Tableware", Params.Get<string>("CardSet"));
	}

	[Fact]
	public void ADragPastTheLastItemSpringsBackInsideTheSetsAndComingBackRestoresIt()
	{
		Game.Start(Levels.MainMenu);
		// A -5000 drag overshoots the end of the list. The two-second wait lets the view settle
		// back before the camera and the visible items are read.
		Game.Do("wait 1", "drag Transport -5000", "wait 2");
		float scrolled = GameObject.Find("menuCamera").transform.localPosition.x;
		string shown = Items();
		Assert.Contains("item grid/Buildings: Buildings", shown);
		Assert.DoesNotContain("item grid/Transport", shown);

		Game.Do("click Buildings", "wait 0.5", "click buttonBack", "wait 1");
		Assert.Equal(Levels.MainMenu, Host.level);
		// A precision of 1 compares the two x positions rounded to one decimal place.
		Assert.Equal(scrolled, GameObject.Find("menuCamera").transform.localPosition.x, 1);
		Assert.Equal(shown, Items());
	}

	// the sets that show lists: those in the menu's view (the fixed ad alternates each start)
	static string Items()
	{
		// Keeps only "item " lines and drops those containing "/ad", so captures from two starts
		// can be compared as whole strings.
		return string.Join("\n", Commands.Show().Split('\n').Where(line => line.StartsWith("item ") && !line.Contains("/ad")));
	}

	[Fact]
	public void StarsAreKeptForEachLanguage()
	{
		// Stars stored only for RU read as -1 under EN. They show as a filled third star once the
		// language is RU and the menu is loaded again.
		Game.Start(Levels.MainMenu, null, () => PlayerPrefs.SetInt("stars:Transport-RU", 3));
		Game.Do("wait 0.5");
		Assert.Equal(-1, GameObject.Find("Transport").GetComponentInChildren<LittleStars>().starCount);

		Language.SwitchLanguage(LanguageCode.RU);
		// The menu is reloaded so it reads the stars again for the new language.
		Host.LoadLevel(Levels.MainMenu);
		Game.Do("wait 0.5");
		Assert.Contains("texture grid/Transport/stars/star3: starFilled", Commands.Show());
	}

	[Fact]
	public void PickedLanguageRenamesTheSetsAndIsKept()
	{
		Game.Start(Levels.MainMenu);
		Game.Do("wait 1", "click buttonLanguage", "wait 0.5");
		Assert.Equal(Levels.Settings, Host.level);
		Assert.Contains("sprite EN", Commands.Show());

		Game.Do("click RU");
		// Picking a language sets its sprite's alpha to 1 and the others' to 0.
		Assert.Equal(1f, Game.Get<UISprite>("RU").alpha);
		Assert.Equal(0f, Game.Get<UISprite>("EN").alpha);
		// RU is picked first and UK last, and UK is the one kept. Holding Transport then checks
		// the UK name and that the UK sound plays once.
		Game.Do("click UK", "click buttonBack", "wait 1", "hold Transport 1");
		Assert.Equal(LanguageCode.UK, Language.CurrentLanguage());
		Assert.Contains("item grid/Transport: Транспорт", Commands.Show());
		Assert.Equal(1, Game.Count("sound: Transport/UK/Names/Transport"));

		string prefsFile = Host.prefsFile;
		// With the path pointed at another file the key is absent, which shows that "Language" was
		// written to the real preferences file. Restoring the path reads back "UK".
		Host.prefsFile += ".other";
		Assert.False(PlayerPrefs.HasKey("Language"));
		Host.prefsFile = prefsFile;
		Assert.Equal("UK", PlayerPrefs.GetString("Language"));
		Language.SwitchLanguage(LanguageCode.EN);
	}

	[Fact]
	public void WithLongTapToChangeLanguageOnlyALongPressOpensTheLanguages()
	{
		// With LongTapToChangeLanguage set to 1, a plain click leaves the menu in place, and a
		// 3.1-second hold opens Settings.
		Game.Start(Levels.MainMenu, null, () => PlayerPrefs.SetInt("LongTapToChangeLanguage", 1));
		Game.Do("wait 1", "click buttonLanguage", "wait 0.5");
		Assert.Equal(Levels.MainMenu, Host.level);
		Game.Do("hold buttonLanguage 3.1", "wait 0.5");
		Assert.Equal(Levels.Settings, Host.level);
	}

	[Fact]
	public void AboutOpensOnALongPressOnlyAndGoesBack()
	{
		Game.Start(Levels.MainMenu);
		// Neither the click nor the two-second hold leaves the menu. The 3.1-second hold after
		// them opens About.
		Game.Do("wait 1", "click buttonAbout", "hold buttonAbout 2", "wait 0.5");
		Assert.Equal(Levels.MainMenu, Host.level);
		Game.Do("hold buttonAbout 3.1", "wait 0.5");
		Assert.Equal(Levels.About, Host.level);
		Game.Do("click buttonBack", "wait 0.5");
		Assert.Equal(Levels.MainMenu, Host.level);
	}

	[Fact]
	public void EscapeTwiceInQuickSuccessionQuits()
	{
		Game.Start(Levels.MainMenu);
		// Two escapes 0.3 seconds apart quit.
		Game.Do("wait 1", "key escape", "wait 0.3", "key escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void EscapeAloneShowsTheHintAndStartsAgain()
	{
		Game.Start(Levels.MainMenu);
		// After 0.6 seconds the hint shows, and a second escape at that gap starts over instead of
		// quitting.
		Game.Do("wait 1", "key escape", "wait 0.6");
		Assert.True(Game.Visible("hintMessageSun"));
		Game.Do("key escape", "wait 0.6");
		Assert.False(Host.quit);
	}
}
