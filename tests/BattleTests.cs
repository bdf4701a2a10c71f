/*
 * Tests that drive a battle scene through the Launch, B, Scene and Engine helpers and check battle
 * setup, piece matching and refilling, gauges, shots, skill commands, targeting, boss turns and
 * enemy name picking. Each test starts with Launch.Title and then sets shared state such as
 * Main.EquipSkill before B.Start reads it. Most tests end by requiring Engine.Errors to be empty.
 * Plain and Largest build and measure 6-by-5 boards held as 30 ints, with cell x + 6y, and Hp, Use
 * and Within compare per-slot enemy HP across three enemy slots.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using B = BattleScene;

public class BattleTests
{
	/// <summary>
	/// Looks up the main component on Scene.Root at every access, so it reflects whatever root is
	/// live after Launch.Title.
	/// </summary>
	static main Main { get { return Scene.Root.GetComponent<main>(); } }
	/// <summary>
	/// Empty slots of B.Btl.Enemy are dropped, so an index into this array matches an enemy slot
	/// only while no earlier slot is empty.
	/// </summary>
	static EnemyBase[] Enemies { get { return B.Btl.Enemy.Where(e => e).Select(e => e.GetComponent<EnemyBase>()).ToArray(); } }

	// no piece codes: neighbours all differ ((x + 3y) % 6)
	static int[] Plain()
	{
		// For cell i, x = i % 6 and y = i / 6. Side neighbours differ by 1 mod 6 and vertical ones
		// by 3, so no two touching cells match and Largest returns 1; e.g. cell 7 holds 4, cell 6
		// holds 3 and cell 1 holds 1.
		return Enumerable.Range(0, 30).Select(i => (i % 6 + 3 * (i / 6)) % 6).ToArray();
	}

	/// <summary>
	/// Returns the size of the biggest group of side-by-side or up-and-down cells sharing a value,
	/// using a depth-first flood fill from each cell not yet seen.
	/// </summary>
	static int Largest(int[] board)
	{
		int best = 0;
		var seen = new bool[30];
		for (int i = 0; i < 30; i++) {
			if (seen[i]) continue;
			var todo = new System.Collections.Generic.Stack<int>(new[] { i });
			int n = 0;
			seen[i] = true;
			while (todo.Count > 0) {
				int j = todo.Pop();
				n++;
				// The column checks stop a cell at a row's end from linking to the next row's
				// start, and -1 marks a missing side neighbour; the up and down indices are
				// range-checked on the next line.
				foreach (int k in new[] { j % 6 > 0 ? j - 1 : -1, j % 6 < 5 ? j + 1 : -1, j - 6, j + 6 }) {
					// Cells are marked seen when pushed, so each is counted once; comparing with
					// board[i] works because every cell in the group shares the seed's value.
					if (k >= 0 && k < 30 && !seen[k] && board[k] == board[i]) { seen[k] = true; todo.Push(k); }
				}
			}
			best = System.Math.Max(best, n);
		}
		return best;
	}

	// Game.StartGame: the battle (MyChar, gauges, background, progress, enemies from the stage table) and a full board
	[Fact]
	public void StartMissionSetsUpBattleAndBoard()
	{
		Launch.Title();
		B.Start(1, "1", 3);
		Assert.Equal(SCENE_ID.PUZZLE, main.Scene);
		Assert.Equal(180, B.Me.HPGauge.Value);
		Assert.Equal(3, B.Get<Transform>("UICameraPos/UI/Game/Progress").Cast<Transform>().Count(t => t.name.StartsWith("AreaProgress")));
		Assert.Equal(7, B.Get<Transform>("Game/Battle/BG").Cast<Transform>().Count());
		EnemyBase[] es = Enemies;
		Assert.InRange(es.Length, 1, 4);
		Assert.Equal(es.Length, B.Btl.AliveEnemyNum());
		for (int i = 0; i < es.Length; i++) {
			Assert.True(es[i].Level >= 1);
			// Enemy HP scales with level from BaseHP; e.g. Level 1 and BaseHP 100 give (80 + 100)
			// * 100 / 100 = 180.
			Assert.Equal((80 * es[i].Level + 100) * es[i].BaseHP / 100, B.Btl.EnemyHP[i].Value);
			// Each enemy stands on the point named by the enemy count and its index, compared to 3
			// decimal places.
			Assert.Equal(B.Get<Transform>("Game/Battle/EnemyStand/" + es.Length + "/" + i).position.x, es[i].transform.position.x, 3);
			Assert.InRange(es[i].Turn, 4, 6);
		}
		Assert.Same(es[0].gameObject, B.Me.TargetEnemy);
		Assert.NotNull(es[0].transform.FindChild("TargetMarker"));
		Assert.Equal(30, B.Get<Transform>("Game/Puzzle/Pieces").Cast<Transform>().Count());
		// A fresh board holds no group of three or more linked pieces.
		Assert.InRange(Largest(B.Pzl.PieceList), 1, 2);
		Assert.False(B.Pzl.lockPieceMove);
		Assert.Empty(Engine.Errors);
	}

	// a swap that lines up three clears them, pieces fall, the combo counts and the enemies take their turn
	[Fact]
	public void SwapThatMatchesClearsPiecesAndTakesTurn()
	{
		Launch.Title();
		B.Start();
		int[] b = Plain();
		// Row 0 becomes 0 0 1 0 4 5. Moving the piece at column 3 one step left, as the drag below
		// is read here, would give 0 0 0 1 and a run of three.
		b[0] = 0; b[1] = 0; b[2] = 1; b[3] = 0;
		B.Board(b);
		// Each enemy's counter is expected to drop by one after the move.
		int[] turns = Enemies.Select(e => e.Turn - 1).ToArray();
		Scene.Drag(3, 0, -1, 0);
		Assert.True(Engine.RunUntil(() => Main.TotalPieces >= 3 && !B.Pzl.lockPieceMove, 20));
		Assert.True(B.Pzl.Combo >= 1 && Main.MaxCombo == B.Pzl.Combo);
		// After the fall, no cell is left holding -1.
		Assert.DoesNotContain(-1, B.Pzl.PieceList);
		// The refill must not leave a group of three linked pieces.
		Assert.True(Largest(B.Pzl.PieceList) < 3);
		Assert.Equal(turns, Enemies.Select(e => e.Turn));
		// a combo of the next move, begun within two seconds of the last one's rating, stays counted
		ComboCounter counter = B.Get<ComboCounter>("UICameraPos/UI/Game/Combo");
		counter.DrawNum(2);
		counter.StartRating(2);
		Engine.Run(1);
		counter.DrawNum(2);
		Engine.Run(1.5f);
		Assert.True(counter.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	// cleared pieces fly: attack and wide gauges stock attacks, the skill gauge fills, life heals, coin and Exp add up; candy
	[Fact]
	public void ClearedPiecesFillGaugesAndGiveCoinExpLifeCandy()
	{
		Launch.Title();
		// The skill id is set before B.Start so that slot 0's gauge is set up for it.
		Main.EquipSkill[0] = "0050";
		B.Start();
		B.Me.HPGauge.Value = 100;
		// Rows 0, 2 and 4 each hold two runs of three, so six runs and 18 pieces, which the waits
		// for 18 pieces and a combo of 6 rely on.
		B.Board(0, 0, 0, 1, 1, 1, 4, 5, 4, 5, 4, 5, 2, 2, 2, 3, 3, 3, 0, 1, 0, 1, 0, 1, 4, 4, 4, 5, 5, 5);
		Scene.Drag(0, 3, 1, 0);
		Assert.True(Engine.RunUntil(() => Main.TotalPieces >= 18, 10));
		Engine.Run(3);
		Assert.True(B.Pzl.Combo >= 6);
		Assert.NotNull(B.Get<Transform>("UICameraPos/UI/Game/StockAttackSingle/1"));
		Assert.NotNull(B.Get<Transform>("UICameraPos/UI/Game/StockAttackMulti/1"));
		int skill = B.Get<SkillGauge>("UICameraPos/UI/Game/GaugeSkill/Gauge0").Value;
		// Skill gauge gains come in whole steps of 1000.
		Assert.True(skill >= 1000 && skill % 1000 == 0);
		Assert.Equal(0, B.Get<SkillGauge>("UICameraPos/UI/Game/GaugeSkill/Gauge1").Value);
		Assert.True(B.Me.HPGauge.Value >= 106);
		Assert.True(Main.Coin >= 9 && Main.Exp >= 3);
		Assert.Equal(Main.Coin.ToString(), Scene.Number("UICameraPos/UI/Coin"));
		SoomStoreMain store = B.Get<SoomStoreMain>("System");
		int candy = store.GetCandyCurrency();
		GameObject c = (GameObject)Object.Instantiate(Resources.Load("Game/Puzzle/FlyingCandy"));
		c.transform.parent = B.Get<Transform>("UICameraPos/UI/Game/Effect");
		// The last FlyingData argument, 3, is the amount of candy expected to land in the store.
		c.transform.FindChild("1").SendMessage("StartFlying", new FlyingData(Vector3.zero, 0, 0, 0, 3));
		Assert.Equal(candy + 3, store.GetCandyCurrency());
		Assert.Empty(Engine.Errors);
	}

	// a full attack gauge stocks an attack; MyChar's turn fires its command's shot at the target: damage, popup, skill Exp
	[Fact]
	public void StockedAttackFiresShotAtTarget()
	{
		Launch.Title();
		B.Start();
		// 10000 fills the gauge; the wait is for exactly one single attack to be stocked.
		B.Get<AttackGauge>("UICameraPos/UI/Game/GaugeSingle").AddAmount(10000);
		Assert.True(Engine.RunUntil(() => B.Me.lockAttackSingle == 1, 2));
		int hp = B.Btl.EnemyHP[0].Value;
		Assert.True(B.Run(B.Me.Attack()));
		// A plain shot takes 54 to 65 off the first enemy, the range reused by later tests.
		Assert.InRange(hp - B.Btl.EnemyHP[0].Value, 54, 65);
		Assert.NotNull(B.Btl.Enemy[0].transform.FindChild("PopupNum(Clone)"));
		Assert.Equal(4, B.Get<SkillExpGauge>("ITEM/0000/Level/ExpGauge").Value);
		Assert.Equal(0, B.Me.lockAttackSingle);
		Assert.False(B.Get<Transform>("UICameraPos/UI/Game/StockAttackSingle/1").gameObject.activeSelf);
		Assert.Empty(B.Get<Transform>("Game/Battle/Weapon").Cast<Transform>());
		Assert.Empty(Engine.Errors);
	}

	// each kind of shot: how it flies and what its hit does (ratios from BattleUtil, statuses, turns, healing)
	[Fact]
	public void ShotKindsHitAsTheirRulesSay()
	{
		Launch.Title();
		B.Start();
		B.Sturdy();
		CommandBase cmd = B.Get<CommandBase>("ITEM/0000/Command");
		EnemyBase e = Enemies[0];
		Scene.Shot(typeof(IchigoShot));
		// Only the StepDamage prefab's child "1" gets the poison status; the enum name is used as
		// spelled.
		Scene.Shot(typeof(StepDamage)).transform.FindChild("1").GetComponent<StepDamage>().StatusType = STATUS_TYPE.POINSON;
		// Sets the command's shot, stocks one single attack, runs the attack loop, requires every
		// weapon object to be gone, and returns the HP the first enemy lost.
		System.Func<System.Type, int> fire = kind => {
			cmd.ShotPrefab = Scene.Shot(kind);
			int hp = B.Btl.EnemyHP[0].Value;
			B.Me.lockAttackSingle = 1;
			Assert.True(B.Run(B.Me.AttackLoop(ITEM_TYPE.ATTACK_SINGLE)));
			Assert.Empty(B.Get<Transform>("Game/Battle/Weapon").Cast<Transform>());
			return hp - B.Btl.EnemyHP[0].Value;
		};
		foreach (var k in new[] { typeof(SpeedUpShot), typeof(SpeedDownShot), typeof(Needle), typeof(IchigoShot), typeof(TargetWarpShot) }) {
			Assert.InRange(fire(k), 54, 65);
		}
		Assert.Equal(0, fire(typeof(SlowShot)));
		Assert.Equal(0, fire(typeof(CreamyWaveShot)));
		// x * 2 / 54 is 1 to 3 only for x from 27 to 107; e.g. 81 gives 162 / 54 = 3.
		Assert.Contains(fire(typeof(FueShot)) * 2 / 54, new[] { 1, 2, 3 });
		int turn = e.Turn;
		Assert.InRange(fire(typeof(OhmShot)), 54, 65);
		Assert.Equal(turn + 3, e.Turn);
		// The ratio grows by 20 for each living enemy below 5; with one alive, r = 180 and the
		// range becomes 97 to 117.
		int r = 100 + (5 - B.Btl.AliveEnemyNum()) * 20;
		Assert.InRange(fire(typeof(AliveShot)), 54 * r / 100, 65 * r / 100);
		int poison = fire(typeof(StepDamage));
		Status st = e.transform.FindChild("EnemyStatus").GetComponent<Status>();
		Assert.Equal(2, st.PoisonStep);
		Assert.InRange(poison, st.PoisonDamage, st.PoisonDamage * 110 / 100);
		Assert.NotNull(st.transform.FindChild("StatPoison"));
		B.Me.HPGauge.Value = 10;
		Assert.InRange(fire(typeof(VampShot)), 54, 65);
		// VampShot brings MyChar from 10 back to 180 HP.
		Assert.Equal(180, B.Me.HPGauge.Value);
		Assert.Empty(Engine.Errors);
	}

	// a full skill gauge lights up; a tap on it queues the skill, which names itself and fires its shots, then empties the gauge
	[Fact]
	public void TapFullSkillGaugeFiresSkill()
	{
		Launch.Title();
		Main.EquipSkill[0] = "0050";
		B.Start();
		SkillGauge g = B.Get<SkillGauge>("UICameraPos/UI/Game/GaugeSkill/Gauge0");
		g.AddAmount(10000);
		// The gauge's collider is enabled once it is full and can be tapped.
		Assert.True(Engine.RunUntil(() => g.GetComponent<BoxCollider2D>().enabled, 2));
		int hp = B.Btl.EnemyHP[0].Value;
		Scene.Tap("UICameraPos/UI/Game/GaugeSkill/Gauge0");
		Assert.True(B.Pzl.lockPieceMove);
		Assert.Equal("0050", B.Get<TextMesh>("UICameraPos/SpecialInfo/Message").text);
		Assert.True(Engine.RunUntil(() => !B.Pzl.lockPieceMove, 10));
		Assert.InRange(hp - B.Btl.EnemyHP[0].Value, 3 * 18, 3 * 22);
		Assert.Equal(0, g.Value);
		// All three queue places are reset to -1 after the skill runs.
		Assert.Equal(new[] { -1, -1, -1 }, B.Me.SkillQueue);
		Assert.False(B.Get<Animator>("UICameraPos/UI/Game/GaugeSkill/0").GetBool("Activate"));
		Assert.Empty(Engine.Errors);
	}

	// world 2, mission 3, third area: the fixed three (Maruko0, Maruko1, FixUVDoll)
	static void FixedThree()
	{
		// The two NextArea calls step from the first area to the third.
		B.Start(2, "3", 3);
		B.NextArea();
		B.NextArea();
	}

	/// <summary>
	/// Empty enemy slots count as 0, so arrays taken before and after a skill line up slot by slot.
	/// </summary>
	static int[] Hp() { return B.Btl.EnemyHP.Select(g => g ? g.Value : 0).ToArray(); }

	// a skill of slot 0 run through MyChar's skill turn; what it took off each enemy
	static int[] Use(string id)
	{
		// Slot 0 is re-set and given a frame only when the id changes. The skill is then queued
		// and run with a limit of 15, and 2 more are run for lingering effects before each slot's
		// loss is taken as before minus after.
		int[] hp = Hp();
		if (Main.EquipSkill[0] != id) {
			Main.EquipSkill[0] = id;
			B.Me.SetupSkill(0);
			Engine.Frame();
		}
		B.Me.AddSkillQueue(0);
		Assert.True(B.Run(B.Me.AttackLoop(ITEM_TYPE.SKILL), 15));
		Engine.Run(2);
		return hp.Zip(Hp(), (a, b) => a - b).ToArray();
	}

	static void Within(int[] hits, int min, int max, params int[] slots)
	{
		// Listed slots must lose between min and max, all other slots of the first three exactly
		// 0; e.g. slots 0 and 1 with 18 to 21 require slot 2 to lose nothing.
		for (int i = 0; i < 3; i++) Assert.InRange(hits[i], slots.Contains(i) ? min : 0, slots.Contains(i) ? max : 0);
	}

	// the skill commands: whom each hits and for how much, their statuses and their own effects
	[Fact]
	public void SkillCommandsFollowTheirRules()
	{
		Launch.Title();
		FixedThree();
		int lv = Enemies[0].Level;
		Assert.Equal(3, B.Btl.AppearEnemyNum);
		B.Skill<CommandMultiSame>("0060", ITEM_TYPE.SKILL);
		Within(Use("0060"), 13, 16, 0, 1, 2);
		B.Skill<CmdFront>("0061", ITEM_TYPE.SKILL);
		Within(Use("0061"), 18, 21, 0, 1);
		B.Skill<CmdFixedDamage>("0062", ITEM_TYPE.SKILL).DamageRatio = 77;
		Within(Use("0062"), 77, 77, 0);
		B.Skill<CmdFixed>("0063", ITEM_TYPE.SKILL, typeof(CreamyWaveShot));
		// The damage ratio falls by 4 per enemy level above 1; at level 3, r = 92 and the range is
		// 11 to 15.
		int r = 100 - (lv - 1) * 4;
		Within(Use("0063"), 13 * r / 100, 17 * r / 100, 0, 1, 2);
		B.Skill<CmdCherryMochi>("0064", ITEM_TYPE.SKILL);
		Within(Use("0064"), 16, 20, 0, 1, 2);
		B.Skill<CmdChocola>("0065", ITEM_TYPE.SKILL, typeof(TargetWarpShot));
		// Here the ratio rises instead; at level 3, r = 108 and the range is 19 to 23.
		r = 100 + (lv - 1) * 4;
		Within(Use("0065"), 18 * r / 100, 22 * r / 100, 0, 1, 2);
		B.Skill<CmdAssassin>("0066", ITEM_TYPE.SKILL, typeof(Needle));
		Scene.Add("ITEM/0066/Name/EN1", typeof(TextMesh));
		Within(Use("0066"), 54, 66, 0);
		B.Skill<CmdBBA>("0067", ITEM_TYPE.SKILL);
		Within(Use("0067"), 54, 66, 0);
		Assert.Empty(B.Get<Transform>("Game/Battle/Effect").Cast<Transform>());
		B.Skill<CmdCrawlCruller>("0068", ITEM_TYPE.SKILL);
		Within(Use("0068"), 54, 66, 0);
		Status st = B.Get<Status>("Game/Battle/Status");
		Assert.NotNull(st.transform.FindChild("StatCruller"));
		// A second use of the same skill with StatCruller present hits slot 0 three times for 22
		// to 28 each.
		Within(Use("0068"), 3 * 22, 3 * 28, 0);
		// All three slots hold Calori skills before slot 0's is used.
		foreach (string id in new[] { "0056", "0057", "0058" }) B.Skill<CmdCalori>(id, ITEM_TYPE.SKILL);
		Main.EquipSkill[1] = "0057";
		Main.EquipSkill[2] = "0058";
		Within(Use("0056"), 3 * 27, 3 * 33, 0);
		Assert.NotNull(st.transform.FindChild("StatCalori"));
		B.Skill<CmdHeal>("0069", ITEM_TYPE.SKILL, typeof(HealBase));
		B.Me.HPGauge.Value = 100;
		Within(Use("0069"), 0, 0);
		for (int i = 0; i < 3; i++) {
			// Heal objects are tapped three times, one unit apart, to collect their healing.
			Scene.Tap("Game/Battle/Weapon/HealBase(Clone)/1");
			Engine.Run(1);
		}
		Assert.InRange(B.Me.HPGauge.Value, 100 + 3 * 18, 100 + 3 * 21);
		B.Skill<CmdKoeru>("0070", ITEM_TYPE.SKILL).AttackAnim = 7;
		Within(Use("0070"), 0, 0);
		Assert.Equal(50, st.StatusAttackBonus);
		Assert.NotNull(st.transform.FindChild("StatKoeru"));
		Assert.Null(B.Me.transform.FindChild("KiraUp"));
		B.Board(Plain());
		B.Skill<CmdTrans>("0071", ITEM_TYPE.SKILL);
		Within(Use("0071"), 0, 0);
		Assert.DoesNotContain(0, B.Pzl.PieceList);
		Assert.DoesNotContain(1, B.Pzl.PieceList);
		// After the change, no 0 or 1 is left and exactly 10 cells hold 6 or above.
		Assert.Equal(10, B.Pzl.PieceList.Count(c => c >= 6));
		Assert.True(B.Me.SkipMyCharSkill && B.Pzl.SkipEnemySkill);
		Assert.True(B.Get<Transform>("UICameraPos/UI/Game/GaugeSkill/Gauge1/Stop").gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	// a tap on another enemy makes it the target: marker, achievement, and the next shot goes there
	[Fact]
	public void TapEnemyMakesItTheTarget()
	{
		Launch.Title();
		FixedThree();
		Assert.Equal(new[] { "Maruko0", "Maruko1", "FixUVDoll" }, B.Btl.Enemy.Where(e => e).Select(e => e.name));
		Assert.Same(B.Btl.Enemy[0], B.Me.TargetEnemy);
		Scene.Tap("Game/Battle/Enemy/Maruko1/1");
		Assert.Same(B.Btl.Enemy[1], B.Me.TargetEnemy);
		Assert.NotNull(B.Btl.Enemy[1].transform.FindChild("TargetMarker"));
		Assert.True(B.Btl.userTappedTarget);
		Assert.True(B.Get<AchiList>("Menu/Achieve/AchieveList/220").isAchieve);
		int[] hp = Hp();
		B.Me.lockAttackSingle = 1;
		Assert.True(B.Run(B.Me.Attack()));
		// With Maruko1 the target, the first enemy's HP is unchanged.
		Assert.Equal(hp[0], Hp()[0]);
		Assert.InRange(hp[1] - Hp()[1], 54, 65);
		Assert.Empty(Engine.Errors);
	}

	// the final mission's boss: its name shows, Majipan speaks, its turns come: a shot at MyChar (stacking), then a special that calls help
	[Fact]
	public void BossAttacksMyCharAndCallsHelp()
	{
		Launch.Title();
		// The level is set before the mission starts.
		Main.Level = 10;
		Scene.Enemy("Boss2", typeof(Majipan), typeof(CmdStackDamage));
		((CmdPopEnemy)Scene.Command("Game/Battle/Enemy/Boss2/SpecialCommand", typeof(CmdPopEnemy), typeof(ShotBase))).PopEnemy = new[] { "", "Burger0" };
		B.Start(1, "6", 1);
		BossBase boss = Enemies.Single() as BossBase;
		Assert.Equal("Boss2", boss.name);
		Assert.EndsWith("[Boss] appeared!", B.Get<TextMesh>("UICameraPos/SpecialInfo/MessageRed").text);
		Engine.Run(6);
		Assert.Equal("Every form is created from me.", B.Get<TextMesh>("UICameraPos/SpecialInfo/Message").text);
		// The boss's base hit is 11 per level plus 5; e.g. level 10 gives 115, allowed from 103 to
		// 126.
		int hit = 11 * boss.Level + 5, hp = B.Me.HPGauge.Value;
		boss.Turn = 1;
		Assert.True(B.Run(B.Btl.Attack()));
		Assert.InRange(hp - B.Me.HPGauge.Value, hit * 90 / 100, hit * 110 / 100);
		// A boss that has acted resets its counter to BaseTurn.
		Assert.Equal(boss.BaseTurn, boss.Turn);
		Assert.NotNull(boss.transform.FindChild("EnemyStatus/StatHeat"));
		hp = B.Me.HPGauge.Value;
		boss.Turn = 1;
		// The second boss turn is the special: MyChar takes no damage and Burger0 fills enemy slot
		// 1.
		Assert.True(B.Run(B.Btl.Attack(), 15));
		Assert.Equal(hp, B.Me.HPGauge.Value);
		Assert.Equal("Burger0", B.Btl.Enemy[1].name);
		Assert.Equal(2, B.Btl.AliveEnemyNum());
		Assert.Equal("Enemy appeared!", B.Get<TextMesh>("UICameraPos/SpecialInfo/Message").text);
		EnemyBase help = Enemies[1];
		boss.Turn = help.Turn = 1;
		Assert.True(B.Run(B.Btl.Attack()));
		// Two stacks each add 20 percent of the base hit; e.g. 115 becomes 115 + 2 * 23 = 161.
		hit += 2 * (hit * 20 / 100);
		int help0 = 11 * help.Level + 5;
		// The lower bound is lowered by 1 to allow for rounding when two separate hits are added.
		Assert.InRange(hp - B.Me.HPGauge.Value, (hit + help0) * 90 / 100 - 1, (hit + help0) * 110 / 100);
		Assert.Equal(help.BaseTurn, help.Turn);
		// a special first due at the 7th turn, every 3rd after: the 4th is a shot
		boss.FirstAttack = 7;
		hp = B.Me.HPGauge.Value;
		boss.Turn = 1;
		Assert.True(B.Run(B.Btl.Attack()));
		Assert.True(B.Me.HPGauge.Value < hp);
		Assert.Empty(Engine.Errors);
	}

	// a world draws its enemies from the first 10 + 2 x world names of the stage's table, and from its last 50 at most
	[Fact]
	public void EnemyNamesComeFromTheWorldsPartOfTheTable()
	{
		Launch.Title();
		Game g = B.Get<Game>("Game");
		// The private cave table is read through reflection so its contents can be compared.
		var cave = (string[])typeof(Game).GetField("EnemyTableCave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(g);
		main.CurrentWorld = 1;
		// World 1 allows the first 10 + 2 * 1 = 12 names.
		for (int i = 0; i < 200; i++) Assert.Contains(g.GetEnemyName(MISSION_STAGE.CAVE), cave.Take(12));
		main.CurrentWorld = 100;
		for (int i = 0; i < 200; i++) Assert.Contains(g.GetEnemyName(MISSION_STAGE.CAVE), cave.Skip(cave.Length - 50));
		BattleUtil u = B.Get<BattleUtil>("Game/Battle");
		// Level 99 against level 1 gives 180 or 20 depending on the flag, and level 3 against
		// level 1 without it gives 92.
		Assert.Equal(new[] { 180, 20, 92 }, new[] { u.DamageRatioByLevelDistance(99, 1, true), u.DamageRatioByLevelDistance(99, 1, false), u.DamageRatioByLevelDistance(3, 1, false) });
	}
}
