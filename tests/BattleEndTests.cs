using System.Linq;
using UnityEngine;
using Xunit;
using B = BattleScene;

public class BattleEndTests
{
	/// <summary>
	/// D is the game over dialog's path with a trailing slash; TrimEnd gives the dialog itself.
	/// </summary>
	const string UI = "UICameraPos/UI/Game/", D = UI + "Effect/GameOver/Dialog/";
	static main Main { get { return Scene.Root.GetComponent<main>(); } }
	/// <summary>
	/// Where(e =&gt; e) relies on Unity's bool conversion, so destroyed enemies are dropped.
	/// </summary>
	static EnemyBase[] Enemies { get { return B.Btl.Enemy.Where(e => e).Select(e => e.GetComponent<EnemyBase>()).ToArray(); } }
	static Transform Find(string path) { return Scene.Root.transform.FindChild(path); }
	static SupportItem Support(string id) { return B.Get<SupportItem>("ITEM/" + id); }
	static string Said { get { return B.Get<TextMesh>("UICameraPos/SpecialInfo/Message").text; } }

	// the turn's end: statuses act (poison and healing wait a second each)
	static void Turn()
	{
		B.Btl.StatusAfterTurnEnd();
		// Poison and healing each wait a second, so 2.5 seconds covers both with margin.
		Engine.Run(2.5f);
	}

	/// <summary>
	/// Sets MyChar's life in these tests: 180 at the start, as 90 after Hurt(90) plus 40 healing
	/// gives 130.
	/// </summary>
	static void Hurt(int damage) { B.Me.SendMessage("ReceiveDamage", damage); }

	// enemies all hit for more than their life: they fall, and their Dead clips take them off
	static void Defeat()
	{
		foreach (EnemyBase e in Enemies) e.SendMessage("ReceiveDamage", 99999);
		// Each slot is null once its enemy's Dead clip has removed it.
		Assert.True(Engine.RunUntil(() => B.Btl.Enemy.All(e => !e), 5));
	}

	// MyChar's Win clip and the scroll, until the next area's pieces move
	static void Win()
	{
		int area = B.Btl.BattleArea;
		// Done when the area index has advanced and pieces move again.
		Assert.True(Engine.RunUntil(() => B.Btl.BattleArea == area + 1 && !B.Pzl.lockPieceMove, 12));
		Engine.Frame();
	}

	// an enemy's hit takes MyChar's last life point: MyChar's Dead clip brings the game over, its soul, and the game over's clip ends
	static void Die()
	{
		// With 1 life point and the first enemy at Turn 1, this attack is lethal.
		B.Me.HPGauge.Value = 1;
		Enemies[0].Turn = 1;
		Assert.True(B.Run(B.Btl.Attack()));
		Assert.True(main.isGameOver);
		Assert.True(Engine.RunUntil(() => Find("Game/Battle/MyChar/MyCharSoul(Clone)"), 5));
		Assert.True(B.Get<Animator>("Game/Battle/MyChar/1").GetBool("Dead"));
		Engine.Run(1);
	}

	// a tap where nothing is, as a message waits for
	static void TapNothing()
	{
		// The coin display takes the tap without acting on it.
		Scene.Tap("UICameraPos/UI/Coin");
		Engine.Run(1.5f);
	}

