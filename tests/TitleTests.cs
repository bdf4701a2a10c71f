using System;
using System.IO;
using UnityEngine;
using Xunit;

// The title screen and its tray, from taps on the launched game.
public class TitleTests
{
	/// <summary>
	/// The trailing slash lets child names be appended directly. The tray itself is reached with
	/// TrimEnd('/').
	/// </summary>
	const string TRAY = "UICameraPos/UI/Tray/";

	/// <summary>
	/// Each call relaunches to a fresh title, so a test can reset state partway through.
	/// </summary>
	static void Up()
	{
		Launch.Title();
	}

	static main Main { get { return Scene.Root.GetComponent<main>(); } }
	static Transform At(string path) { return Scene.Root.transform.FindChild(path); }
	static AchiList Achievement(string id) { return Launch.Get<AchiList>("Menu/Achieve/AchieveList/" + id); }
	/// <summary>
	/// Counts direct children only. A missing path throws a NullReferenceException.
	/// </summary>
	static int Children(string path) { int n = 0; foreach (Transform c in At(path)) n++; return n; }

	// What the game prints while it runs.
	internal static string Printed(Action run)
	{
		TextWriter was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		// Console.Out is restored in finally, so a throwing run cannot leave later output captured
		// by this writer.
		try { run(); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	// A finger pressed on an object, dragged dx pixels to the side and let go.
	static void Swipe(string path, float dx)
	{
		// The finger works in screen pixels, so the object's world position goes through the UI
		// camera first.
		Vector3 p = Launch.Get<Camera>("UICameraPos/UICamera").WorldToScreenPoint(At(path).position);
		Input.Press(p);
		Engine.Frame();
		// The ten steps spread the drag over frames. Step 10 ends exactly dx pixels from the press
		// point.
		for (int i = 1; i <= 10; i++) {
			Input.Move(new Vector3(p.x + dx * i / 10, p.y, p.z));
			Engine.Frame();
		}
		Input.Release();
		Engine.Run(2);
	}

	// Start: the tutorial's battle while the tutorial isn't done, the map after it
	[Fact]
	public void StartGoesToTheTutorialBattleThenToTheMap()
	{
		Up();
		// CurrentWorld starts at 1, so seeing 90 proves that Start set it.
		main.CurrentWorld = 1;
		Scene.Tap("Menu/Title/Start");
		// Checked before any frame runs: the button is disabled as soon as it is tapped.
		Assert.False(Launch.Get<BoxCollider2D>("Menu/Title/Start").enabled);
		Engine.Run(1);
		Assert.Equal(90, main.CurrentWorld);
		Assert.Equal("BGTown0", Launch.Get<MapMission>("Game/Map/World/TutorialBattle").BattleBGName);
		Assert.Equal(SCENE_ID.PUZZLE, main.Scene);
		Assert.Empty(Engine.Errors);

		Up();
		Main.isTutorialDone = true;
		Scene.Tap("Menu/Title/Start");
		Engine.Run(1);
		Assert.Equal(SCENE_ID.MAP, main.Scene);
		Assert.False(At("Menu").gameObject.activeSelf);
		Assert.False(At(TRAY.TrimEnd('/')).gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	// a bubble gives coin (or candy for a candy bubble) once, counts the break and unlocks 400
	[Fact]
	public void TappedBubblesGiveCoinOrCandyOnce()
	{
		Up();
		// Cleared first, so the true value below proves that the tap reserved the save.
		main.ReserveSave = false;
		Scene.Tap("Menu/Title/AwaGenerator/Awa(Clone)/1");
		Assert.Equal(1, Main.Coin);
		Assert.Equal(1, Main.AwaBreak);
		Assert.True(Achievement("400").isAchieve);
		Assert.True(main.ReserveSave);
		// Sorts the bubbles by the Touch flag. This needs at least two bubbles with a child "1",
		// or touched or other stays null.
		Awa touched = null, other = null;
		foreach (Transform c in At("Menu/Title/AwaGenerator")) {
			if (!c.FindChild("1")) continue;
			if (c.FindChild("1").GetComponent<Animator>().GetBool("Touch")) touched = c.FindChild("1").GetComponent<Awa>();
			else other = c.FindChild("1").GetComponent<Awa>();
		}
		// A second touch on the same bubble changes neither the coin nor the break count.
		touched.TouchedAwa();
		Assert.Equal(1, Main.Coin);
		Assert.Equal(1, Main.AwaBreak);

		// a candy bubble, as the generator makes one while the ad shows
		other.AwaType = 2;
		other.TouchedAwa();
		Assert.Equal(1, Main.Coin);
		Assert.Equal(2, Main.AwaBreak);
		Assert.Equal("1", Scene.Number("UICameraPos/UI/Candy"));
		Assert.Empty(Engine.Errors);
	}

	// For You: a tapped gift is given on the next title once the phone has one app more
	[Fact]
	public void ForYouGiftComesOnTheNextTitle()
	{
		// One package at launch, so the count starts at 1.
		Launch.Title(null, null, "com.android.chrome");
		string saved = PlayerPrefs.GetString("data");
		Scene.Tap("Menu/Title/ForYou/GiftItem2");
		int slot = Main.GiftSlotNum;
		Assert.InRange(slot, 3, 5);
		Assert.Equal(1, Main.InstalledApps);
		Assert.Equal(1, Children("Menu/Title/ForYou/GiftItem2"));
		// The tap saves at once, without waiting for Back or the tray.
		Assert.NotEqual(saved, PlayerPrefs.GetString("data"));
		// the ad popup that the tap asked for fails to load: the game goes on
		Application.QuitCalled = false;
		// A failed ad popup here does not quit, unlike the failure after Back.
		At("System").SendMessage("failGameFeatPopupData", "");
		Assert.False(Application.QuitCalled);
		// the app installed from the ad, then the title again
		Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.android.chrome,com.example.sponsor");
		Launch.Get<Title>("Menu/Title").StartTitle();
		Engine.Run(1);
		Assert.Equal(100, Launch.Get<SupportItem>("ITEM/170" + slot).Effects);
		Assert.Equal(9, Main.GiftStock);
		Assert.Equal(-1, Main.GiftSlotNum);
		Assert.Equal(2, Main.InstalledApps);
		Assert.True(Achievement("420").isAchieve);
		Assert.False(Achievement("421").isAchieve);
		Assert.Equal("170" + slot, At("UICameraPos/GiftInfo(Clone)/Message").GetComponent<TextMesh>().text);
		// With 9 gifts left, mark 8 shows and mark 9 stays hidden.
		Assert.True(At("Menu/Title/ForYou/8").gameObject.activeSelf);
		Assert.False(At("Menu/Title/ForYou/9").gameObject.activeSelf);
		Scene.Tap("Menu/Title/Start");
		Assert.Null(At("UICameraPos/GiftInfo(Clone)"));
		Assert.True(Launch.Get<BoxCollider2D>("Menu/Title/Start").enabled);
		Assert.Empty(Engine.Errors);
	}

	// no gift without a new app or after half an hour; the last gift turns For You to the ad
	[Fact]
	public void GiftNeedsANewAppInHalfAnHourAndTheLastEndsTheStock()
	{
		Up();
		Title title = Launch.Get<Title>("Menu/Title");
		Scene.Tap("Menu/Title/ForYou/GiftItem1");
		// No new app yet, so no gift and the stock stays at 10.
		title.StartTitle();
		Engine.Run(1);
		Assert.Equal(10, Main.GiftStock);
		Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", "com.example.sponsor");
		// Moves the last install check back 31 minutes: 60 * 31 * 1000 ms is 1,860,000 ms, and at
		// 10,000 ticks per ms that is 18,600,000,000 ticks. This overflows int, so the L literal
		// is needed to make the product long.
		Main.InstallCheckTime -= 60 * 31 * 1000 * 10000L;
		title.StartTitle();
		Engine.Run(1);
		// Even with a new app, 31 minutes is too late, and the slot stays pending rather than -1.
		Assert.Equal(10, Main.GiftStock);
		Assert.NotEqual(-1, Main.GiftSlotNum);

		// Resets the check time to now, so the next gift falls inside the half hour.
		Main.InstallCheckTime = DateTime.Now.Ticks;
		// With one gift left, the next one empties the stock.
		Main.GiftStock = 1;
		title.StartTitle();
		Engine.Run(1);
		Assert.Equal(0, Main.GiftStock);
		Assert.True(Achievement("421").isAchieve && Achievement("422").isAchieve);
		for (int i = 0; i < 10; i++) Assert.False(At("Menu/Title/ForYou/" + i).gameObject.activeSelf);
		Scene.Tap("Menu/Title/Start");
		// After the stock is gone, the title turns the gift item off and the For You background
		// on.
		title.StartTitle();
		Engine.Frame();
		Assert.False(Launch.Get<BoxCollider2D>("Menu/Title/ForYou/GiftItem1").enabled);
		Assert.True(Launch.Get<BoxCollider2D>("Menu/Title/ForYou/ForYouBG").enabled);
		Assert.Equal(0, Children("Menu/Title/ForYou/GiftItem1"));
		Assert.Empty(Engine.Errors);
	}

	// sister apps: a launch on a phone with MineSweeper installed unlocks 410, not 411 (growShooter)
	[Fact]
	public void SisterAppInstalledUnlocksItsAchievement()
	{
		string printed = Printed(() => Launch.Title(null, null, "com.android.chrome,com.BravaFen.MineSweeper"));
		Assert.DoesNotContain("exception", printed);
		Assert.True(Achievement("410").isAchieve);
		Assert.False(Achievement("411").isAchieve);
		Assert.True(main.ReserveSave);
		Assert.Empty(Engine.Errors);
	}

	// Back on the title: the reserved save, then the exit popup, whose "finish" quits; with the tray open it closes the tray
	[Fact]
	public void BackOnTheTitleSavesAndOffersToQuit()
	{
		Up();
		string saved = PlayerPrefs.GetString("data");
		// With no save reserved, Back prints but leaves the stored data as it was.
		main.ReserveSave = false;
		Assert.Contains("press back.", Printed(Scene.Back));
		Assert.Equal(saved, PlayerPrefs.GetString("data"));
		Main.Coin = 7;
		main.ReserveSave = true;
		Scene.Back();
		Assert.NotEqual(saved, PlayerPrefs.GetString("data"));
		Assert.False(main.ReserveSave);
		Application.QuitCalled = false;
		// With the exit popup pending, both a failure and "finish" quit.
		At("System").SendMessage("failGameFeatPopupData", "");
		Assert.True(Application.QuitCalled);
		Application.QuitCalled = false;
		At("System").SendMessage("didFinishGameFeatPopup", "");
		Assert.True(Application.QuitCalled);

		Up();
		Scene.Tap(TRAY + "TrayButton");
		Assert.DoesNotContain("press back.", Printed(Scene.Back));
		Assert.False(Launch.Get<TrayMenu>(TRAY.TrimEnd('/')).isOpen);
		Assert.Empty(Engine.Errors);
	}

	// the tray opens and closes by its button or a swipe; closing saves when a save is reserved
	[Fact]
	public void TrayOpensAndClosesByTapAndSwipe()
	{
		Up();
		TrayMenu tray = Launch.Get<TrayMenu>(TRAY.TrimEnd('/'));
		Transform t = tray.transform;
		float closed = t.localPosition.x;
		Scene.Tap(TRAY + "TrayButton");
		Engine.Run(2);
		Assert.True(tray.isOpen);
		Assert.True(Launch.Get<Animator>(TRAY + "TrayButton").GetBool("Close"));
		// The open position, compared to 3 decimal places.
		Assert.Equal(-0.1328733f, t.localPosition.x, 3);
		string saved = PlayerPrefs.GetString("data");
		main.ReserveSave = true;
		Scene.Tap(TRAY + "TrayButton");
		Engine.Run(2);
		Assert.False(tray.isOpen);
		Assert.Equal(closed, t.localPosition.x, 3);
		Assert.NotEqual(saved, PlayerPrefs.GetString("data"));

		// A 20 pixel drag is too short and the tray springs back closed. 200 pixels opens it and
		// -200 closes it.
		Swipe(TRAY + "Handle", 20);
		Assert.False(tray.isOpen);
		Assert.Equal(closed, t.localPosition.x, 3);
		Swipe(TRAY + "Handle", 200);
		Assert.True(tray.isOpen);
		Assert.Equal(-0.1328733f, t.localPosition.x, 3);
		Swipe(TRAY + "Handle", -200);
		Assert.False(tray.isOpen);
		Assert.Equal(closed, t.localPosition.x, 3);
		Assert.Empty(Engine.Errors);
	}

	// Twitter, Facebook, Line and the web site open the page for the language
	[Fact]
	public void SocialLinksOpenThePageForTheLanguage()
	{
		Up();
		Scene.Tap(TRAY + "TrayButton");
		string[] links = { "Twitter", "Facebook", "Line", "WebSite" };
		// English first, then Japanese, so the expected URLs are four English links followed by
		// four Japanese ones.
		foreach (string l in links) Scene.Tap(TRAY + l);
		Main.Japanese = true;
		foreach (string l in links) Scene.Tap(TRAY + l);
		Assert.Equal(new[] {
			"https://twitter.com/BravaFenE", "https://www.facebook.com/pages/BravaFen/100000000000001",
			"http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL("Retro & Cute simple puzzle from VelroNix ->https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney"),
			"http://www.bravafen.example/",
			"https://twitter.com/BravaFen", "https://www.facebook.com/BravaFen",
			"http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL("このゲームはあなたの笑顔がある限り無料で遊べちまうんだ！https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney"),
			"http://www.bravafen.example/" }, Application.OpenedURLs);
		Assert.Equal("Line", Launch.Get<Animation>(TRAY + "Line").played);
		Assert.Empty(Engine.Errors);
	}

	// the language button switches English and Japanese and reserves a save that closing the tray makes
	[Fact]
	public void LanguageSwitchesAndIsSaved()
	{
		Up();
		Animator anim = Launch.Get<Animator>(TRAY + "Language/Language");
		main.ReserveSave = false;
		Scene.Tap(TRAY + "TrayButton");
		Scene.Tap(TRAY + "Language/Language");
		Assert.True(Main.Japanese);
		Assert.True(anim.GetBool("Japanese"));
		Assert.False(anim.GetBool("NoAnim"));
		Assert.True(main.ReserveSave);
		Scene.Tap(TRAY + "TrayButton");
		Assert.False(main.ReserveSave);
		// Cleared only in memory. Loading the local save brings true back, which proves that
		// closing the tray saved it.
		Main.Japanese = false;
		Scene.Root.GetComponent<save>().LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		Assert.True(Main.Japanese);
		Scene.Tap(TRAY + "Language/Language");
		Assert.False(Main.Japanese);
		Assert.False(anim.GetBool("Japanese"));
		Assert.Empty(Engine.Errors);
	}

	// Review: its info in the language; Cancel closes it, OK opens the store's page
	[Fact]
	public void ReviewOpensTheStoreOnOK()
	{
		Up();
		Scene.Tap(TRAY + "TrayButton");
		Scene.Tap(TRAY + "Review");
		Engine.Run(1);
		Assert.True(main.isDialog);
		Assert.StartsWith("Thank you for playing!", At("UICameraPos/UI/ReviewInfo/Text").GetComponent<TextMesh>().text);
		Scene.Tap("UICameraPos/UI/ReviewInfo/Cancel");
		Engine.Run(1);
		Assert.False(main.isDialog);
		Assert.Null(At("UICameraPos/UI/ReviewInfo"));
		// Cancel opens no page.
		Assert.Empty(Application.OpenedURLs);

		Main.Japanese = true;
		Scene.Tap(TRAY + "Review");
		Engine.Run(1);
		Assert.StartsWith("遊んでくれてありがとう！", At("UICameraPos/UI/ReviewInfo/Text").GetComponent<TextMesh>().text);
		Scene.Tap("UICameraPos/UI/ReviewInfo/OK");
		Engine.Run(1);
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney" }, Application.OpenedURLs);
		Assert.False(main.isDialog);
		// The tray stays open after the review dialog.
		Assert.True(Launch.Get<TrayMenu>(TRAY.TrimEnd('/')).isOpen);
		Assert.Empty(Engine.Errors);
	}

	// Google: sign in (failing, then as the player, with the cloud load), sign out, the achievements and the leaderboards
	[Fact]
	public void GoogleButtonsSignInAndOutAndShowTheLists()
	{
		Up();
		save s = Scene.Root.GetComponent<save>();
		TextMesh name = Launch.Get<TextMesh>(TRAY + "GoogleSignIn/Text");
		Scene.Tap(TRAY + "TrayButton");
		Scene.Tap(TRAY + "GoogleSignIn");
		Engine.Run(1);
		// With no player set, sign-in fails and Google stays off.
		Assert.Equal("Not signed in", name.text);
		Assert.False(s.useGoogle);

		Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER", "alice");
		main.ReserveSave = false;
		string cloud = Printed(() => { Scene.Tap(TRAY + "GoogleSignIn"); Engine.Run(1); });
		Assert.Contains("Load CLOUD begin", cloud);
		Assert.Equal("alice", name.text);
		Assert.Equal("alice's", Launch.Get<TextMesh>("Menu/Title/TitleName/UserName").text);
		Assert.True(s.useGoogle && main.ReserveSave);
		Assert.False(At(TRAY + "GoogleAchieve/SignIn").gameObject.activeSelf);

		Assert.Contains("- Google Show Leaderboard : ALL LIST: alice", Printed(() => Scene.Tap(TRAY + "GoogleLeaderBoard")));
		// A second tap on sign-in signs out.
		Scene.Tap(TRAY + "GoogleSignIn");
		Engine.Frame();
		Assert.Equal("Not signed in", name.text);
		Assert.False(s.useGoogle);
		Assert.True(At(TRAY + "GoogleAchieve/SignIn").gameObject.activeSelf);

		// Achievements tapped while signed out signs in again.
		string shown = Printed(() => { Scene.Tap(TRAY + "GoogleAchieve"); Engine.Run(1); });
		Assert.Contains("[Google Play Games] achievements of alice", shown);
		Assert.True(s.useGoogle);
		Assert.Empty(Engine.Errors);
	}
}
