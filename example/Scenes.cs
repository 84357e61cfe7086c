/*
 * Builds each level's scene in code and registers each builder with Host under its level number.
 * Small helpers create named objects under a parent at a local position, add components, load
 * resources and assemble the recurring parts: the UI root and its camera, captioned buttons,
 * cards, star rows and main menu items. Each level builder then creates its objects and fills the
 * public fields its scripts read. Widgets are sized by their local scale in pixels.
 */
using System;
using UnityEngine;
using CameraTransitions;

// Unity's scenes, built in code: for each level the objects that its scripts look up or bind, wired as the inspector would
public static class Scenes
{
	/// <summary>
	/// The level number that Test is registered under; Program loads it instead of the main menu
	/// when its arguments contain test.
	/// </summary>
	public const int TestScene = 6;

	/// <summary>
	/// Each name is both a main menu item's set id and its image path; for example, Transport loads
	/// Transport/Transport.
	/// </summary>
	static readonly string[] humanSets = { "Transport", "Instruments", "Professions", "Musical Instruments", "Tableware", "Furniture", "Clothes", "Buildings" };

	public static void Register()
	{
		Host.Register(Levels.MainMenu, MainMenu);
		Host.Register(Levels.StudyCards, StudyCards);
		Host.Register(Levels.Exam, Exam);
		// Levels 3 and 4 share one builder and differ only in the screen name handed to the
		// logging components.
		Host.Register(Levels.About, () => LanguagesAndBack("About"));
		Host.Register(Levels.Settings, () => LanguagesAndBack("Settings"));
		Host.Register(Levels.SlideShow, SlideShow);
		Host.Register(TestScene, Test);
	}

	// ---------- parts

	static GameObject New(string name, Transform parent, float x = 0f, float y = 0f)
	{
		// A null parent makes a top-level object. The position is set after parenting, so it is
		// relative to the parent.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
	{
		return New(name, parent, x, y).AddComponent<T>();
	}

	static T Load<T>(string path) where T : UnityEngine.Object
	{
		// The as cast gives null for a missing resource or one of another type, so the fields
		// filled from it may be null.
		return Resources.Load(path) as T;
	}

	// the UI root with its camera
	static Transform Root(out GameObject camera)
	{
		Transform root = Add<UIRoot>("UI Root", null).transform;
		camera = Add<Camera>("camera", root).gameObject;
		return root;
	}

	static UILabel Label(string name, Transform parent, string text, float y = 0f)
	{
		UILabel label = Add<UILabel>(name, parent, 0f, y);
		label.text = text;
		return label;
	}

	static MyLabel InfoLabel(string name, Transform parent, float y)
	{
		// The label starts empty, and its UILabel is already on the object, which MyLabel
		// requires.
		return Label(name, parent, string.Empty, y).gameObject.AddComponent<MyLabel>();
	}

	static UITexture Texture(string name, Transform parent, string image, float size)
	{
		UITexture texture = Add<UITexture>(name, parent);
		texture.mainTexture = Load<Texture2D>(image);
		// A size of 280 gives a 280 by 280 picture.
		texture.transform.localScale = new Vector3(size, size, 1f);
		return texture;
	}

	// a button with its caption; a click sends function to target
	static MyButton Button(string name, Transform parent, GameObject target, string function, string caption, bool hidden = false)
	{
		GameObject go = New(name, parent);
		// The caption is made before the MyButton, so it is the button's first child;
		// labelCopyrightInfo relies on this for its background.
		Label("label", go.transform, caption);
		MyButton button = go.AddComponent<MyButton>();
		button.messageTarget = target;
		button.functionName = function;
		if (hidden)
		{
			// A hidden button starts at alpha 0 and ignores clicks until it is shown.
			button.HideInstant();
		}
		return button;
	}

	static MyButton LongButton(string name, Transform parent, GameObject target, string function, string longFunction, float secs, string caption)
	{
		MyButton button = Button(name, parent, target, function, caption);
		// A click sends function, while a press held secs seconds sends longFunction instead.
		button.functionNameLongClick = longFunction;
		button.longClickSecs = secs;
		return button;
	}

	// a card: its picture (which sends function to clickTarget when clicked), animations, sound and error sign
	static StudyCard Card(GameObject go, GameObject clickTarget, string function)
	{
		go.AddComponent<AudioSource>();
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in new[] { "StudyCardMove", "StudyCardCenter", "StudyCardHide" })
		{
			// Each clip lasts half a second and is stored under its own name, so it can be played
			// by that name.
			animation.AddClip(new AnimationClip(clip, 0.5f), clip);
		}
		StudyCard card = go.AddComponent<StudyCard>();
		card.image = Add<UITexture>(go.name + "Image", go.transform);
		// Without a click target the picture gets no button, as in the study cards prefab.
		if (clickTarget)
		{
			MyButton button = card.image.gameObject.AddComponent<MyButton>();
			button.messageTarget = clickTarget;
			button.functionName = function;
		}
		card.errorSign = Add<UISprite>(go.name + "Error", go.transform).gameObject;
		card.errorSign.SetActive(false);
		return card;
	}