	// each turn's end: poison hurts the enemy, healing heals MyChar, each for its steps; a potion at low life; Koeru lasts 5 turns
	[Fact]
	public void StatusesActAtEachTurnEnd()
	{
		Launch.Title();
		B.Start(1, "1", 3, () => Support("1700").Effects = 1);
		Status me = B.Get<Status>("Game/Battle/Status");
		Assert.NotNull(me.transform.FindChild("StatPotion1"));
		EnemyBase e = Enemies[0];
		Transform es = e.transform.FindChild("EnemyStatus");
		// Poison of 2 steps of 30 on the enemy, healing of 2 steps of 40 on MyChar.
		e.SendMessage("SetStatus", new STATUS_ARG(STATUS_TYPE.POINSON, 2, 30));
		B.Me.SendMessage("SetStatus", new STATUS_ARG(STATUS_TYPE.HEAL_STEP, 2, 40));
		me.SetStatus(STATUS_TYPE.KOERU, true);
		Hurt(90);
		int ehp = B.Btl.EnemyHP[0].Value;
		Turn();
		// 180 - 90 + 40 = 130, and the enemy loses 30.
		Assert.Equal(new[] { 130, ehp - 30 }, new[] { B.Me.HPGauge.Value, B.Btl.EnemyHP[0].Value });
		Assert.NotNull(me.transform.FindChild("StatHeal"));
		Assert.NotNull(es.FindChild("StatPoison"));
		Turn();
		Assert.Equal(new[] { 170, ehp - 60 }, new[] { B.Me.HPGauge.Value, B.Btl.EnemyHP[0].Value });
		Assert.Null(me.transform.FindChild("StatHeal"));
		Assert.Null(es.FindChild("StatPoison"));
		// 170 - 125 = 45, low enough for the potion, which heals 54.
		Hurt(125);
		Turn();
		Assert.Equal(45 + 54, B.Me.HPGauge.Value);
		Assert.Equal(0, Support("1700").Effects);
		Assert.Null(me.transform.FindChild("StatPotion1"));
		Turn();
		// Koeru has lasted 4 turns end here and still gives 50; the fifth ends it.
		Assert.Equal(50, me.StatusAttackBonus);
		Turn();
		Assert.Equal(0, me.StatusAttackBonus);
		Assert.Null(me.transform.FindChild("StatKoeru"));
		// Poison has ended, so the enemy's life no longer falls.
		Assert.Equal(ehp - 60, B.Btl.EnemyHP[0].Value);
		Assert.Empty(Engine.Errors);
	}

