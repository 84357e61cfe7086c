/*
 * Drives the exam and slide show levels through Game, reading progress from the log: each play of
 * the question sound marks a new question, and each name sound a spoken card. Exam and SlideShow
 * find the level's live controller, so they only work after Game.Start has loaded that level.
 * Results are read from PlayerPrefs under "stars:" plus set and language, and from the Show
 * listing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExamTests
{
	static Exam Exam
	{
		get { return Object.FindObjectOfType<Exam>(); }
	}

	static string Image(int screenCard)
	{
		// Screen cards 0 to 3 give the names of the four clickable card images.
		return "screenCard" + screenCard + "Image";
	}

	// answers question q when it is asked: first a click on each of wrongCards wrong cards, then on the right one
	static void Answer(int q, int wrongCards)
	{
		// The (q+1)th play of the question sound means question q is being asked.
		Game.WaitFor(() => Game.Count("sound: Common/EN/Exam/Question") > q);
		for (int i = 1; i <= wrongCards; i++)
		{
			// Adding 1 to wrongCards modulo 4 picks only other screen cards while wrongCards is
			// below 4. Each wrong click is followed by a 0.6 s wait.
			Game.Do("click " + Image((Exam.rightScreenCardIndex + i) % 4), "wait 0.6");
		}
		Game.Do("click " + Image(Exam.rightScreenCardIndex));
	}

	[Fact]
	public void ExamAsksForEachCardCountsOneErrorAQuestionAndGivesStars()
	{
		Game.Start(Levels.Exam, "Transport");
		for (int q = 0; q < 6; q++)
		{
			Game.WaitFor(() => Game.Count("sound: Common/EN/Exam/Question") > q);
			// Every question shows four different cards.
			Assert.Equal(4, Exam.screenCards.Select(card => card.info.resName).Distinct().Count());
			string right = Exam.screenCards[Exam.rightScreenCardIndex].info.resName;
			Game.Do("wait 1.1");
			// After 1.1 s, the last log line must be the spoken name of the right card.
			Assert.EndsWith("sound: Transport/EN/Names/" + right + "\n", Game.Log.ToString());
			if (q == 0)
			{
				// Only the first question gets two wrong clicks. Both cards must be marked as
				// errors, and each wrong click must play the wrong sound.
				Game.Do("click " + Image((Exam.rightScreenCardIndex + 1) % 4), "wait 0.6", "click " + Image((Exam.rightScreenCardIndex + 2) % 4), "wait 0.6");
				Assert.Equal(2, Exam.screenCards.Count(card => card.IsCardAlreadyMarkedAsError()));
				Assert.Equal(2, Game.Count("sound: Common/Sounds/wrong"));
			}
			Game.Do("click " + Image(Exam.rightScreenCardIndex), "wait 2");
			// After the right click and 2 s, infoLabel shows the card's name in capitals.
			Assert.Contains("label infoLabel: " + right.ToUpper(), Commands.Show());
		}
		Game.WaitFor(() => PlayerPrefs.HasKey("stars:Transport-EN"));
		// Two errors in one question still give 3 stars, because errors are counted per question.
		Assert.Equal(3, PlayerPrefs.GetInt("stars:Transport-EN"));
		Game.Do("wait 1");
		Assert.Equal(3, Exam.stars.GetComponentsInChildren<UITexture>().Count(star => star.mainTexture.name == "starFilled"));
		Assert.Contains("label infoLabel: TRANSPORT", Commands.Show());

		// After the stars come the balloons. A click explodes the first one, the social panel
		// appears, and Back shows the third Transport star filled in the menu grid.
		Transform balloons = GameObject.Find("balloons").transform;
		Game.WaitFor(() => balloons.childCount > 0);
		Game.Do("click " + balloons.GetChild(0).name);
		Assert.Equal(1, Game.Count("Exploding..."));
		Game.WaitFor(() => Exam.objSocialNetwork.gameObject.activeSelf);
		Game.Do("click buttonBack", "wait 1");
		Assert.Equal(Levels.MainMenu, Host.level);
		Assert.Contains("texture grid/Transport/stars/star3: starFilled", Commands.Show());
	}

	[Theory]
	[InlineData(2, 2)]
	[InlineData(3, 1)]
	public void StarsFollowTheErrorsOfTheQuestions(int wrongQuestions, int stars)
	{
		Game.Start(Levels.Exam, "Transport");
		for (int q = 0; q < 6; q++)
		{
			// Two questions with an error give 2 stars and three give 1. With one star the test
			// waits for the main menu without any click.
			Answer(q, q < wrongQuestions ? 1 : 0);
		}
		Game.WaitFor(() => PlayerPrefs.HasKey("stars:Transport-EN"));
		Assert.Equal(stars, PlayerPrefs.GetInt("stars:Transport-EN"));
		if (stars == 1)
		{
			Game.WaitFor(() => Host.level == Levels.MainMenu);
		}
	}

	[Fact]
	public void AnExamEndsAfterMaxExamCardCountQuestions()
	{
		Game.Start(Levels.Exam, "Professions");
		// The limit is set after Start, so the first exam still ends after two questions.
		Exam.MaxExamCardCount = 2;
		Answer(0, 0);
		Answer(1, 0);
		Game.WaitFor(() => PlayerPrefs.HasKey("stars:Professions-EN"));
		Assert.Equal(2, Exam.currentExamCardInfoIndex);
		// After the last question, the right screen card's resName must be the set's own name.
		Assert.Equal("Professions", Exam.screenCards[Exam.rightScreenCardIndex].info.resName);
	}

	// a set with no more cards than the exam shows: the other cards may repeat, the right one shows once while others exist
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(4)]
	public void ASetWithFewCardsStillAsksForEachOfThem(int cards)
	{
		// The real set is kept and restored in finally so later tests see all six cards again.
		StudyCardInfo[] transport = StudyCards.humanTransport;
		try
		{
			// The cut set is put in place inside before, after Game.Start's reset and before the
			// exam reads it.
			Game.Start(Levels.Exam, "Transport", () => StudyCards.humanTransport = transport.Take(cards).ToArray());
			for (int q = 0; q < cards; q++)
			{
				Game.WaitFor(() => Game.Count("sound: Common/EN/Exam/Question") > q);
				string right = Exam.screenCards[Exam.rightScreenCardIndex].info.resName;
				// With one card, all four slots show it. With more cards, the right one shows
				// exactly once.
				Assert.Equal(cards > 1 ? 1 : 4, Exam.screenCards.Count(card => card.info.resName == right));
				Answer(q, 0);
			}
			Game.WaitFor(() => PlayerPrefs.HasKey("stars:Transport-EN"));
		}
		finally
		{
			StudyCards.humanTransport = transport;
		}
	}

	[Fact]
	public void TheQuestionIsRepeatedAfterRepeatQuestionSecs()
	{
		Game.Start(Levels.Exam, "Transport");
		Game.WaitFor(() => Game.Count("sound: Common/EN/Exam/Question") == 1);
		// The question must be repeated between 9.9 s and 10.1 s after it is first asked.
		Game.Do("wait 9.9");
		Assert.Equal(1, Game.Count("sound: Common/EN/Exam/Question"));
		Game.Do("wait 0.2");
		Assert.Equal(2, Game.Count("sound: Common/EN/Exam/Question"));
	}

	[Fact]
	public void BackLeavesTheExamOnAClickOrWithLongTapExamExitOnALongPress()
	{
		Game.Start(Levels.Exam, "Transport");
		Game.Do("wait 1", "click buttonBack", "wait 0.1");
		Assert.Equal(Levels.MainMenu, Host.level);

		// With LongTapExamExit set to 1, a click only shows hintMessage, and a 3.1 s hold is
		// needed to leave.
		Game.Start(Levels.Exam, "Transport", () => PlayerPrefs.SetInt("LongTapExamExit", 1));
		Game.Do("wait 1", "click buttonBack", "wait 0.1");
		Assert.Equal(Levels.Exam, Host.level);
		Assert.True(Game.Visible("hintMessage"));
		Game.Do("hold buttonBack 3.1", "wait 0.1");
		Assert.Equal(Levels.MainMenu, Host.level);
	}

	[Fact]
	public void TheLogoutButtonShowsWhileSignedInAndSignsOut()
	{
		Game.Start(Levels.Exam, "Transport");
		Game.Do("wait 1");
		// The social panel is switched on by hand so the logout button can be checked without
		// finishing an exam.
		Exam.objSocialNetwork.gameObject.SetActive(true);
		Game.Do("wait 1.1");
		// GameObject.Find finds only active objects, so false means the button is hidden or
		// absent.
		Assert.False(GameObject.Find("buttonLogout"));
		Game.Do("login vk", "wait 1.1", "click buttonLogout");
		Assert.False(MyVkontakte.loggedIn);
		Game.Do("wait 1.1");
		Assert.False(GameObject.Find("buttonLogout"));
	}

	static SlideShowControl SlideShow
	{
		get { return Object.FindObjectOfType<SlideShowControl>(); }
	}

	static string[] NamesSaid(string after)
	{
		string log = Game.Log.ToString();
		// Keeps the name sounds logged after the last occurrence of after, and cuts the 26
		// characters of "sound: Transport/EN/Names/". after must appear in the log, because
		// LastIndexOf gives -1 otherwise and Substring then throws.
		return log.Substring(log.LastIndexOf(after)).Split('\n').Where(line => line.StartsWith("sound: Transport/EN/Names/")).Select(line => line.Substring(26)).ToArray();
	}

	[Fact]
	public void SlideShowStartsAtTheCurrentCardSaysEachNextOneAndReturnsToTheMenu()
	{
		Game.Start(Levels.StudyCards, "Transport");
		// Next moves to card 1, the car, before the slide show is confirmed.
		Game.Do("wait 2", "click buttonNext", "wait 3", "click buttonSlideShowSmall", "click buttonSlideShowConfirm", "wait 1");
		Assert.Equal(Levels.SlideShow, Host.level);
		Assert.Equal(1, SlideShow.startCardInfoIndex);
		Assert.Contains("label cardView1/cardView1Label: CAR", Commands.Show());
		SlideShow.repeatCount = 1;
		Game.WaitFor(() => Host.level == Levels.MainMenu);
		// The show starts with the card after the current one and wraps round to it: train through
		// bicycle, then bus and car.
		Assert.Equal(new[] { "train", "plane", "ship", "bicycle", "bus", "car" }, NamesSaid("SlideShow:Transport"));
	}

	[Fact]
	public void SlideShowRoundsStartFromTheCardAfterTheCurrentOne()
	{
		// Two rounds of six cards give 12 names, from bicycle after ship through to ship. The wait
		// is raised to 90 s for the longer run.
		Game.Start(Levels.SlideShow, "Transport", () => Params.Put("CurrentResName", "ship"));
		SlideShow.repeatCount = 2;
		Game.WaitFor(() => Host.level == Levels.MainMenu, 90f);
		string[] said = NamesSaid("SlideShow:Transport");
		Assert.Equal(12, said.Length);
		Assert.Equal("bicycle", said[0]);
		Assert.Equal("ship", said[11]);
	}

	[Fact]
	public void AClickOnTheSlideCutsTheWaitAndBackLeaves()
	{
		Game.Start(Levels.SlideShow, "Transport");
		Game.WaitFor(() => Game.Count("sound: Transport/EN/Names/") == 1);
		float said = Time.time;
		Game.Do("click cardView2CardImage");
		Game.WaitFor(() => Game.Count("sound: Transport/EN/Names/") == 2);
		// A click on the slide must bring the next name within 1.5 s.
		Assert.True(Time.time - said < 1.5f, "next name after " + (Time.time - said) + " s");
		Game.Do("click buttonBack");
		Assert.Equal(Levels.MainMenu, Host.level);
	}
}