	// a main menu item on go: a press shows the set's name in labelHint, a click opens the set, a drag scrolls the menu
	static MainMenuItem MenuItem(GameObject go, string cardSetId, UILabel labelHint, MyDraggableCamera camera)
	{
		MainMenuItem item = go.AddComponent<MainMenuItem>();
		item.cardSetId = cardSetId;
		item.labelHint = labelHint;
		// The drag relay passes presses, clicks and drags on the item to the shared menu camera.
		go.AddComponent<MyDragCamera>().draggableCamera = camera;
		return item;
	}

	static T Stars<T>(string name, Transform parent) where T : Component
	{
		T stars = Add<T>(name, parent, 0f, -100f);
		for (int i = 1; i <= 3; i++)
		{
			// Three 90-pixel stars sit at x -100, 0 and 100 (100 * (i - 2)), in a row 100 below
			// the parent's centre.
			Add<UITexture>("star" + i, stars.transform, 100f * (i - 2), 0f).transform.localScale = new Vector3(90f, 90f, 1f);
		}
		return stars;
	}

	// a child of a scaled widget kept in pixels, as an NGUI 2 scene keeps it: the inverse of its parent's scale
	static T InPixels<T>(T child) where T : Component
	{
		// The child must already have its parent, and the parent's scale is undone only once per
		// call. Under a card scaled 280, a stars row at y -100 gets scale 1/280 and y of about
		// -0.357, which is still 100 pixels down.
		Transform t = child.transform;
		Vector3 scale = t.parent.localScale;
		t.localScale = new Vector3(1f / scale.x, 1f / scale.y, 1f);
		t.localPosition = new Vector3(t.localPosition.x / scale.x, t.localPosition.y / scale.y, 0f);
		return child;
	}

	static void LanguageSelectors(Transform root)
	{
		foreach (LanguageCode code in Enum.GetValues(typeof(LanguageCode)))
		{
			// One sprite per LanguageCode value, named after that value.
			Add<UISprite>(code.ToString(), root).gameObject.AddComponent<LanguageSelectorSprite>().languageCode = code;
		}
	}

	static void BackToMenu(Transform root)
	{
		// A Back label 300 above the centre, carrying BackToMenuOnClick.
		Label("buttonBack", root, "Back", 300f).gameObject.AddComponent<BackToMenuOnClick>();
	}

	// ---------- level 0: the main menu, a strip of card sets and promotions seen through its own camera

