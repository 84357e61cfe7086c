using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's levels as the game runs them: a clean start, frames and touches; what the game prints is kept in Log
public static class Game
{
	public static StringWriter Log = new StringWriter();

	static Game()
	{
		// Each process gets its own prefs file. Parallel runs inside a process are turned off
		// because the host state is static.
		Host.prefsFile = Path.Combine(Path.GetTempPath(), "HumanWorldTests" + Environment.ProcessId, "prefs");
		Scenes.Register();
	}

	// level, freshly installed on a 1280x720 screen: no prefs, no other apps, no sign-in, English; before runs before the level loads
	public static void Start(int level, string cardSet = null, Action before = null)
	{
		Host.Reset();
		Host.Run(31f);	// the installed-apps check of AppInfo is kept for 30 s
		Host.installedPackages.Clear();
		Screen.SetResolution(1280, 720, true);
		PlayerPrefs.DeleteAll();
		Language.SwitchLanguage(LanguageCode.EN);
		MyVkontakte.loggedIn = MyFacebook.loggedIn = false;
		iOS_ShowHideMuteWarningDialog.doNotShowMuteWarningChecked = false;
		Params.Put("CardSet", cardSet);
		Params.Delete("CameraPosX");
		if (before != null)
		{
			before();
		}
		// The log is replaced after Reset and before, so counts see only this level's output.
		Log = new StringWriter();
		Console.SetOut(Log);
		Host.LoadLevel(level);
	}

	// the example's commands; none may end in an exception
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Commands.Execute(command);
			// The check runs after every command, and the failure message carries the whole log.
			Assert.True(Host.exceptionCount == 0, Log.ToString());
		}
	}

	public static T Get<T>(string name) where T : Component
	{
		// This throws NullReferenceException when no object has that name.
		return GameObject.Find(name).GetComponent<T>();
	}

	public static void WaitFor(Func<bool> condition, float maxSecs = 60f)
	{
		// Each try advances one frame. A condition that is already true returns without a frame.
		// The wait fails after maxSecs of game time.
		for (float end = Time.time + maxSecs; !condition(); Host.Frame())
		{
			Assert.True(Time.time < end, "waited " + maxSecs + " s in vain");
		}
	}

	public static int Count(string text)
	{
		// The text is matched literally across the whole log, and matches do not overlap.
		return Regex.Matches(Log.ToString(), Regex.Escape(text)).Count;
	}

	public static bool Visible(string buttonName)
	{
		GameObject go = GameObject.Find(buttonName);
		// This is false when the object is absent, but throws when the object has no MyButton.
		return go && go.GetComponent<MyButton>().ButtonVisible;
	}
}
