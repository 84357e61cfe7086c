using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StudyTests
{
	static CardSelector Selector
	{
		// Looks the selector up in the scene on every access, so after each Game.Start it returns
		// the new instance.
		get { return Object.FindObjectOfType<CardSelector>(); }
	}

	static string[] Cards()
	{
		return Selector.studyCards.Select(card => card.info.resName).ToArray();
	}

	[Fact]
	public void StudyShowsTheCardsInOrderSaysTheirNamesAndMovesCardToCard()
	{
		Game.Start(Levels.StudyCards, "Transport");
		Game.Do("wait 2");
		// Six picture cards in set order, then the exam card named Transport.
		Assert.Equal(new[] { "bus", "car", "train", "plane", "ship", "bicycle", "Transport" }, Cards());
		Assert.True(Selector.studyCards.Last().isExamCard);
		Assert.Contains("label infoLabelBottom: BUS", Commands.Show());
		Assert.Equal(1, Game.Count("sound: Transport/EN/Names/bus"));
		// On the first card the previous button is hidden.
		Assert.False(Game.Visible("buttonPrev"));

		Game.Do("click buttonNext", "wait 3");
		Assert.Contains("label infoLabelBottom: CAR", Commands.Show());
		// A -200 drag moves one card forward and a +200 drag one card back. Trace: from car, -200
		// gives train, +200 gives car, Prev gives bus, and a further +200 stays on bus. Its name
		// then plays a second time.
		Game.Do("drag cards -200", "wait 3");
		Assert.Contains("label infoLabelBottom: TRAIN", Commands.Show());
		Game.Do("drag cards 200", "wait 3", "click buttonPrev", "wait 3", "drag cards 200", "wait 3");
		Assert.Equal("bus", Selector.selectedCard.info.resName);
		Assert.Equal(2, Game.Count("sound: Transport/EN/Names/bus"));
	}

	[Fact]
	public void OnlyTheCardsNearTheViewHoldTheirImages()
	{
		Game.Start(Levels.StudyCards, "Transport");
		Game.Do("wait 2");
		// The held window reaches two cards in the direction of the last move and one behind,
		// clipped to indices 0 to 6. At card 0 that is 0 to 2, at card 4 after moving forward 3 to
		// 6, and at card 2 after moving back 0 to 3.
		Assert.Equal(new[] { 0, 1, 2 }, Loaded());
		for (int i = 0; i < 4; i++)
		{
			Game.Do("click buttonNext", "wait 3");
		}
		Assert.Equal(new[] { 3, 4, 5, 6 }, Loaded());
		Game.Do("click buttonPrev", "wait 3", "click buttonPrev", "wait 3");
		Assert.Equal(new[] { 0, 1, 2, 3 }, Loaded());
	}

	static int[] Loaded()
	{
		return Selector.studyCards.Where(card => card.isLoaded).Select(card => card.index).ToArray();
	}

	[Fact]
	public void TheViewIndexAndCentreFactorStopAtTheEnds()
	{
		Game.Start(Levels.StudyCards, "Transport");
		Game.Do("wait 1");
		float cell = Selector.uiGrid.cellWidth;
		// The index is x divided by the cell width, rounded and clamped to 0..6: 1.4 cells gives
		// 1, 1.6 gives 2, -1 gives 0 and 10 gives 6. The centre factor is twice the distance from
		// that index in cells and is not clamped: 1.6 gives 2 × (1.6 − 2) = −0.8, −0.5 gives −1,
		// and 10 gives 2 × (10 − 6) = 8.
		Assert.Equal(0, Selector.GetCurrentViewCardIndex(new Vector3(-cell, 0f)));
		Assert.Equal(6, Selector.GetCurrentViewCardIndex(new Vector3(10 * cell, 0f)));
		Assert.Equal(1, Selector.GetCurrentViewCardIndex(new Vector3(cell * 1.4f, 0f)));
		Assert.Equal(2, Selector.GetCurrentViewCardIndex(new Vector3(cell * 1.6f, 0f)));
		Assert.Equal(-0.8f, Selector.GetCurrentViewCenterFactor(new Vector3(cell * 1.6f, 0f)), 2);
		Assert.Equal(-1f, Selector.GetCurrentViewCenterFactor(new Vector3(-cell / 2, 0f)), 2);
		Assert.Equal(8f, Selector.GetCurrentViewCenterFactor(new Vector3(10 * cell, 0f)), 2);
	}

	[Fact]
	public void RandomCardOrderShufflesTheCardsButKeepsTheExamCardLast()
	{
		// The callback turns random order on and seeds Unity's Random with 3, so the shuffle comes
		// out the same on each run.
		Game.Start(Levels.StudyCards, "Furniture", () => { PlayerPrefs.SetInt("RandomCardOrder", 1); Random.InitState(3); });
		Game.Do("wait 1");
		string[] cards = Cards();
		Assert.NotEqual(new[] { "table", "chair", "bed", "sofa", "wardrobe", "shelf", "Furniture" }, cards);
		// Sorting the first six names shows they are the set's six picture cards, only reordered.
		Assert.Equal(new[] { "bed", "chair", "shelf", "sofa", "table", "wardrobe" }, cards.Take(6).OrderBy(name => name));
		Assert.Equal("Furniture", cards[6]);
	}

	[Fact]
	public void AnUnknownSetOpensTheDefaultSetAndNamesCanBeInSmallLetters()
	{
		// An unknown set name falls back to Buildings. With CapitalLetters at 0, the name shows as
		// "House" rather than in capitals as "BUS" does.
		Game.Start(Levels.StudyCards, "NoSuchSet", () => PlayerPrefs.SetInt("CapitalLetters", 0));
		Game.Do("wait 2");
		Assert.Equal("Buildings", Selector.studyCards.Last().info.resName);
		Assert.Contains("label infoLabelBottom: House", Commands.Show());
	}

	[Fact]
	public void ACopyrightedCardShowsItsLicenceForFiveSecondsAndOpensItsAddress()
	{
		Game.Start(Levels.StudyCards, "Transport");
		Game.Do("wait 2", "click buttonCopyright");
		// The first Transport card shows its licence and address joined by " | " on one label.
		Assert.Contains("button labelCopyrightInfo: CC BY-SA 4.0 | https://example.org/photos/bus", Commands.Show());
		Game.Do("click labelCopyrightInfo", "wait 5");
		Assert.Equal(1, Game.Count("OpenURL: https://example.org/photos/bus"));
		Assert.Equal(1, Game.Count("GA.LogEvent: cat:OpenURL act:CardSelector.OnCopyrightInfoClick"));
		Assert.False(Game.Visible("labelCopyrightInfo"));
		Assert.True(Game.Visible("buttonCopyright"));
	}

	[Fact]
	public void ACc0OrEmptyLicenceShowsNoCopyrightButton()
	{
		Game.Start(Levels.StudyCards, "Transport");
		Game.Do("wait 2", "click buttonNext", "wait 3");
		Assert.Equal("CC0 1.0", Selector.selectedCard.info.imageCopyright.license);
		Assert.False(Game.Visible("buttonCopyright"));
		Game.Do("click buttonNext", "wait 3");
		Assert.Equal(string.Empty, Selector.selectedCard.info.imageCopyright.license);
		Assert.False(Game.Visible("buttonCopyright"));
	}

	[Fact]
	public void TheExamButtonShowsForFiveSecondsAtTheLastCardToo()
	{
		Game.Start(Levels.StudyCards, "Transport");
		// The question button shows the exam button and plays the exam question sound. The button
		// is hidden again after 5.1 seconds.
		Game.Do("wait 2", "click buttonQuestion");
		Assert.True(Game.Visible("buttonExam"));
		Assert.Equal(1, Game.Count("sound: Common/EN/Sounds/examQuestion"));
		Game.Do("wait 5.1");
		Assert.False(Game.Visible("buttonExam"));

		for (int i = 0; i < 6; i++)
		{
			Game.Do("click buttonNext", "wait 3");
		}
		// Six Next clicks reach the exam card, where the exam button is visible. It opens Exam
		// with the same set in Params.
		Assert.True(Selector.selectedCard.isExamCard);
		Assert.True(Game.Visible("buttonExam"));
		Game.Do("click buttonExam", "wait 1");
		Assert.Equal(Levels.Exam, Host.level);
		Assert.Equal("Transport", Params.Get<string>("CardSet"));
	}

	[Fact]
	public void AfterAResizeTheCardsAndLayoutFitTheScreen()
	{
		Game.Start(Levels.StudyCards, "Transport");
		// A fresh transform becomes the bottom panel resizer's target so its scale can be read
		// after the resize.
		Transform panel = new GameObject("panel").transform;
		Game.Get<TransformResizer>("bottomPanel").target = panel;
		Game.Do("wait 2", "resize 1024 768", "wait 2");
		// At 1024 by 768 the cell is 960 wide, the first image is scaled to 960 by 640, the second
		// card sits one cell over at x 960, the cards' collider matches the screen, and the
		// panel's x scale is 111.
		Assert.Equal(960f, Selector.uiGrid.cellWidth);
		Assert.Equal(new Vector3(960f, 640f, 1f), Selector.studyCards[0].image.transform.localScale);
		Assert.Equal(960f, Selector.studyCards[1].transform.localPosition.x);
		Assert.Equal(new Vector3(1024f, 768f, 0f), Game.Get<BoxCollider>("cards").size);
		Assert.Equal(111f, panel.localScale.x);

		Game.Start(Levels.MainMenu);
		Game.Do("wait 1");
		// The menu camera's rect is captured before the resize and must differ after it.
		Rect view = Game.Get<Camera>("menuCamera").rect;
		Game.Do("resize 1024 768", "wait 0.5");
		Assert.NotEqual(view, Game.Get<Camera>("menuCamera").rect);
	}

	[Fact]
	public void PictureAspectsComeFromTheirTableElseOne()
	{
		Game.Start(Levels.StudyCards, "Transport");
		// Known names read from the aspect table, such as train at 2 and doctor at 0.75. An
		// unknown name returns 1 and logs one warning.
		Assert.Equal(2f, Utils.ImageAspects.Get("train"));
		Assert.Equal(0.75f, Utils.ImageAspects.Get("doctor"));
		Assert.Equal(1f, Utils.ImageAspects.Get("nosuch"));
		Assert.Equal(1, Game.Count("Warning: ERROR: Can't find aspect for: nosuch"));

		// Clearing the private static table and pointing resources at the temp folder forces a
		// reload that cannot find jpg_aspects, so every lookup returns 1 and logs an error.
		// Clearing the table again after the folder is restored makes the next lookup reload the
		// real table.
		FieldInfo table = typeof(Utils.ImageAspects).GetField("imageAspectTable", BindingFlags.NonPublic | BindingFlags.Static);
		string resources = Host.resourcesFolder;
		table.SetValue(null, null);
		Host.resourcesFolder = System.IO.Path.GetTempPath();
		Assert.Equal(1f, Utils.ImageAspects.Get("train"));
		Assert.Equal(1, Game.Count("Error: ERROR: Can't load imageAspectTable: jpg_aspects"));
		Host.resourcesFolder = resources;
		table.SetValue(null, null);
	}
}