	static void MainMenu()
	{
		GameObject uiCamera;
		Transform root = Root(out uiCamera);
		// The menu strip has a camera of its own, separate from the UI camera, and this is the
		// camera the items drag.
		GameObject camera = New("menuCamera", root);
		camera.AddComponent<Camera>();
		MyDraggableCamera dragCamera = camera.AddComponent<MyDraggableCamera>();
		MainScreenInit init = camera.AddComponent<MainScreenInit>();
		MyViewPort viewPort = camera.AddComponent<MyViewPort>();
		// The viewport takes its screen area from the UI camera and two corner markers at (-600,
		// 250) and (600, -250).
		viewPort.sourceCamera = uiCamera.GetComponent<Camera>();
		viewPort.topLeft = New("viewTopLeft", root, -600f, 250f).transform;
		viewPort.bottomRight = New("viewBottomRight", root, 600f, -250f).transform;

		UILabel labelHint = Label("labelHint", root, Language.Get("SELECT_ALBUM"), 300f);
		// Hidden at first, and it has no target or function, so clicks on it send nothing.
		init.hintMessageSun = Button("hintMessageSun", root, null, string.Empty, "Press Back again to quit", true);
		// The function name is empty, so a plain click on this button sends nothing through
		// MyButton.
		Button("buttonLanguage", root, camera, string.Empty, "Language").gameObject.AddComponent<LanguageButtonInit>();
		// Only a three-second hold sends OnButtonAboutLongClick to the menu camera; a short click
		// sends nothing.
		LongButton("buttonAbout", root, camera, string.Empty, "OnButtonAboutLongClick", 3f, "About");

		UIGrid grid = Add<UIGrid>("grid", root);
		grid.cellWidth = 300f;
		init.itemGrid = grid;
		// The drag camera springs back to the widgets under the grid, so every item and ad added
		// below widens its range.
		dragCamera.rootForBounds = grid.transform;
		foreach (string set in humanSets)
		{
			// The picture itself is the menu item, so its scale of 280 is the item's size; this is
			// why the stars need InPixels.
			MainMenuItem item = MenuItem(Texture(set, grid.transform, set + "/" + set, 280f).gameObject, set, labelHint, dragCamera);
			LittleStars stars = InPixels(Stars<LittleStars>("stars", item.transform));
			stars.mainMenuItem = item;
			stars.imageStarEmpty = Load<Texture2D>("Common/starEmpty");
			stars.imageStarFilled = Load<Texture2D>("Common/starFilled");
		}

		ShowOneAdOnly oneAd = grid.gameObject.AddComponent<ShowOneAdOnly>();
		oneAd.Ad1_AppId = AppInfo.ID.LearnToRead;
		// Each ad is an empty menu item with a 200-pixel picture as its child; ShowOneAdOnly gets
		// both pictures and their app ids.
		oneAd.Ad1_Image = Texture("adLearnToReadImage", MenuItem(New("adLearnToRead", grid.transform), "zLearnToRead", labelHint, dragCamera).transform, "AdButtons/zLearnToRead", 200f);
		oneAd.Ad2_AppId = AppInfo.ID.SaveAnimalsFree;
		oneAd.Ad2_Image = Texture("adSaveAnimalsImage", MenuItem(New("adSaveAnimals", grid.transform), "zSaveAnimals", labelHint, dragCamera).transform, "AdButtons/zSaveAnimals", 200f);
		oneAd.filmFillerRight = Add<UIAnchor>("filmFillerRight", root);

		AdControl adControl = grid.gameObject.AddComponent<AdControl>();
		adControl.adShowMode = AdControl.AdShowMode.AdFilmSingleApp;
		adControl.FilmFillerRight = oneAd.filmFillerRight;
		adControl.labelHint = labelHint;
		GameObject adCard = Host.Prefab("AdCard");
		// The texture must be on the same object as the MainMenuItem, because AdCard.Init looks it
		// up there.
		adCard.AddComponent<UITexture>().transform.localScale = new Vector3(280f, 280f, 1f);
		AdCard card = adCard.AddComponent<AdCard>();
		// The set id starts empty; AdCard.Init fills it in.
		card.mainMenuItem = MenuItem(adCard, string.Empty, labelHint, dragCamera);
		// The hint hangs under the card scaled 280, so InPixels keeps it at pixel size, 100 below
		// the centre.
		card.hint = InPixels(Label("hint", adCard.transform, Language.Get("DOWNLOAD"), -100f)).gameObject;
		adControl.adCardPrefab = card;
		adControl.adIconButton = Add<AdIconButton>("adIconButton", root, 500f, 250f);
		adControl.adIconButton.gameObject.AddComponent<Animator>();
		Add<UITexture>("adIcon", adControl.adIconButton.transform).transform.localScale = new Vector3(100f, 100f, 1f);

		Texture("natureIcon", root, "AdButtons/zNature", 100f).gameObject.AddComponent<HideObjIfAppInstalled>().AppId = AppInfo.ID.Nature;

		GameObject muteSwitch = New("muteSwitch", root);
		muteSwitch.AddComponent<MuteSwitchDetector>();
		iOS_ShowHideMuteWarningDialog muteWarning = muteSwitch.AddComponent<iOS_ShowHideMuteWarningDialog>();
		muteWarning.dialogGameObj = New("muteDialog", root);
		Label("muteWarning", muteWarning.dialogGameObj.transform, "The sound is off: the mute switch is on");
		muteWarning.doNotShowCheckbox = Add<MyUICheckbox>("checkboxDoNotShow", muteWarning.dialogGameObj.transform);
		muteWarning.doNotShowCheckbox.checkMark = Add<UISprite>("checkMark", muteWarning.doNotShowCheckbox.transform);
		// checkMark is set before isChecked, so the setter can reach the mark and set its alpha to
		// 0.
		muteWarning.doNotShowCheckbox.isChecked = false;
		// Both dialog buttons send to muteSwitch, the object that carries the warning script.
		Button("buttonClose", muteWarning.dialogGameObj.transform, muteSwitch, "OnCloseButtonPressed", "Close");
		Button("buttonMoreInfo", muteWarning.dialogGameObj.transform, muteSwitch, "OnMoreInfoButtonPressed", "More info");
		// The dialog starts inactive; the mute command raises the change event of the detector on
		// muteSwitch.
		muteWarning.dialogGameObj.SetActive(false);

		GameObject googleAnalytics = Host.Prefab("GAv4");
		googleAnalytics.AddComponent<GoogleAnalyticsV4>();
		Add<StartGoogleAnalytics>("startGoogleAnalytics", root).googleAnalyticsPrefab = googleAnalytics.GetComponent<GoogleAnalyticsV4>();
		Add<DaysFromInstall>("daysFromInstall", root);
		Add<GALogScreen>("gaLogScreen", root).screenName = "MainMenu";
	}

