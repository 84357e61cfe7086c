/*
 * Drives the mute warning dialog and the test scene through Game. The asserts read live objects,
 * the Show listing and how often a line appears in the log. Each test begins with Game.Start,
 * which clears prefs, sign-in and the don't-show flag before loading its level.
 */
using UnityEngine;
using Xunit;

public class DeviceTests
{
	static GameObject MuteDialog
	{
		// The dialog is looked up anew on each read, so it belongs to whichever level is loaded.
		get { return Object.FindObjectOfType<iOS_ShowHideMuteWarningDialog>().dialogGameObj; }
	}

	[Fact]
	public void TheMuteSwitchShowsTheWarningUntilItIsClosedWithDoNotShowAgain()
	{
		Game.Start(Levels.MainMenu);
		Game.Do("wait 1", "mute on");
		// The warning label must be listed, while the don't-show check mark stays out of the
		// listing as long as the box is clear.
		Assert.True(MuteDialog.activeSelf);
		Assert.Contains("label muteDialog/muteWarning", Commands.Show());
		Assert.DoesNotContain("checkMark", Commands.Show());
		Game.Do("mute off");
		Assert.False(MuteDialog.activeSelf);

		// More info opens the page once and ticking the box makes its check mark listed. After
		// Close, a new mute on shows no dialog.
		Game.Do("mute on", "click buttonMoreInfo", "click checkboxDoNotShow");
		Assert.Contains("sprite muteDialog/checkboxDoNotShow/checkMark", Commands.Show());
		Game.Do("click buttonClose", "mute off", "mute on");
		Assert.False(MuteDialog.activeSelf);
		// The counts expect two ON events and one Close. Only one OFF event is expected, although
		// mute off is sent twice.
		Assert.Equal(1, Game.Count("OpenURL: http://www.studio.example/?act=silent"));
		Assert.Equal(2, Game.Count("GA.LogEvent: cat:MuteSwitch act:ON"));
		Assert.Equal(1, Game.Count("GA.LogEvent: cat:MuteSwitch act:OFF"));
		Assert.Equal(1, Game.Count("GA.LogEvent: cat:MuteSwitch act:Close"));
	}

	[Fact]
	public void TheTestSceneTimesItsButtonCountsLongClicksLoadsImagesAndScalesATexture()
	{
		Game.Start(Scenes.TestScene);
		// Each 1.6 s hold counts as one long click, so two holds give "Yes! 2".
		Game.Do("wait 0.1", "hold button 1.6", "hold button 1.6");
		Assert.Equal("Yes! 2", Game.Get<UILabel>("label").text);
		// After a click the button is still visible at 2.9 s and hidden by 3.1 s.
		Game.Do("click button", "wait 2.9");
		Assert.True(Game.Visible("button"));
		Game.Do("wait 0.2");
		Assert.False(Game.Visible("button"));

		Game.Do("click load_sample2", "click load_missing");
		string shown = Commands.Show();
		// sample2 loads as 32x32 RGBA32 with 6 mip levels (32, 16, 8, 4, 2, 1). A missing image
		// leaves sample1 at 64x36 in place.
		Assert.Contains("label load_sample2/info: size:32x32 fmt:RGBA32 mip:6", shown);
		Assert.Contains("texture load_sample2/plane: sample2 32x32", shown);
		Assert.Contains("texture load_missing/plane: sample1 64x36", shown);

		// DebugInfo.Write must set the debugLabel text.
		DebugInfo.Write("debug line");
		Assert.Equal("debug line", Game.Get<UILabel>("debugLabel").text);
	}

	[Fact]
	public void ScaleTextureKeepsTheCornersAndBlendsBetween()
	{
		Game.Start(Scenes.TestScene);
		Texture2D source = Object.FindObjectOfType<Test>().texture;
		Assert.Equal(Color.red, source.GetPixel(0, 0));
		// Scaling to 300x169 keeps each corner colour. The middle pixel (150, 84) must have r and
		// g 0.5 and b 84*3/169-1, about 0.491, to three decimals.
		Texture2D scaled = Image.scaleTexture(source, 300, 169);
		Assert.Equal(Color.red, scaled.GetPixel(0, 0));
		Assert.Equal(Color.green, scaled.GetPixel(299, 0));
		Assert.Equal(Color.blue, scaled.GetPixel(0, 168));
		Assert.Equal(Color.white, scaled.GetPixel(299, 168));
		Color middle = scaled.GetPixel(150, 84);
		Assert.Equal(0.5f, middle.r, 3);
		Assert.Equal(0.5f, middle.g, 3);
		Assert.Equal(84f * 3f / 169f - 1f, middle.b, 3);
	}

	[Fact]
	public void TheScaledTextureIsPaddedToAPowerOfTwo()
	{
		Game.Start(Scenes.TestScene);
		Game.Do("wait 0.1");
		UITexture shown = Game.Get<UITexture>("testTexture");
		Texture2D padded = (Texture2D)shown.mainTexture;
		// Both sides are 512, the first power of two not below 300, even though 256 would hold
		// 169. Pixels past 299 or 168 are clear. The uvRect width of 300/512 (about 0.586) shows
		// only the scaled part, and the local scale keeps 300x169.
		Assert.Equal(512, padded.width);
		Assert.Equal(512, padded.height);
		Assert.Equal(Color.white, padded.GetPixel(299, 168));
		Assert.Equal(Color.clear, padded.GetPixel(300, 168));
		Assert.Equal(Color.clear, padded.GetPixel(299, 169));
		Assert.Equal(300f / 512f, shown.uvRect.width);
		Assert.Equal(new Vector3(300f, 169f, 1f), shown.transform.localScale);
	}
}
