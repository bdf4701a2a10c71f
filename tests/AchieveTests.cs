/*
 * Checks achievements through the running game and reads the results back from the object tree:
 * each entry's isAchieve flag, which objects are active, the notice objects under
 * UICameraPos/AchieveInfo, the numbers the scene shows, and a per-player achievements.txt under
 * Launch.Folder. Most tests launch the title, set counters on main or fields on entries, then call
 * an Achieve check or tap through Scene, moving time on with Engine.Frame, Run or RunUntil. Every
 * test ends by asserting that Engine.Errors is empty.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Achievements: unlocking (notice, Google, save), browsing the list, sending all to Google after sign-in.
public class AchieveTests
{
	/// <summary>
	/// Path prefix of the list's entries: an entry id appended to it, as in L + "000", gives
	/// Menu/Achieve/AchieveList/000, which A passes to Launch.Get.
	/// </summary>
	const string L = "Menu/Achieve/AchieveList/";

	/// <summary>
	/// Searches from Scene.Root's transform, so a path that matches nothing gives null, and On then
	/// throws NullReferenceException instead of returning false.
	/// </summary>
	static Transform T(string path) { return Scene.Root.transform.FindChild(path); }
	static bool On(string path) { return T(path).gameObject.activeSelf; }
	static Achieve Achi { get { return Launch.Get<Achieve>("Menu/Achieve"); } }
	static AchiList A(string id) { return Launch.Get<AchiList>(L + id); }

	static string[] Notices()
	{
		var names = new System.Collections.Generic.List<string>();
		// Each notice is written as its name, an @ and its local x rounded to a whole number, so a
		// clone at x -2.1 gives AchieveInfo(Clone)@-2 and one assertion checks both which notices
		// exist and where they stand.
		foreach (Transform t in T("UICameraPos/AchieveInfo")) names.Add(t.name + "@" + (int)Math.Round(t.localPosition.x));
		return names.ToArray();
	}

	static string[] SentToGoogle(string player)
	{
		string f = Path.Combine(Launch.Folder, "GooglePlayGames", player, "achievements.txt");
		return File.Exists(f) ? File.ReadAllLines(f) : new string[0];
	}

	// job 1: a goal reached shows the notice, goes to Google and is packed for the save
	[Fact]
	public void ReachingAGoalShowsTheNoticeSendsToGoogleAndIsSaved()
	{
		GameObject root = Launch.Title("ann");
		main m = root.GetComponent<main>();
		// The tutorial holds back this unlock (see the next test), so it is marked done before the
		// check runs.
		m.isTutorialDone = true;
		m.TotalCoin = 1;
		Achi.CheckAchieveTotalCoin();
		Engine.Frame();

		Assert.True(A("000").isAchieve);
		Assert.Equal(new[] { "AchieveInfo(Clone)@-2" }, Notices());
		Assert.NotNull(T("UICameraPos/AchieveInfo/AchieveInfo(Clone)/Pict/Normal/NumGoal"));
		Assert.Equal(new[] { "CgkAchieve000" }, SentToGoogle("ann"));
		Assert.Equal("1", Scene.Number("Menu/Achieve/Level"));
		Assert.StartsWith("018", Achi.PackData());

		Engine.Run(3);
		Assert.Equal(new[] { "AchieveInfo(working)@0" }, Notices());
		Assert.Equal(1, T("UICameraPos/AchieveInfo/AchieveInfo(working)/Pict/Torophy").GetComponent<Animator>().GetInteger("TorophyID"));
		Engine.Run(5);
		Assert.Empty(Notices());
		Assert.Empty(Engine.Errors);
	}

	// unlocking: the tutorial holds all but the bubbles, a goal must be reached, hidden entries wait, once only
	[Fact]
	public void UnlockWaitsForTutorialGoalAndShownEntryAndHappensOnce()
	{
		GameObject root = Launch.Title();
		main m = root.GetComponent<main>();
		// The tutorial is not done yet, so of the two checks only the AwaBreak one unlocks its
		// entry (400); 000 stays locked although TotalCoin is 5.
		m.TotalCoin = 5; m.AwaBreak = 5; m.TotalCandy = 4; m.Level = 9;
		Achi.CheckAchieveTotalCoin();
		Achi.CheckAchieveBreakAwa();
		Assert.False(A("000").isAchieve);
		Assert.True(A("400").isAchieve);

		m.isTutorialDone = true;
		// A goal of 5 leaves TotalCandy, set to 4 above, one short, so entry 010 stays locked.
		A("010").Goal = 5;
		Achi.CheckAchieveTotalCandy();
		T(L + "100").gameObject.SetActive(false);
		Achi.CheckAchieveMyCharLevel();
		// 400 is already achieved from the check made during the tutorial, so calling Achieved and
		// the check again must not count it twice: AchieveLevel stays 1 and a single notice
		// exists.
		A("400").Achieved();
		Achi.CheckAchieveBreakAwa();
		Assert.False(A("010").isAchieve || A("100").isAchieve);
		Assert.Equal(1, Achieve.AchieveLevel);
		Assert.Single(Notices());
		Assert.Empty(Engine.Errors);
	}

	// bosses and paintings unlock by name; the entry then shows the boss, or the painting and its title
	[Fact]
	public void BossAndPaintingUnlockByName()
	{
		GameObject root = Launch.Title(null, () => {
			// GoalText names what each entry waits for; only Dragon and 1700 are reported below,
			// so 030, waiting for Golem, stays locked with its Hatena shown.
			A("030").GoalText = "Golem";
			A("031").GoalText = "Dragon";
			A("310").GoalText = "1700";
			Scene.Add(L + "310/Normal/Painting").SetActive(false);
		});
		root.GetComponent<main>().isTutorialDone = true;
		Achi.CheckAchieveDefeatBossEnemy("Dragon");
		Achi.CheckAchievePainting("1700");

		Assert.False(A("030").isAchieve);
		Assert.True(On(L + "030/Normal/Hatena"));
		Assert.True(A("031").isAchieve);
		Assert.False(On(L + "031/Normal/Hatena"));
		Assert.True(A("310").isAchieve);
		Assert.True(On(L + "310/Normal/Painting"));
		Assert.False(On(L + "310/Normal/Icon"));
		Assert.Equal("1700", T(L + "310/Normal/Title").GetComponent<TextMesh>().text);
		Assert.Empty(Engine.Errors);
	}

	// notices come one after another
	[Fact]
	public void ASecondNoticeWaitsForTheFirst()
	{
		GameObject root = Launch.Title();
		root.GetComponent<main>().AwaBreak = 1;
		// 000 is marked achieved directly and the AwaBreak check then adds a second notice, which
		// after 3 seconds is still the clone at x -2 beside the working one.
		A("000").Achieved();
		Achi.CheckAchieveBreakAwa();
		Engine.Run(3);
		Assert.Equal(new[] { "AchieveInfo(working)@0", "AchieveInfo(Clone)@-2" }, Notices());
		Assert.True(Engine.RunUntil(() => string.Join(",", Notices()) == "AchieveInfo(working)@0", 10));
		Assert.True(Engine.RunUntil(() => Notices().Length == 0, 10));
		Assert.Empty(Engine.Errors);
	}

	// job 2: from the tray, an entry shows its progress, 410 opens its shop page, Back returns to the title
	[Fact]
	public void BrowseFromTheTrayAndBackToTheTitle()
	{
		GameObject root = Launch.Title();
		root.GetComponent<main>().TotalCoin = 3;
		// A goal of 100 with TotalCoin 3 keeps 000 short of its goal, so tapping it opens its
		// Progress panel showing 3 and 100.
		A("000").Goal = 100;
		Scene.Tap("UICameraPos/UI/Tray/TrayButton");
		Scene.Tap("UICameraPos/UI/Tray/Achieve");
		Assert.Equal(SCENE_ID.ACHIEVE, main.Scene);
		Assert.False(On("UICameraPos/UI/Tray"));

		Scene.Tap(L + "000");
		Engine.Run(0.1f);
		Assert.True(On(L + "000/Progress"));
		Assert.False(On(L + "000/Normal"));
		Assert.Equal("3", Scene.Number(L + "000/Progress/NumCurrent"));
		Assert.Equal("100", Scene.Number(L + "000/Progress/NumGoal"));
		Scene.Tap("Menu/Achieve/Category/Cate5");
		Engine.Run(1);
		Scene.Tap(L + "410");
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.BravaFen.MineSweeper" }, Application.OpenedURLs);

		Scene.Back();
		Assert.Equal(SCENE_ID.TITLE, main.Scene);
		Assert.True(On("UICameraPos/UI/Tray"));
		Assert.Equal(0f, T("UICameraPos").position.x);
		Assert.Empty(Engine.Errors);
	}

	// the list: unreleased and locked-next entries hidden, one entry in progress at a time, categories and swipes snap to rows
	[Fact]
	public void TheListHidesLockedEntriesTogglesProgressAndSnapsToRows()
	{
		Launch.Title(null, () => {
			A("000").NextAchieve = T(L + "010").gameObject;
			A("423").NotRelease = true;
			Scene.Add("Menu/Achieve/SwipeTop").transform.position = new Vector3(0, 1, 0);
			Scene.Add("Menu/Achieve/SwipeBottom").transform.position = new Vector3(0, -2, 0);
		});
		Achi.StartAchieve();
		Assert.False(On(L + "010") || On(L + "423"));
		Assert.Equal(-0.9f, T(L + "100").localPosition.y, 3);

		Scene.Tap(L + "100");
		Scene.Tap(L + "000");
		Assert.True(On(L + "000/Progress"));
		Assert.False(On(L + "100/Progress"));
		Scene.Tap(L + "000");
		Assert.False(On(L + "000/Progress"));

		Camera cam = Launch.Get<Camera>("UICameraPos/UICamera");
		Input.Press(cam.WorldToScreenPoint(new Vector3(2, -1, 0)));
		Engine.Frame();
		// Four moves of 0.1 each drag the pointer up by 0.4, from y -1 to -0.6, one frame apart.
		for (int i = 1; i <= 4; i++) { Input.Move(cam.WorldToScreenPoint(new Vector3(2, -1 + 0.1f * i, 0))); Engine.Frame(); }
		Input.Release();
		Engine.Run(1);
		float y = T("Menu/Achieve/AchieveList").position.y;
		Assert.True(y > 0.1f);
		// The list must rest on a multiple of 0.3: for y 0.6, Round(0.6 / 0.3) is 2 and 0.6 - 2 *
		// 0.3 is 0.
		Assert.Equal(0f, y - (float)Math.Round(y / 0.3f) * 0.3f, 3);
		Assert.True(On("UICameraPos/UI/Arrow/AchieveUp"));

		Scene.Tap("Menu/Achieve/Category/Cate3");
		Engine.Run(1);
		Assert.Equal(2.4f, T("Menu/Achieve/AchieveList").position.y, 3);
		Assert.Equal(0.3f, T(L + "200").position.y, 3);
		Assert.False(Launch.Get<BoxCollider2D>("Menu/Achieve/Category/Cate3").enabled);

		Scene.Tap("Menu/Achieve/Category/Cate5");
		Engine.Run(1);
		Scene.Tap(L + "411");
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.BravaFen.growShooter" }, Application.OpenedURLs);
		Assert.Empty(Engine.Errors);
	}

	// opened from the map's menu, Back returns to the map
	[Fact]
	public void BackFromTheMapsAchievementsReturnsToTheMap()
	{
		MapScene.Start();
		Achi.StartAchieve(false);
		Engine.Run(1);
		Scene.Back();
		Engine.Run(1);

		Assert.Equal(SCENE_ID.MAP, main.Scene);
		Assert.False(Achi.isAchieveProcess);
		Assert.False(On("Menu") || On("UICameraPos/UI/Tray"));
		Assert.True(On("UICameraPos/UI/Map"));
		Assert.Equal(0f, T("UICameraPos").position.x);
		Assert.Empty(Engine.Errors);
	}

	// job 3: signing in from the tray's Google achievements button sends what was unlocked before
	[Fact]
	public void SigningInSendsEveryUnlockedAchievement()
	{
		Launch.Title();
		A("410").Achieved();
		Assert.Empty(SentToGoogle("ann"));
		// The player variable is set only after 410 was unlocked, so the id found afterwards was
		// sent after the tray button's tap, not at the unlock.
		Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER", "ann");
		Scene.Tap("UICameraPos/UI/Tray/GoogleAchieve");
		Engine.Run(1);
		Assert.Equal(new[] { "CgkAchieve410" }, SentToGoogle("ann"));
		Assert.Empty(Engine.Errors);
	}

	// a launch already signed in sends what the save holds
	[Fact]
	public void ALaunchSignedInSendsTheSavedAchievements()
	{
		Launch.Title();
		A("411").Achieved();
		// The save is written with no player set; Scene.Build then builds the scene again, and
		// waiting for isLoadingStrage to clear lets the load finish before 411 is checked.
		Scene.Root.GetComponent<save>().SaveData();
		Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER", "ann");
		Scene.Build();
		Engine.RunUntil(() => !Scene.Root.GetComponent<save>().isLoadingStrage, 10);
		Engine.Run(1);
		Assert.True(A("411").isAchieve);
		Assert.Equal(new[] { "CgkAchieve411" }, SentToGoogle("ann"));
		Assert.Empty(Engine.Errors);
	}
}