	// ---------- level 1: study the cards of a set

	static void StudyCards()
	{
		GameObject camera;
		Transform root = Root(out camera);
		// Here the drag camera is the UI camera itself, which also carries CardSelector, so button
		// messages and drags meet on one object.
		MyDraggableCamera dragCamera = camera.AddComponent<MyDraggableCamera>();
		CardSelector selector = camera.AddComponent<CardSelector>();
		selector.uiGrid = Add<UIGrid>("grid", root);
		selector.studyCardPrefub = Card(Host.Prefab("StudyCard"), null, null);
		GameObject cards = New("cards", root);
		cards.AddComponent<BoxCollider>();
		// The collider on cards is resized at relative scale 1 and passes its drags to the camera.
		cards.AddComponent<BoxColliderAutoResizer>().relativeScale = Vector2.one;
		cards.AddComponent<MyDragCamera>().draggableCamera = dragCamera;

		selector.buttonNext = Button("buttonNext", root, camera, "OnSelectNextClick", ">");
		selector.buttonPrev = Button("buttonPrev", root, camera, "OnSelectPrevClick", "<");
		// Exam and the slide show confirmation start hidden; the other buttons start shown.
		selector.buttonExam = Button("buttonExam", root, camera, "OnButtonExamClick", "Exam", true);
		selector.buttonQuestion = Button("buttonQuestion", root, camera, "OnShowExamButton", "?");
		selector.buttonSlideShowSmall = Button("buttonSlideShowSmall", root, camera, "OnSlideShowButtonClick", "Slide show");
		selector.buttonSlideShowConfirm = Button("buttonSlideShowConfirm", root, camera, "OnButtonSlideShowStart", "Start the slide show", true);
		selector.buttonCloseAd = Button("buttonCloseAd", root, camera, "OnButtonCloseAdPressed", "X");
		// The reverse of the about button: a click sends the hint request, and a two-second hold
		// sends the purchase.
		selector.buttonPurchase = LongButton("buttonPurchase", root, camera, "OnShowLongPressHintClick", "OnButtonPurchaseClick", 2f, string.Empty);
		selector.buttonCopyright = Button("buttonCopyright", root, camera, "OnShowCopyrightInfoClick", "©");
		selector.labelCopyrightInfo = Button("labelCopyrightInfo", root, camera, "OnCopyrightInfoClick", string.Empty);
		// The first child of a Button is its caption label, which serves here as the background.
		selector.labelCopyrightInfo.background = selector.labelCopyrightInfo.transform.GetChild(0).gameObject;
		selector.hintMessageLongClick = Button("hintMessageLongClick", root, null, string.Empty, "Press and hold the button");
		selector.infoLabelBottom = InfoLabel("infoLabelBottom", root, -300f);
		selector.infoLabelCenter = InfoLabel("infoLabelCenter", root, 0f);
		BackToMenu(root);
		TransformResizer resizer = Add<TransformResizer>("bottomPanel", root, 0f, -300f);
		resizer.target = resizer.transform;
		Add<StudyCardsMain>("studyCardsMain", root);
	}

