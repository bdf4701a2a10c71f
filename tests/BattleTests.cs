using System.Linq;
using UnityEngine;
using Xunit;
using B = BattleScene;

public class BattleTests
{
	static main Main { get { return Scene.Root.GetComponent<main>(); } }
	static EnemyBase[] Enemies { get { return B.Btl.Enemy.Where(e => e).Select(e => e.GetComponent<EnemyBase>()).ToArray(); } }

	// no piece codes: neighbours all differ ((x + 3y) % 6)
	static int[] Plain()
	{
		return Enumerable.Range(0, 30).Select(i => (i % 6 + 3 * (i / 6)) % 6).ToArray();
	}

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
				foreach (int k in new[] { j % 6 > 0 ? j - 1 : -1, j % 6 < 5 ? j + 1 : -1, j - 6, j + 6 }) {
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
		B.Build();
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
			Assert.Equal((80 * es[i].Level + 100) * es[i].BaseHP / 100, B.Btl.EnemyHP[i].Value);
			Assert.Equal(B.Get<Transform>("Game/Battle/EnemyStand/" + es.Length + "/" + i).position.x, es[i].transform.position.x, 3);
			Assert.InRange(es[i].Turn, 4, 6);
		}
		Assert.Same(es[0].gameObject, B.Me.TargetEnemy);
		Assert.NotNull(es[0].transform.FindChild("TargetMarker"));
		Assert.Equal(30, B.Get<Transform>("Game/Puzzle/Pieces").Cast<Transform>().Count());
		Assert.InRange(Largest(B.Pzl.PieceList), 1, 2);
		Assert.False(B.Pzl.lockPieceMove);
		Assert.Empty(Engine.Errors);
	}

	// a swap that lines up three clears them, pieces fall, the combo counts and the enemies take their turn
	[Fact]
	public void SwapThatMatchesClearsPiecesAndTakesTurn()
	{
		B.Build();
		B.Start();
		int[] b = Plain();
		b[0] = 0; b[1] = 0; b[2] = 1; b[3] = 0;
		B.Board(b);
		int[] turns = Enemies.Select(e => e.Turn - 1).ToArray();
		B.Swipe(3, 0, -1, 0);
		Assert.True(B.Animate(5, () => Main.TotalPieces >= 3 && !B.Pzl.lockPieceMove));
		Assert.True(B.Pzl.Combo >= 1 && Main.MaxCombo == B.Pzl.Combo);
		Assert.DoesNotContain(-1, B.Pzl.PieceList);
		Assert.True(Largest(B.Pzl.PieceList) < 3);
		Assert.Equal(turns, Enemies.Select(e => e.Turn));
		Assert.Empty(Engine.Errors);
	}

	// cleared pieces fly: attack and wide gauges stock attacks, the skill gauge fills, life heals, coin and Exp add up; candy
	[Fact]
	public void ClearedPiecesFillGaugesAndGiveCoinExpLifeCandy()
	{
		B.Build(() => B.Skill<CmdContinuous>("0050", ITEM_TYPE.SKILL));
		Main.EquipSkill[0] = "0050";
		B.Start();
		B.Me.HPGauge.Value = 100;
		B.Board(0, 0, 0, 1, 1, 1, 4, 5, 4, 5, 4, 5, 2, 2, 2, 3, 3, 3, 0, 1, 0, 1, 0, 1, 4, 4, 4, 5, 5, 5);
		B.Swipe(0, 3, 1, 0);
		Assert.True(B.Animate(10, () => Main.TotalPieces >= 18));
		B.Animate(3);
		Assert.True(B.Pzl.Combo >= 6);
		Assert.NotNull(B.Get<Transform>("UICameraPos/UI/Game/StockAttackSingle/1"));
		Assert.NotNull(B.Get<Transform>("UICameraPos/UI/Game/StockAttackMulti/1"));
		int skill = B.Get<SkillGauge>("UICameraPos/UI/Game/GaugeSkill/Gauge0").Value;
		Assert.True(skill >= 1000 && skill % 1000 == 0);
		Assert.Equal(0, B.Get<SkillGauge>("UICameraPos/UI/Game/GaugeSkill/Gauge1").Value);
		Assert.True(B.Me.HPGauge.Value >= 106);
		Assert.True(Main.Coin >= 9 && Main.Exp >= 3);
		Assert.Equal(Main.Coin.ToString(), Scene.Number("UICameraPos/UI/Coin"));
		SoomStoreMain store = B.Get<SoomStoreMain>("System");
		int candy = store.GetCandyCurrency();
		GameObject c = (GameObject)Object.Instantiate(Resources.Load("Game/Puzzle/FlyingCandy"));
		c.transform.parent = B.Get<Transform>("UICameraPos/UI/Game/Effect");
		c.transform.FindChild("1").SendMessage("StartFlying", new FlyingData(Vector3.zero, 0, 0, 0, 3));
		Assert.Equal(candy + 3, store.GetCandyCurrency());
		Assert.Empty(Engine.Errors);
	}

	// a full attack gauge stocks an attack; MyChar's turn fires its command's shot at the target: damage, popup, skill Exp
	[Fact]
	public void StockedAttackFiresShotAtTarget()
	{
		B.Build();
		B.Start();
		B.Get<AttackGauge>("UICameraPos/UI/Game/GaugeSingle").AddAmount(10000);
		Assert.True(B.Animate(2, () => B.Me.lockAttackSingle == 1));
		int hp = B.Btl.EnemyHP[0].Value;
		Assert.True(B.Run(B.Me.Attack()));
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
		B.Build();
		B.Start();
		CommandBase cmd = B.Get<CommandBase>("ITEM/0000/Command");
		EnemyBase e = Enemies[0];
		B.Shot(typeof(IchigoShot));
		Scene.Prefab("Game/Battle/Shot/ShotSmoke");
		B.Shot(typeof(StepDamage)).transform.FindChild("1").GetComponent<StepDamage>().StatusType = STATUS_TYPE.POINSON;
		System.Func<System.Type, int> fire = kind => {
			cmd.ShotPrefab = B.Shot(kind);
			int hp = B.Btl.EnemyHP[0].Value;
			B.Me.lockAttackSingle = 1;
			var loop = B.Me.AttackLoop(ITEM_TYPE.ATTACK_SINGLE);
			if (kind == typeof(TargetWarpShot)) {
				B.Me.StartCoroutine(loop);
				B.Animate(0.5f);
				Transform s = B.Get<Transform>("Game/Battle/Weapon").Cast<Transform>().Single().FindChild("1");
				s.SendMessage("SendDamage");
				s.SendMessage("DestroyParent");
				B.Animate(0.5f);
			}
			else Assert.True(B.Run(loop));
			Assert.Empty(B.Get<Transform>("Game/Battle/Weapon").Cast<Transform>());
			return hp - B.Btl.EnemyHP[0].Value;
		};
		foreach (var k in new[] { typeof(SpeedUpShot), typeof(SpeedDownShot), typeof(Needle), typeof(IchigoShot), typeof(TargetWarpShot) }) {
			Assert.InRange(fire(k), 54, 65);
		}
		Assert.Equal(0, fire(typeof(SlowShot)));
		Assert.Equal(0, fire(typeof(CreamyWaveShot)));
		Assert.Contains(fire(typeof(FueShot)) * 2 / 54, new[] { 1, 2, 3 });
		int turn = e.Turn;
		Assert.InRange(fire(typeof(OhmShot)), 54, 65);
		Assert.Equal(turn + 3, e.Turn);
		int r = 100 + (5 - B.Btl.AliveEnemyNum()) * 20;
		Assert.InRange(fire(typeof(AliveShot)), 54 * r / 100, 65 * r / 100);
		int poison = fire(typeof(StepDamage));
		Status st = e.transform.FindChild("EnemyStatus").GetComponent<Status>();
		Assert.Equal(2, st.PoisonStep);
		Assert.InRange(poison, st.PoisonDamage, st.PoisonDamage * 110 / 100);
		Assert.NotNull(st.transform.FindChild("StatPoison"));
		B.Me.HPGauge.Value = 10;
		Assert.InRange(fire(typeof(VampShot)), 54, 65);
		Assert.Equal(180, B.Me.HPGauge.Value);
		Assert.Empty(Engine.Errors);
	}
}
