// The battle's part of the scene (Game/Battle, Game/Puzzle, MyChar, the gauges, UI/Game) and the plain prefabs that a
// battle, its end and the battle tutorial load: enemies of every table, shots, effects, statuses, pieces, the result.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
	static readonly string[] Stages = { "Castle", "Cave", "Field", "Tower", "Mountain", "Town" };
	static readonly string[] Effects = { "Damaged", "TargetMarker", "StockAttackSingle", "StockAttackMulti", "StockAttackSkill0",
		"StockAttackSkill1", "StockAttackSkill2", "LevelUp", "Slash" };
	static readonly string[] Icons = { "StatHeat", "StatCruller", "StatKoeru", "StatCalori", "StatPoison", "StatHeal",
		"StatPotion1", "StatPotion2", "StatPotion3", "StatLifeUp", "StatCoinUp", "StatExpUp", "StatGift1", "StatGift2", "StatGift3" };
	static readonly string[] Flying = { "Attack", "Wide", "Skill", "Life", "Coin", "Exp", "Change" };
	static readonly string[] FlyTo = { "UICameraPos/UI/Game/GaugeSingle", "UICameraPos/UI/Game/GaugeMulti", "UICameraPos/UI/Game/GaugeSkill",
		"Game/Battle/MyChar", "UICameraPos/UI/Coin", "UICameraPos/UI/Level", "UICameraPos/UI/Game/Effect" };

	// A gauge: its parts first, as its Awake looks them up.
	static T Gauge<T>(string path, bool prefab = false) where T : Gauge, new()
	{
		if (prefab) Prefab(path);
		Add(path + "/FG", typeof(SpriteRenderer));
		Add(path + "/Black", typeof(SpriteRenderer), typeof(Animator));
		// With prefab set, T goes on whatever Resources.Load returns for the path, so the
		// Prefab(path) call above must have made it loadable; without it, Add<T> puts T on the
		// scene object after its parts and returns it.
		return prefab ? ((GameObject)Resources.Load(path)).AddComponent<T>() : Add<T>(path);
	}

	static void BattleScreens()
	{
		Add("Game/Battle", typeof(Battle), typeof(BattleUtil)).transform.localPosition = new Vector3(0, 2, 0);
		Root.transform.FindChild("GameCameraPos/GameCamera").localPosition = new Vector3(0, 2, -10);
		// An orthographic size of 1 is half the view's height, so the puzzle camera sees 2 world
		// units from top to bottom.
		Root.transform.FindChild("PuzzleCameraPos/PuzzleCamera").GetComponent<Camera>().orthographicSize = 1;
		// Four LifeGauge slots, one for each enemy of the largest EnemyStand layout; the array
		// starts out holding nulls.
		Root.transform.FindChild("Game/Battle").GetComponent<Battle>().EnemyHP = new LifeGauge[4];
		Add("Game/Battle/MyChar", typeof(MyChar)).transform.localPosition = new Vector3(-0.4f, 0, 0);
		Add("Game/Battle/MyChar/1", typeof(SpriteRenderer), typeof(Animator), typeof(CharAnim));
		foreach (string n in new[] { "MyChar/PopUpNum", "Enemy", "Weapon", "Effect", "Item" }) Add("Game/Battle/" + n);
		Add("Game/Battle/Status", typeof(Status));
		Add("Game/Battle/BG", typeof(BattleBG));
		// Stand points for fights of 1 to 4 enemies: layout n gets points 0 to n-1, 10 in all,
		// each 0.15 right of the last, so point 2 of layout 3 sits at x = 0.1 + 2 × 0.15 = 0.4.
		for (int n = 1; n <= 4; n++) for (int i = 0; i < n; i++) Add("Game/Battle/EnemyStand/" + n + "/" + i).transform.localPosition = new Vector3(0.1f + i * 0.15f, 0, 0);
		Add("Game/Puzzle", typeof(Puzzle), typeof(PieceSelect));
		// the board's rows where the battle tutorial's limits (Tutorial.PieceLimit) take them
		Add("Game/Puzzle/Pieces").transform.localPosition = new Vector3(0, 0.15f, 0);
		string ui = "UICameraPos/UI/Game/";
		// Four blank materials fill ComboColor.
		Add<ComboCounter>(ui + "Combo").ComboColor = new[] { new Material(), new Material(), new Material(), new Material() };
		Add(ui + "Combo/Num/Num", typeof(DrawNumber), typeof(Animator));
		// Only the attack and wide gauges are set to overflow; the three skill gauges below keep
		// isOverflow as it comes.
		Gauge<AttackGauge>(ui + "GaugeSingle").isOverflow = true;
		Gauge<WideGauge>(ui + "GaugeMulti").isOverflow = true;
		// Each skill slot i gets a gauge GaugeSkill/Gauge{i} told its SlotNo, with a BoxCollider2D
		// and a Stop child, and a separate sibling GaugeSkill/{i} with an Animator.
		for (int i = 0; i < 3; i++) {
			Gauge<SkillGauge>(ui + "GaugeSkill/Gauge" + i).SlotNo = i;
			Add(ui + "GaugeSkill/Gauge" + i, typeof(BoxCollider2D));
			Add(ui + "GaugeSkill/Gauge" + i + "/Stop");
			Add(ui + "GaugeSkill/" + i, typeof(Animator));
		}
		foreach (string n in new[] { "StockAttackSingle", "StockAttackMulti", "StockAttackSkill", "Effect", "Progress/Me", "DropItemPos" }) Add(ui + n);
		Add(ui + "Progress", typeof(AreaProgress));
		foreach (string n in new[] { "Icon/Silver", "Icon/Gold", "Pict" }) Add("UICameraPos/SpecialInfo/" + n);
		Add("UICameraPos/SpecialInfo/Message", typeof(TextMesh));
		Add("UICameraPos/SpecialInfo/MessageRed", typeof(TextMesh));
		// SpecialInfo is switched off only after its icons and messages exist under it.
		Root.transform.FindChild("UICameraPos/SpecialInfo").gameObject.SetActive(false);
		// Enemies reads the Game component on Game, so that object must carry Game before this
		// runs; the other three calls only build prefabs.
		Enemies();
		BattlePrefabs();
		BattleEnds();
		TutorialPrefabs();
	}

	// An enemy's prefab under Game/Battle/Enemy; its Command fires shots of a kind.
	public static CommandBase Enemy(string name, Type kind = null, Type cmd = null, Type shot = null)
	{
		string p = "Game/Battle/Enemy/" + name;
		// Without a kind the enemy root gets EnemyBase; Enemies passes BossBase for names from the
		// boss groups.
		Prefab(p, kind ?? typeof(EnemyBase));
		// The body is part 1, at the root's origin and scaled to a fifth in x and y; Animations
		// reads the Animator on part 1 of each child of Game/Battle/Enemy.
		GameObject body = Add(p + "/1", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AnimSetting));
		body.transform.localPosition = Vector3.zero;
		body.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		return Command(p + "/Command", cmd ?? typeof(CommandBase), shot ?? typeof(ShotBase));
	}

	// Every enemy that the stage tables, the bosses' table and the fixed packs name.
	static void Enemies()
	{
		Game game = Root.transform.FindChild("Game").GetComponent<Game>();
		// Every non-public instance field of Game is read by reflection: a string[] field counts
		// as plain enemy names and a string[][] field as groups of boss names, so any new field of
		// either type is taken as enemies too.
		foreach (FieldInfo f in typeof(Game).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)) {
			// A name is skipped when Resources.Load already finds something at its enemy path, so
			// a name listed more than once is built once, with the kind of whichever field is read
			// first.
			if (f.FieldType == typeof(string[])) foreach (string n in (string[])f.GetValue(game)) if (!Resources.Load("Game/Battle/Enemy/" + n)) Enemy(n);
			if (f.FieldType == typeof(string[][])) foreach (string[] b in (string[][])f.GetValue(game)) foreach (string n in b) if (!Resources.Load("Game/Battle/Enemy/" + n)) Enemy(n, typeof(BossBase));
		}
		// These fixed names are built with no such check.
		foreach (string n in new[] { "FixUVDoll", "TutorialMeikyu0", "TutorialDragon" }) Enemy(n);
		// TutorialKurokishi's command fires TutorialTornado shots; Animations sends
		// SendDamageForAnime instead of SendDamage for a shot whose part 1 carries
		// TutorialTornado.
		Enemy("TutorialKurokishi", null, null, typeof(TutorialTornado));
	}

	public static CommandBase Command(string path, Type cmd, Type shot)
	{
		CommandBase c = Add(path, cmd).GetComponent<CommandBase>();
		// Shot prefabs are shared by type, so every command firing the same shot type gets the
		// same prefab.
		c.ShotPrefab = Shot(shot);
		return c;
	}

	// A shot's prefab: a root and its moving part "1" of the kind.
	public static GameObject Shot(Type kind)
	{
		// The path is keyed by the type's Name alone: the first call for a kind builds it, and any
		// later call returns what Resources.Load finds there without adding parts again.
		string p = "Game/Battle/Shot/" + kind.Name;
		if (Resources.Load(p)) return (GameObject)Resources.Load(p);
		GameObject g = Prefab(p);
		// Part 1 carries the shot kind itself with its Animator and SpriteRenderer; Animations
		// watches part 1 of each child of Game/Battle/Weapon.
		Add(p + "/1", kind, typeof(Animator), typeof(SpriteRenderer));
		// HealBase and every type derived from it also get a BoxCollider2D on part 1 at the origin
		// and a child tap.
		if (typeof(HealBase).IsAssignableFrom(kind)) {
			Add(p + "/1", typeof(BoxCollider2D)).transform.localPosition = Vector3.zero;
			Add(p + "/1/tap");
		}
		return g;
	}

	static void BattlePrefabs()
	{
		// A background and a foreground per stage with 0 after the name, so Cave gives BGCave0 and
		// FGCave0.
		foreach (string s in Stages) { Prefab("Game/Battle/BG/BG" + s + "0"); Prefab("Game/Battle/BG/FG" + s + "0"); }
		foreach (string n in Effects) Prefab("Game/Battle/Effect/" + n);
		// These children go under the TargetMarker prefab that the Effects loop has just made.
		foreach (string n in new[] { "0", "1" }) Add("Game/Battle/Effect/TargetMarker/" + n);
		Prefab("Game/Battle/Effect/AreaProgress", typeof(Animator));
		Prefab("Game/Battle/Effect/KiraUp", typeof(ParticleSystemRenderer));
		foreach (string n in new[] { "Defeat", "DefeatLarge" }) {
			Prefab("Game/Battle/Effect/" + n, typeof(DefeatEffect));
			Add("Game/Battle/Effect/" + n + "/Particle", typeof(ParticleSystemRenderer));
		}
		Prefab("Game/Battle/Effect/PopupNum", typeof(PopupNum));
		Add(Hold("Game/Battle/Effect/PopupNumParts") + "/1", typeof(SpriteRenderer), typeof(Animation));
		Prefab("Game/Battle/Effect/EnemyLevel", typeof(DrawNumber));
		Add("Game/Battle/Effect/EnemyLevel/Rare");
		Prefab("Game/Battle/Status/EnemyStatus", typeof(Status));
		foreach (string n in Icons) {
			Prefab("Game/Battle/Status/" + n, typeof(Animation), typeof(BoxCollider2D));
			Add("Game/Battle/Status/" + n + "/Num", typeof(DrawNumber));
		}
		Gauge<LifeGauge>("Game/LifeGauge", true);
		Add(Hold("Game/TurnGauge") + "/1", typeof(SpriteRenderer));
		Prefab("Game/Puzzle/ReadyGo");
		Add(Hold("Item/BuyShop") + "/Message/Message", typeof(TextMesh));
		Prefab("Game/Puzzle/Piece", typeof(Piece), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
		// Flying and FlyTo pair by index, so the two arrays must keep the same length and order:
		// Life, at index 3, gets the class FlyingLife and flies to Game/Battle/MyChar.
		for (int i = 0; i < Flying.Length; i++) {
			Type t = typeof(FlyingPiece).Assembly.GetType("Flying" + Flying[i]);
			// GetComponent<FlyingPiece> finds the FlyingX class only if it is a FlyingPiece, which
			// setting Destination needs.
			Prefab("Game/Puzzle/Flying" + Flying[i], typeof(Animator), t).GetComponent<FlyingPiece>().Destination = FlyTo[i];
		}
		Prefab("Game/Puzzle/FlyingCandy");
		// FlyingCandy's component sits on part 1, not on the root as with the other flying pieces.
		Add("Game/Puzzle/FlyingCandy/1", typeof(Animator), typeof(FlyingCandy));
		Add(Hold("Game/Puzzle/ComboRating") + "/ComboRating", typeof(Animator));
		foreach (string n in new[] { "Shot/ShotSmoke", "Shot/RedAssassin", "Shot/BBA", "Shot/Dragon", "MyChar/OkaneEffect", "MyChar/IceCreamEffect" }) Prefab("Game/Battle/" + n);
		Add("Game/Battle/Shot/BBA/1", typeof(Animation));
	}

	// What a battle's end loads: heal effects (on the scene's particle sprites), drops, the result, the warning, game over, continue.
	static void BattleEnds()
	{
		string[] heal = { "HealGrape", "HealCherry", "HealPeach" };
		// Grape, Cherry and Peach get SpriteNo 0, 1 and 2 by their index.
		for (int i = 0; i < 3; i++) Add(Hold("Game/Battle/Effect/" + heal[i]) + "/particle", typeof(SimpleEffect), typeof(ParticleSystemRenderer)).GetComponent<SimpleEffect>().SpriteNo = i;
		foreach (string n in new[] { "DropItem", "DropKey" }) {
			Animation a = Add(Hold("Game/Puzzle/" + n) + "/1", typeof(DropItem), typeof(Animation), typeof(SpriteRenderer)).GetComponent<Animation>();
			// Animations waits these lengths after a clip starts: Arrived comes 1 second after
			// DropItem, DestroyParent half a second after DropItemGet.
			a["DropItem"].length = 1;
			a["DropItemGet"].length = 0.5f;
		}
		string r = "Game/Puzzle/PuzzleResult", g = "Game/Battle/Effect/GameOver", d = g + "/Dialog/";
		// The chained assignment puts both the result and the game over roots on the UI layer.
		Prefab(r, typeof(PuzzleResult)).layer = Prefab(g).layer = UI;
		foreach (string n in new[] { "otakara/JP0", "otakara/EN0", "TotalScore/JP/total", "TotalScore/EN/total", "TotalScore/Icon", "TotalScore/TotalIcon", "TotalScore/CoinPos", "Treasure/Nothing" }) Add(r + "/" + n);
		Add(r + "/TotalScore/Score", typeof(DrawNumber));
		// Four treasure slots 0 to 3, each with an icon, Get, Keep, a drop position and JP0 and
		// EN0 texts.
		for (int i = 0; i < 4; i++) {
			foreach (string n in new[] { "Icon", "Get", "Keep", "DropPos" }) Add(r + "/Treasure/" + i + "/" + n);
			foreach (string n in new[] { "JP0", "EN0" }) Add(r + "/Treasure/" + i + "/" + n, typeof(TextMesh));
		}
		Add(r + "/Clear/Clear", typeof(Animation));
		for (int i = 0; i < 3; i++) Add(r + "/Clear/particle" + i, typeof(ParticleSystemRenderer), typeof(ParticleSystem));
		foreach (string n in new[] { "Bonus", "Exit" }) Add(r + "/" + n, typeof(Animation), typeof(BoxCollider2D)).SetActive(false);
		Add(Hold("Game/Battle/Effect/Warning") + "/1", typeof(SpriteRenderer));
		// When this child GameOver, with its GameOver component, sits under a child of
		// UI/Game/Effect, Animations sends it FinishGameOverAnim 2.5 seconds after its Animation
		// first plays.
		Add(g + "/GameOver", typeof(GameOver), typeof(Animation), typeof(SpriteRenderer));
		Add(d + "Notice/ConsumeNum", typeof(DrawNumber));
		Add(d + "Candy", typeof(DrawNumber));
		foreach (string n in new[] { "PurchaseCandy", "OK", "Cancel", "Dialog2/OK(Dialog2)", "Dialog2/Cancel(Dialog2)" }) Add(d + n, typeof(Animation), typeof(BoxCollider2D));
		Add(d + "Dialog2/Message", typeof(TextMesh));
		// DialogShop is added only after all the dialog's parts exist, and the dialog and its
		// Dialog2 start hidden.
		Add(g + "/Dialog", typeof(DialogShop)).SetActive(false);
		Add(d + "Dialog2").SetActive(false);
		Add(Hold("Game/Battle/MyChar/MyCharSoul") + "/1", typeof(Animator));
		foreach (string n in new[] { "Game/Battle/MyChar/Angel0", "Game/Battle/MyChar/Angel1", "System/ThankYouPurchase", "System/ShortCash", "System/NothingLarge" }) Prefab(n);
	}

	// The battle tutorial's Zukin, finger, pictures and its game over.
	static void TutorialPrefabs()
	{
		// Zukin and the finger each get a part 1 with an Animator under the path that Hold
		// returns.
		Add(Hold("Game/Battle/MyChar/Zukin") + "/1", typeof(Animator));
		Add(Hold("Game/Battle/Tutorial/TutorialFinger") + "/1", typeof(Animator));
		foreach (string n in new[] { "LShape", "Emphasis", "RedPiece", "GreenPiece", "BluePiece", "TargetMarker" }) Prefab("Game/Battle/Tutorial/" + n);
		Prefab("Game/Battle/Tutorial/TutorialGameOver", typeof(TutorialGameOver));
	}
}