	// one potion a turn, the strongest the life allows, only MyChar's; heart pieces begin at low life without a potion,
	// make life pieces likely for 5 turns; poison that takes the last life ends the game
	[Fact]
	public void PotionsAndHeartPiecesFollowLife()
	{
		Launch.Title();
		B.Start(1, "1", 3, () => { foreach (string id in new[] { "1700", "1701", "1702", "1703" }) Support(id).Effects = 1; });
		Status me = B.Get<Status>("Game/Battle/Status");
		// 180 - 162 = 18. Potion 1702 heals 126 to 144; 1700 and 1701 stay unused.
		Hurt(162);
		Turn();
		Assert.Equal(18 + 126, B.Me.HPGauge.Value);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { "1700", "1701", "1702" }.Select(id => Support(id).Effects));
		Assert.Equal(0, me.HeartPieceUp);
		// At 144 no potion is taken.
		Turn();
		Assert.Equal(144, B.Me.HPGauge.Value);
		// 144 - 99 = 45. Potion 1701 gives 90, making 135.
		Hurt(99);
		Turn();
		Assert.Equal(45 + 90, B.Me.HPGauge.Value);
		// Making the enemy's life low must not spend MyChar's potion.
		Enemies[0].HPratio = 0.01f;
		Turn();
		Assert.Equal(1, Support("1700").Effects);
		// 135 - 90 = 45. The last potion, 1700, gives 54. With a potion used, heart pieces do not
		// begin.
		Hurt(90);
		Turn();
		Assert.Equal(45 + 54, B.Me.HPGauge.Value);
		Assert.Equal(0, me.HeartPieceUp);
		PieceSelect select = B.Get<PieceSelect>("Game/Puzzle");
		// Without the bonus, piece 3 comes up in 1 to 99 of 300 picks.
		Assert.InRange(Enumerable.Range(0, 300).Count(i => select.SelectPiece() == 3), 1, 99);
		// 99 - 54 = 45 with no potion left, so heart pieces start for 5 turns.
		Hurt(54);
		Turn();
		Assert.Equal(5, me.HeartPieceUp);
		Assert.Equal("5", Scene.Number("Game/Battle/Status/StatLifeUp/Num"));
		Assert.InRange(Enumerable.Range(0, 300).Count(i => select.SelectPiece() == 3), 120, 300);
		// Five turns end the bonus and spend support item 1703.
		for (int i = 0; i < 5; i++) Turn();
		Assert.Equal(0, Support("1703").Effects);
		Assert.Null(me.transform.FindChild("StatLifeUp"));
		// One step of 100 poison is more than the 45 life left, so the game ends.
		B.Me.SendMessage("SetStatus", new STATUS_ARG(STATUS_TYPE.POINSON, 1, 100));
		Turn();
		Assert.True(main.isGameOver);
		Assert.Empty(Engine.Errors);
	}

	// an enemy at no life falls: defeat effect, its parts go, Exp and coin fly to MyChar, its drop is kept, the target moves on;
	// when all have fallen the area is cleared
	[Fact]
	public void DefeatGivesExpCoinAndDrop()
	{
		Launch.Title();
		B.Start(1, "1", 9);
		while (B.Btl.AppearEnemyNum < 2) B.NextArea();
		EnemyBase e = Enemies[0];
		GameObject item = B.Get<Transform>("ITEM/1500").gameObject;
		e.DropItem = item;
		int lv = e.Level;
		e.SendMessage("ReceiveDamage", 99999);
		Assert.True(Engine.RunUntil(() => e.transform.FindChild("1").GetComponent<Animator>().GetBool("Dead"), 5));
		Assert.Equal(1, Main.Defeat);
		Assert.NotNull(e.transform.FindChild("Defeat(Clone)"));
		Assert.All(new[] { "HPGauge", "TurnGauge", "EnemyStatus", "EnemyLevel" }, n => Assert.Null(e.transform.FindChild(n)));
		Assert.NotNull(Find(UI + "Effect/DropItem"));
		Assert.Same(item, B.Btl.DropItemBattleArea[0]);
		Assert.Same(item, B.Btl.DropItemMission[0]);
		Assert.Same(B.Btl.Enemy[1], B.Me.TargetEnemy);
		Engine.Run(4);
		Assert.Null(B.Btl.Enemy[0]);
		// Exp is lv + 5 and coin 2 * lv + 10, each up to 19% more with integer division. For lv 3
		// Exp is 8 to 9.
		Assert.InRange(Main.Exp, lv + 5, (lv + 5) * 119 / 100);
		Assert.InRange(Main.Coin, 2 * lv + 10, (2 * lv + 10) * 119 / 100);
		Assert.Equal(Main.Coin.ToString(), Scene.Number("UICameraPos/UI/Coin"));
		Defeat();
		Assert.InRange(B.Get<Animator>("Game/Battle/MyChar/1").GetInteger("Win"), 1, 2);
		Assert.True(B.Get<Transform>(UI + "Progress/AreaProgress" + B.Btl.BattleArea).GetComponent<Animator>().GetBool("Defeat"));
		Assert.False(B.Btl.isBossAreaClear);
		Assert.Null(Find(UI + "Effect/DropKey"));
		Assert.Empty(Engine.Errors);
	}

	// what drops: nothing in world 1 or world 2 before its mission 3 is cleared, then up to 4 (likely with magnets);
	// an enemy far below MyChar drops nothing;
	// else a town item, painting piece or scribble, and a full town item is not dropped
	[Fact]
	public void DropLotsFollowWorldAndLevel()
	{
		string[] town = Enumerable.Range(1500, 10).Select(i => i.ToString()).ToArray(), temp = { "2200", "2201", "2202" };
		Launch.Title();
		BattleUtil u = B.Get<BattleUtil>("Game/Battle");
		Assert.Equal(0, u.LotMissionDropItem());
		// World 2 drops nothing until mission 3, index 2, is cleared.
		main.CurrentWorld = 2;
		Assert.Equal(0, u.LotMissionDropItem());
		main.ClearMission[2] = true;
		foreach (string id in new[] { "1706", "1707", "1708" }) Support(id).Effects = 1;
		// Sixty lots, so at least one is likely above zero.
		int[] n = Enumerable.Range(0, 60).Select(i => u.LotMissionDropItem()).ToArray();
		Assert.True(n.All(x => x <= 4) && n.Any(x => x > 0));
		string[] got = Enumerable.Range(0, 100).Select(i => u.LotDropItem(i, 1, 1).name).ToArray();
		Assert.Subset(town.Concat(temp).Concat(new[] { "1001", "1002", "1003" }).ToHashSet(), got.ToHashSet());
		Assert.Contains(got, g => town.Contains(g));
		Assert.Contains(got, g => temp.Contains(g));
		// These arguments put the enemy far below MyChar, so every lot is null.
		Assert.All(Enumerable.Range(0, 50), i => Assert.Null(u.LotDropItem(i, 17, 1)));
		// Belong 59999 counts as full, so no town item may drop.
		foreach (string id in town) B.Get<TownItem>("ITEM/" + id).Belong = 59999;
		// g && skips null lots before reading the name.
		Assert.DoesNotContain(Enumerable.Range(0, 100).Select(i => u.LotDropItem(i, 1, 1)), g => g && town.Contains(g.name));
		// the last painting finished: no piece drops
		foreach (GameObject piece in B.Get<PaintingItem>("ITEM/2100").Pieces) piece.GetComponent<TreasureItem>().Purchased = true;
		Assert.Null(B.Get<ItemManager>("ITEM").ChooseDropPaintingPiece());
	}

	// each of the scribble pool's items drops: 2200, 2201 and 2202
	[Fact]
	public void ScribblePoolDropsEachScribble()
	{
		Launch.Title();
		// A fixed seed makes the 400 lots repeat from run to run.
		UnityEngine.Random.seed = 1;
		BattleUtil u = B.Get<BattleUtil>("Game/Battle");
		string[] got = Enumerable.Range(0, 400).Select(i => u.LotDropItem(i, 1, 1)).Where(g => g).Select(g => g.name).ToArray();
		Assert.All(new[] { "2200", "2201", "2202" }, id => Assert.Contains(id, got));
	}

	// MyChar far above the enemies of a world: their drops are lotted to nothing, and the area's enemies start
	[Fact]
	public void AreaStartsWhenMyCharIsFarAboveItsEnemies()
	{
		Launch.Title();
		Main.Level = 40;
		B.Start(3, "1", 1);
		B.Mission.GetComponent<MapMission>().SetDropItemNum(4);
		// Removes the enemies and sets the area to -1, so the next scene starts area 0 fresh with
		// drops lotted for 4.
		Scene.Root.GetComponent<Utility>().DestroyFolder(Find("Game/Battle/Enemy"));
		Engine.Frame();
		B.Btl.BattleArea = -1;
		B.Btl.StartNextBattleScene();
		Engine.Run(1);
		Assert.NotEmpty(Enemies);
		Assert.All(Enemies, e => Assert.True(e.transform.FindChild("HPGauge") && !e.DropItem));
		Assert.Empty(Engine.Errors);
	}

	// MyChar's Win: the result shows the area's drop kept, a warning before the boss area, the background scrolls,
	// MyChar moves on the progress, and the next area's enemies come
	[Fact]
	public void WinScrollsToTheNextArea()
	{
		Launch.Title();
		B.Start(1, "1", 2);
		Enemies[0].DropItem = B.Get<Transform>("ITEM/1500").gameObject;
		Defeat();
		Assert.True(Engine.RunUntil(() => Find(UI + "PuzzleResult"), 3));
		string r = UI + "PuzzleResult/Treasure/0/";
		Assert.True(Find(r + "Keep").gameObject.activeSelf && !Find(r + "Get").gameObject.activeSelf);
		Assert.Equal("1500", B.Get<TextMesh>(r + "EN0").text);
		Assert.NotNull(Find(r + "Icon/Icon"));
		Assert.False(Find(UI + "PuzzleResult/Treasure/1").gameObject.activeSelf);
		Assert.NotNull(Find(UI + "Effect/Warning"));
		Assert.Equal(Color.yellow, B.Get<SpriteRenderer>(UI + "Effect/Warning/1").material.color);
		Assert.True(Engine.RunUntil(() => B.Btl.BattleArea == 1, 10));
		Engine.Frame();
		Assert.Null(Find(UI + "PuzzleResult"));
		Assert.Equal(0, B.Get<Animator>("Game/Battle/MyChar/1").GetInteger("Win"));
		Assert.True(Enemies.Length > 0 && Enemies.All(e => e.transform.FindChild("HPGauge")));
		Assert.Null(B.Btl.DropItemBattleArea[0]);
		Assert.NotNull(B.Btl.DropItemMission[0]);
		// The Me marker stops 0.018 left of the area's mark.
		float x = Find(UI + "Progress/AreaProgress1").position.x - 0.018f;
		Assert.True(Engine.RunUntil(() => Mathf.Abs(Find(UI + "Progress/Me").position.x - x) < 0.001f, 10));
		Assert.Empty(Engine.Errors);
	}

	// the mission's last area cleared: key, event reserved, result with the bonus; its drops are got (town item, candy)
	// and the calorie bonus paid in coin; Exit saves and returns to the map with the mission cleared
	[Fact]
	public void ClearMissionPaysBonusDropsAndReturnsToMap()
	{
		Launch.Title();
		B.FromMap();
		int areas = B.Mission.GetComponent<MapMission>().BattleAreaNum;
		Enemies[0].DropItem = B.Get<Transform>("ITEM/2202").gameObject;
		// All but the last area are cleared one by one; the last, with its key and bonus, is
		// checked apart.
		for (int a = 0; a < areas - 1; a++) {
			Defeat();
			Win();
		}
		Assert.Null(Find(UI + "Effect/DropKey"));
		Enemies[0].DropItem = B.Get<Transform>("ITEM/1500").gameObject;
		Defeat();
		Assert.True(B.Btl.isBossAreaClear && main.ClearMission[0]);
		Assert.NotNull(Find(UI + "Effect/DropKey"));
		Assert.NotNull(Find("Game/Event/ev1_1"));
		// 10 combos make the 100 calories the bonus pays for.
		B.Pzl.CalorieCombo = 10;
		Assert.True(Engine.RunUntil(() => Find(UI + "PuzzleResult/Bonus") && Find(UI + "PuzzleResult/Bonus").gameObject.activeSelf, 7));
		Assert.False(B.Get<BoxCollider2D>(UI + "GaugeSkill/Gauge0").enabled);
		int coin = Main.Coin, candy = B.Get<SoomStoreMain>("System").GetCandyCurrency();
		Scene.Tap(UI + "PuzzleResult/Bonus");
		Assert.True(Engine.RunUntil(() => Find(UI + "PuzzleResult/Exit").gameObject.activeSelf, 10));
		Assert.True(Find(UI + "PuzzleResult/Treasure/0/Get").gameObject.activeSelf);
		Assert.Equal(1, B.Get<TownItem>("ITEM/1500").Belong);
		Assert.InRange(B.Get<SoomStoreMain>("System").GetCandyCurrency() - candy, 2, 4);
		Assert.InRange(Main.Coin - coin, 55, 56);	// 100 calories' bonus of 55 in ten coins, each up to 19% more
		// Kept to show that Exit writes a new save.
		string saved = PlayerPrefs.GetString("data");
		Scene.Tap(UI + "PuzzleResult/Exit");
		Engine.Run(4);
		Assert.NotEqual(saved, PlayerPrefs.GetString("data"));
		Assert.Equal(SCENE_ID.MAP, main.Scene);
		Assert.False(B.Btl.gameObject.activeSelf);
		Assert.True(B.Mission.GetComponent<MapPath>().isCleared);
		Assert.Equal("2", B.Get<Map>("Game/Map").NextMissionFocus);
		Assert.Empty(Engine.Errors);
	}

	// game over: the dialog asks candy equal to the Level; OK pays it and MyChar revives with full life, enemies wait again
	[Fact]
	public void GameOverContinuesForCandyEqualToLevel()
	{
		Launch.Title();
		B.Start();
		Main.Level = 5;
		SoomStoreMain store = B.Get<SoomStoreMain>("System");
		// 6 candies against the cost of 5 at Level 5 leave 1.
		store.GiftCandy(6);
		Die();
		Assert.True(Find(D.TrimEnd('/')).gameObject.activeSelf);
		Assert.Equal("5", Scene.Number(D + "Notice/ConsumeNum"));
		Assert.Equal("6", Scene.Number(D + "Candy"));
		// On revive the enemy's wait grows by its BaseTurn: 2 + BaseTurn.
		Enemies[0].Turn = 2;
		Scene.Tap(D + "OK");
		Assert.True(Engine.RunUntil(() => !main.isGameOver && !B.Pzl.lockPieceMove, 5));
		Assert.Equal(1, store.GetCandyCurrency());
		Assert.Equal(1, Main.ContinueNum);
		Assert.Equal(new[] { 500, 500 }, new[] { B.Me.HPGauge.Value, B.Me.HPGauge.MaxValue });
		Assert.Equal(2 + Enemies[0].BaseTurn, Enemies[0].Turn);
		Assert.True(B.Get<Animator>("Game/Battle/MyChar/MyCharSoul(Clone)/1").GetBool("Revive"));
		Assert.NotNull(B.Me.transform.FindChild("Angel0(Clone)"));
		Assert.Null(Find(UI + "Effect/GameOver"));
		Assert.Empty(Engine.Errors);
	}

	// too little candy: OK is refused and the game stays over; Cancel asks again, and its OK gives up: saved, to the map
	[Fact]
	public void TooLittleCandyRefusesAndGivingUpReturnsToMap()
	{
		Launch.Title();
		B.FromMap();
		Main.Level = 5;
		SoomStoreMain store = B.Get<SoomStoreMain>("System");
		// 4 candies are one short of the cost of 5.
		store.GiftCandy(4);
		// Kept, not got: giving up leaves its Belong at 0.
		B.Btl.AddDropItem(B.Get<Transform>("ITEM/1500").gameObject);
		Die();
		Scene.Tap(D + "OK");
		Engine.Run(3);
		Assert.NotNull(Find(D + "Candy/ShortCash(Clone)"));
		Assert.Equal(4, store.GetCandyCurrency());
		Assert.True(main.isGameOver);
		Assert.Equal(DIALOG_STATUS.RUN, B.Get<DialogShop>(D.TrimEnd('/')).stat);
		Scene.Tap(D + "Cancel");
		Engine.Run(1);
		Assert.True(Find(D + "Dialog2").gameObject.activeInHierarchy);
		Assert.StartsWith("You will lose", B.Get<TextMesh>(D + "Dialog2/Message").text);
		string saved = PlayerPrefs.GetString("data");
		Scene.Tap(D + "Dialog2/OK(Dialog2)");
		MapMyChar me = B.Get<MapMyChar>("Game/Map/MyChar");
		// The exit flag is up only while MyChar leaves the mission.
		Assert.True(Engine.RunUntil(() => me.ExitMissionFailure, 5));
		Engine.Frame();
		Assert.NotEqual(saved, PlayerPrefs.GetString("data"));
		Assert.Equal(SCENE_ID.MAP, main.Scene);
		Assert.True(Engine.RunUntil(() => !me.ExitMissionFailure, 2));
		Assert.False(B.Btl.gameObject.activeSelf);
		Assert.Equal(0, B.Get<TownItem>("ITEM/1500").Belong);
		Assert.Equal(4, store.GetCandyCurrency());
		Assert.False(main.ClearMission[0]);
		Assert.Empty(Engine.Errors);
	}

	// Exp that fills the gauge levels MyChar up: Level, full life of the new Level, effect; the equipped skill's gauge
	// levels the skill up, and its next level needs the skill's own Exp
	[Fact]
	public void ExpLevelsUpMyCharAndSkill()
	{
		Launch.Title();
		// The skill is equipped before Start so its gauge is built for it.
		Main.EquipSkill[0] = "0050";
		B.Start();
		GrowData grow = Scene.Root.GetComponent<GrowData>();
		SkillItem skill = B.Get<SkillItem>("ITEM/0050");
		SkillExpGauge g = B.Get<SkillExpGauge>("ITEM/0050/Level/ExpGauge");
		Assert.Equal(grow.SkillNextExp(1), g.MaxValue);
		B.Me.HPGauge.Value = 10;
		B.Me.AddExp(grow.NextExp(1) + 10);
		Engine.Run(3);
		Assert.Equal(2, Main.Level);
		Assert.Equal(0, Main.Exp);
		Assert.Equal("2", Scene.Number("UICameraPos/UI/Level"));
		Assert.Equal(new[] { grow.MaxHP(2), grow.MaxHP(2) }, new[] { B.Me.HPGauge.Value, B.Me.HPGauge.MaxValue });
		Assert.NotNull(Find(UI + "LevelUp(Clone)"));
		Assert.Equal(grow.NextExp(2), B.Get<ExpGauge>("UICameraPos/UI/Level/ExpGauge").MaxValue);
		Assert.Equal(2, skill.Level);
		Assert.NotNull(Find(UI + "GaugeSkill/Gauge0/LevelUp"));
		Assert.Equal(grow.SkillNextExp(2), g.MaxValue);
		// Exactly the Exp left to the next level.
		g.AddAmount(grow.SkillNextExp(2) - g.Value);
		Assert.Equal(3, skill.Level);
		// At Level 100 any Exp stops the gauge at full and the Level stays.
		skill.Level = 100;
		g.Value = 0;
		g.AddAmount(99999);
		Assert.Equal(100, skill.Level);
		Assert.Equal(g.MaxValue, g.Value);
		Assert.Empty(Engine.Errors);
	}

	// the title's Start for a new player: the battle tutorial (world 90, Level 87, a skill); its first step talks a tap
	// at a time, then only the two pieces it shows move; their match ends the turn and the next step talks
	[Fact]
	public void BattleTutorialLeadsTheFirstMatch()
	{
		Launch.Title();
		Scene.Tap("Menu/Title/Start");
		Tutorial t = StartTutorial();
		Assert.Equal(90, main.CurrentWorld);
		Assert.Equal(87, Main.Level);
		Assert.Equal("0050", Main.EquipSkill[0]);
		Assert.Equal(87, B.Get<SkillItem>("ITEM/0050").Level);
		Assert.Equal(new[] { "Laptec2", "Laptec0", "Fantasy2" }, Enemies.Select(e => e.name));
		Assert.Equal(new[] { "Piece13", "Piece14" }, B.Get<Transform>("Game/Puzzle/Pieces").Cast<Transform>().Where(p => p.GetComponent<BoxCollider2D>().enabled).Select(p => p.name));
		Assert.NotNull(Find("Game/Battle/BG/BGTown05/Zukin"));
		Scene.Drag(1, 2, 1, 0);
		Assert.True(Engine.RunUntil(() => Said == "Sweet!", 10));
		Assert.True(Main.TotalPieces >= 3);
		Assert.Equal(5, t.Step);
		Assert.True(B.Get<Transform>("Game/Puzzle/Pieces").Cast<Transform>().All(p => p.GetComponent<BoxCollider2D>().enabled));
		Assert.Empty(Engine.Errors);
	}

	// Start, then the first step's five messages: until pieces move
	static Tutorial StartTutorial()
	{
		// The tutorial starts from the title's Start, not from B.Start, so the battle handles are
		// set here.
		Tutorial t = B.Get<Tutorial>("Game");
		B.Btl = B.Get<Battle>("Game/Battle");
		B.Me = B.Get<MyChar>("Game/Battle/MyChar");
		B.Pzl = B.Get<Puzzle>("Game/Puzzle");
		// Matched exactly, with the ideographic spaces.
		Assert.True(Engine.RunUntil(() => Said == "Hey!\u3000\u3000\u3000  Help me!", 8));
		while (t.Step < 5) TapNothing();
		Assert.True(Engine.RunUntil(() => !B.Pzl.lockPieceMove, 2));
		return t;
	}

	// in the tutorial a game over costs nothing: Zukin talks and MyChar revives; in the last area the black knights'
	// tornado takes all (new data), Zukin talks, and the game goes to the map, whose tutorial begins
	[Fact]
	public void TutorialTornadoEndsTheBattleAtTheMap()
	{
		Launch.Title();
		Scene.Tap("Menu/Title/Start");
		StartTutorial();
		Die();
		// Each message is read after a second, then a tap moves on.
		string[] said = Enumerable.Range(0, 4).Select(i => { Engine.Run(1); string s = Said; TapNothing(); return s; }).ToArray();
		Assert.Equal(new[] { "Alice! omg,", "losing in a tutorial...", "I'll revive you, special service!", "So, work smart & earn more!" }, said);
		Assert.True(Engine.RunUntil(() => !main.isGameOver && !B.Pzl.lockPieceMove, 5));
		Assert.Equal(B.Me.HPGauge.MaxValue, B.Me.HPGauge.Value);
		// Three more areas reach the last one, with the black knights.
		for (int a = 0; a < 3; a++) B.NextArea();
		Assert.Equal(4, Enemies.Count(e => e.name == "TutorialKurokishi"));
		Enemies[0].Turn = 1;
		B.Me.StartCoroutine(B.Btl.Attack());
		Assert.True(Engine.RunUntil(() => main.isGameOver, 3));
		Assert.True(B.Get<Tutorial>("Game").TutorialEventDead);
		// Level 1 and no coin show the data was made new.
		Assert.Equal(new[] { 1, 0 }, new[] { Main.Level, Main.Coin });
		Assert.True(Engine.RunUntil(() => Said == "Alice! Alice!!", 10));
		said = Enumerable.Range(0, 3).Select(i => { Engine.Run(1); string s = Said; TapNothing(); return s; }).ToArray();
		Assert.Equal(new[] { "Alice! Alice!!", "Stay with me!", "This must be an Event battle!" }, said);
		Engine.Run(5);
		Assert.Equal(SCENE_ID.MAP, main.Scene);
		Assert.False(B.Btl.gameObject.activeSelf);
		Assert.Null(Find("Game/Battle/MyChar/Zukin"));
		Assert.True(Engine.RunUntil(() => B.Get<TextMesh>("UICameraPos/TalkLeft/Message").text == "Alice! wake up Alice!", 5));
		Assert.False(Main.isTutorialDone);
		Assert.Empty(Engine.Errors);
	}
}