	// ---------- level 2: the exam

	static void Exam()
	{
		GameObject camera;
		Transform root = Root(out camera);
		GameObject examObject = New("exam", root);
		examObject.AddComponent<AudioSource>();
		Exam exam = examObject.AddComponent<Exam>();
		// Each of the four cards is clickable: a click on a picture sends OnCardClicked to the
		// exam object, with the picture's object as the argument.
		for (int i = 0; i < 4; i++)
		{
			GameObject screenCard = New("screenCard" + i, examObject.transform);
			screenCard.AddComponent<FullScreenRelativeMove>();
			Card(screenCard, examObject, "OnCardClicked");
		}
		exam.soundWrong = Load<AudioClip>("Common/Sounds/wrong");
		exam.soundAward = Load<AudioClip>("Common/Sounds/award");
		exam.stars = Stars<Stars>("stars", root);
		exam.stars.imageStarEmpty = Load<Texture2D>("Common/starEmpty");
		exam.stars.imageStarFilled = Load<Texture2D>("Common/starFilled");
		exam.hintMessage = Button("hintMessage", root, null, string.Empty, "Hold the button to leave", true);
		exam.infoLabel = InfoLabel("infoLabel", root, -300f);
		// The function name is empty, so a click on Back sends nothing.
		exam.buttonBack = Button("buttonBack", root, examObject, string.Empty, "Back");

		BalloonGenerator balloons = Add<BalloonGenerator>("balloons", root);
		balloons.gameObject.AddComponent<AudioSource>();
		balloons.sound = Load<AudioClip>("Common/Sounds/balloons");
		GameObject balloon = Host.Prefab("Balloon");
		balloon.AddComponent<AudioSource>();
		Balloon balloonScript = balloon.AddComponent<Balloon>();
		balloonScript.sprite = Add<UIFilledSprite>("sprite", balloon.transform);
		balloonScript.sprite.transform.localScale = new Vector3(100f, 120f, 1f);
		// The atlas lists four sprites named balloon_ plus a colour.
		balloonScript.sprite.atlas = Host.Prefab("BalloonAtlas").AddComponent<UIAtlas>();
		foreach (string color in new[] { "red", "green", "blue", "yellow" })
		{
			balloonScript.sprite.atlas.spriteList.Add(new UIAtlas.Sprite { name = "balloon_" + color });
		}
		BalloonExploder exploder = balloon.AddComponent<BalloonExploder>();
		// The explosion point sits 40 above the balloon's centre.
		exploder.explosionPoint = New("explosionPoint", balloon.transform, 0f, 40f).transform;
		GameObject explosion = Host.Prefab("Explosion");
		Add<Light>("light", explosion.transform);
		// A single explosion: a particle system with a light child, plus a pop sound.
		exploder.explosions = new[] { new BalloonExploder.Explosion { explosion = explosion.AddComponent<ParticleSystem>(), explosionSound = Load<AudioClip>("Common/Sounds/pop") } };
		balloons.balloonPrefab = balloonScript;
		exam.balloonGenerator = balloons;

		GameObject social = New("socialNetwork", root);
		SocialNetworkLogoutButton logout = social.AddComponent<SocialNetworkLogoutButton>();
		// Both network components share one object with the logout script; the login command sets
		// their loggedIn flags.
		logout.vk = social.AddComponent<MyVkontakte>();
		logout.fb = social.AddComponent<MyFacebook>();
		logout.logoutButton = Button("buttonLogout", social.transform, social, "LogountButtonClick", "Log out");
		exam.objSocialNetwork = social.transform;
	}

	// ---------- levels 3 and 4: about and settings

	static void LanguagesAndBack(string screenName)
	{
		GameObject camera;
		Transform root = Root(out camera);
		BackToMenu(root);
		LanguageSelectors(root);
		Add<GALogScreen>("gaLogScreen", root).screenName = screenName;
		// Settings, for example, logs Settings and Settings:Closed.
		Add<GALogScreenOnDestroy>("gaLogScreenOnDestroy", root).screenName = screenName + ":Closed";
	}

	// ---------- level 5: the slide show, two card views, each seen by its own camera

	static void SlideShow()
	{
		GameObject camera;
		Transform root = Root(out camera);
		GameObject slideShow = New("slideShow", root);
		SlideShowControl control = slideShow.AddComponent<SlideShowControl>();
		slideShow.AddComponent<CameraTransitionsAssistant>();
		control.buttonBack = Button("buttonBack", root, slideShow, "ExitLevel", "Back");
		control.cardView1 = CardView("cardView1", root, slideShow);
		control.cardView2 = CardView("cardView2", root, slideShow);
	}

	static SlideShowCardView CardView(string name, Transform root, GameObject slideShow)
	{
		SlideShowCardView view = Add<SlideShowCardView>(name, root);
		view.gameObject.AddComponent<Camera>();
		// Each view is a camera object with its own card and label; card clicks go to the slide
		// show object.
		view.studyCard = Card(New(name + "Card", view.transform), slideShow, "OnCardClicked");
		view.infoLabel = InfoLabel(name + "Label", view.transform, -300f);
		return view;
	}

	// ---------- the developers' test scene

	static void Test()
	{
		GameObject camera;
		Transform root = Root(out camera);
		ClickTest clickTest = Add<ClickTest>("clickTest", root);
		clickTest.label = Label("label", root, string.Empty);
		// A click sends OnMyBtnClick and a 1.5-second hold sends OnMyBtnLongClick, both to the
		// clickTest object.
		clickTest.button = LongButton("button", root, clickTest.gameObject, "OnMyBtnClick", "OnMyBtnLongClick", 1.5f, "Click me");

		// Two loaders, load_sample2 and load_missing, each showing its name in a label.
		foreach (string image in new[] { "sample2", "missing" })
		{
			LoadBtnClick load = Add<LoadBtnClick>("load_" + image, root);
			load.plane = Add<UITexture>("plane", load.transform);
			load.label_fname = Label("fileName", load.transform, image);
			load.label_info = Label("info", load.transform, string.Empty);
		}

		Texture2D texture = new Texture2D(4, 4);
		Color[] colors = { Color.red, Color.green, Color.blue, Color.white };
		for (int i = 0; i < 16; i++)
		{
			// Pixel i sits at x = i % 4, y = i / 4. Rows 0 and 1 take red on the left half and
			// green on the right; rows 2 and 3 take blue and white. For i = 13: x 1, y 3, index 0
			// + 2, so blue.
			texture.SetPixel(i % 4, i / 4, colors[(i % 4 / 2) + (i / 8) * 2]);
		}
		// Apply uploads the pixels set above; without it the texture would not show them.
		texture.Apply();
		Test test = Add<Test>("test", root);
		test.texture = texture;
		test.uiTexture = Add<UITexture>("testTexture", root);

		Add<DebugInfo>("debugInfo", root).debugLabel = Label("debugLabel", root, string.Empty);
	}
}
