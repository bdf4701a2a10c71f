/*
 * Chooses which enemies appear in a battle and moves play between the map and a puzzle-battle
 * session. Random enemies come from per-stage name tables, limited to an index window that widens
 * as main.CurrentWorld grows. Fixed encounters and boss lists replace them in the final battle
 * area and in one hard-coded world, mission and area case. StartGame hides the menu UI, starts the
 * Battle and Puzzle scenes and re-centres the game camera. EndGameToMap ends both scenes and waits
 * until both completion flags are true before restarting the map; FixedEnemyNames needs Start to
 * have cached the Battle component first.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {

	/// <summary>
	/// Set to false in EndGameToMap. Nothing in this class sets it back to true;
	/// WaitForEndgameProcess keeps polling until this flag and finishedPuzzleEnd are both true.
	/// </summary>
	[HideInInspector] public bool finishedBattleEnd;
	[HideInInspector] public bool finishedPuzzleEnd;
	/// <summary>
	/// Cached in Start and stays null until Start has run, so FixedEnemyNames cannot be called
	/// before then.
	/// </summary>
	private Battle scrBtl;
	
	/// <summary>
	/// Default table, used for every stage that GetEnemyName's switch does not list. Order matters:
	/// picks only come from a window near the front that moves back two entries per world, so early
	/// worlds reach only the first names.
	/// </summary>
	string[] EnemyTableMountain = {
		"Burger0", "Burger1", "Burger2", "Flappy0", 
		"Challenge0", "Challenge1", "Maruko0", "Maruko1",
		"Maruko2", "Nuts0", "Nuts1", "Challenge2",
		"Yasai0", "Yasai1", "Yasai2", "Yasai3", "Yasai4", "Flappy1",
		"Maruko3", "Wolf0", "Wolf1", "Wolf2", "Dora0", "Hand0",
		"Hand1", "Hand2", "Laptec0", "Laptec1", "Laptec2", "Meikyu0",
		"Meikyu1", "Meikyu2", "Meikyu3", "Meikyu4", "Jajamaru0",
		"Fantasy0", "Fantasy1", "Fantasy2", "Fantasy3", "Slayer0", 
		"Slayer1", "Slayer2", "Slayer3", "misc0", "misc1", "SHT0", 
		"SHT1", "SHT2", "SHT3", "SHT4", "SHT5", "SHT6", "SHT9", "SHT10", "SHT11",
		"SHT12", "SHT13", "Bancho0", "Bancho1", 
		"Bancho2", "Bancho3", "Bancho4", "Bancho5", "Bancho6", "Yokai0", "Yokai1", "Yokai2",
		"Meikyu5", "Meikyu6", "Yokai3", "Wonder0", "Wonder1", "Wonder2", "Wonder3", "Wonder4", "Wonder5", "Yokai4",
		"Pin0", "Pin1", "Pin7", "Pin8", "Pin9", "Pin10", "Pin11", "Pin12",
		"Yasai5", "Yasai6", "Yasai7",
		"Chiki0", "Chiki1", "Chiki2", "Chiki3", "Chiki4", "Chiki5",
		"Metro0", "Metro1", "Metro2", "Metro3", "Metro4", "Metro5",
		"Roman0", "Roman1", "Roman2", "Roman3", "Roman4", "Roman5", "Roman6",
		"Lemming0", "Lemming1", "Lemming2", "Lemming3", "Lemming4"
	};

// 要塞脱出
	string[] EnemyTableFortress = {
		"Laptec0", "Laptec1", "Laptec2",
		"Flappy0", "Challenge0", "Challenge1", "Nuts0", "Nuts1", "Akuma0", "Akuma1", "Akuma2",
		"Hand0", "Hand1", "Hand2",
		"HimoQ", "Jajamaru0", "Burger0", "Burger1", "Burger2", "Maruko0", "Maruko1", "Maruko2", "Challenge2",
		"Chakkun0", "Devil0", "Yasai0", "Yasai1", "Yasai2", "Yasai3", "Yasai4", "Flappy1", "Maruko3",
		"Dora0", "Mushi0",
		"Meikyu0", "Meikyu1", "Meikyu2", "Meikyu3", "Meikyu4",
		"Castle0", "Castle1",
		"Magic0", "Magic1", "Magic2", "Magic3",
		"Slayer0", "Slayer1", "Slayer2", "Slayer3",
		"Thexder0", "Thexder1", "Thexder2", "Thexder3",
		"misc0", "misc1",
		"SHT0", "SHT7", "SHT8", "SHT9", "SHT10", "SHT11", "SHT12", "SHT13",
		"Yokai0", "Yokai1", "Yokai2",
		"Shanghai0", "Shanghai1", "Shanghai2", "Shanghai3", "Shanghai4", "Shanghai5", "Shanghai6",
		"Meikyu5", "Meikyu6", "Yokai3", "Wonder0", "Wonder1", "Wonder2", "Wonder3", "Wonder4", "Wonder5", "Yokai4",
		"Pin0", "Pin1", "Pin2", "Pin3", "Pin4", "Pin5", "Pin6", "Pin7", "Pin8", "Pin9", "Pin10", "Pin11", "Pin12",
		"Yasai5", "Yasai6", "Yasai7",
		"Chiki0", "Chiki1", "Chiki2", "Chiki3", "Chiki4", "Chiki5",
		"Metro0", "Metro1", "Metro2", "Metro3", "Metro4", "Metro5",
		"Roman0", "Roman1", "Roman2", "Roman3", "Roman4", "Roman5", "Roman6"
	};

// 赤いランの森
	string[] EnemyTableRedberry = {
		"Yasai0", "Yasai1", "Yasai2", "Yasai3", "Yasai4",
		"Burger0", "Burger1", "Burger2", "Maruko0", "Maruko1", "Maruko2",
		"Flappy0", "Challenge0", "Challenge1", "Dora0", "Mushi0", "Laptec0", "Laptec1", "Laptec2",
		 "Nuts0", "Nuts1", "Challenge2", "Wolf0", "Wolf1", "Wolf2", "Flappy1", "Maruko3",
		"HimoQ", "Jajamaru0",
		"Hand0", "Hand1", "Hand2",
		 "Slayer0", "Slayer1", "Slayer2", "Slayer3",
		"Fantasy0", "Fantasy1", "Fantasy2", "Fantasy3",
		"Meikyu0", "Meikyu1", "Meikyu2", "Meikyu3", "Meikyu4",
		"misc0", "misc1",
		"SHT0", "SHT1", "SHT2", "SHT3", "SHT4", "SHT5", "SHT6", "SHT9", "SHT10", "SHT11", "SHT12", "SHT13",
		"Bancho0", "Bancho1", "Bancho2", "Bancho3", "Bancho4", "Bancho5",
		"Shanghai0", "Shanghai1", "Shanghai2", "Shanghai3", "Shanghai4", "Shanghai5", "Shanghai6", "Bancho6",
		"Meikyu5", "Meikyu6", "Wonder0", "Wonder1", "Wonder2", "Wonder3", "Wonder4", "Wonder5",
		"Pin7", "Pin8", "Pin9", "Pin10", "Pin11", "Pin12",
		"Yasai5", "Yasai6", "Yasai7",
		"Chiki0", "Chiki1", "Chiki2", "Chiki3", "Chiki4", "Chiki5",
		"Roman0", "Roman1", "Roman2", "Roman3", "Roman4", "Roman5", "Roman6"
	};

// 月の塔
	string[] EnemyTableTower = {
		"Burger0", "Burger1", "Burger2", "Flappy0", "Challenge0", "Challenge1", "Maruko0", "Maruko1", "Maruko2", "Nuts0", "Nuts1", "Challenge2",
		"Chakkun0", "Devil0", "Yasai0", "Yasai1", "Yasai2", "Yasai3", "Yasai4", "Flappy1", "Maruko3",
		"Akuma0", "Akuma1", "Akuma2", "Dora0", "Mushi0", "Baikin0", "Baikin1", "Baikin2", "Baikin3", "Baikin4", "Baikin5", "Baikin6", "Baikin7", "Baikin8",
		"Hand0", "Hand1", "Hand2", "HimoQ", "Laptec0", "Laptec1", "Laptec2",
		"Jajamaru0",
		"Castle0", "Castle1", "Slayer0", "Slayer1", "Slayer2", "Slayer3",
		"Magic0", "Magic1", "Magic2", "Magic3",
		"Meikyu0", "Meikyu1", "Meikyu2", "Meikyu3", "Meikyu4",
		"Fantasy0", "Fantasy1", "Fantasy2", "Fantasy3",
		"Wolf0", "Wolf1", "Wolf2", "Thexder0", "Thexder1", "Thexder2", "Thexder3",
		"misc0", "misc1",
		"SHT0", "SHT7", "SHT8",
		"Yokai0", "Yokai1", "Yokai2",
		"Shanghai0", "Shanghai1", "Shanghai2", "Shanghai3", "Shanghai4", "Shanghai5", "Shanghai6",
		"Meikyu5", "Meikyu6", "Yokai3", "Wonder0", "Wonder1", "Wonder2", "Wonder3", "Wonder4", "Wonder5", "Yokai4",
		"Pin2", "Pin3", "Pin4", "Pin5", "Pin6",
		"Yasai5", "Yasai6", "Yasai7",
		"Chiki0", "Chiki1", "Chiki2", "Chiki3", "Chiki4", "Chiki5",
		"Metro0", "Metro1", "Metro2", "Metro3", "Metro4", "Metro5",
		"Roman0", "Roman1", "Roman2", "Roman3", "Roman4", "Roman5", "Roman6",
		"Lemming0", "Lemming1", "Lemming2", "Lemming3", "Lemming4"
	};

// 洞窟
	string[] EnemyTableCave = {
		"Baikin0", "Baikin1", "Baikin2", "Baikin3", "Baikin4", "Baikin5", "Baikin6", "Baikin7", "Baikin8",
		"Akuma0", "Akuma1", "Akuma2", "Dora0", "Mushi0", "Challenge2", "Chakkun0", "Devil0",
		"Flappy1", "Hand0", "Hand1", "Hand2", "HimoQ", "Laptec0", "Laptec1", "Laptec2",
		"Flappy0", "Challenge0", "Challenge1", "Nuts0", "Nuts1", "Slayer0", "Slayer1", "Slayer2", "Slayer3",
		"Jajamaru0", "Meikyu0", "Meikyu1", "Meikyu2", "Meikyu3", "Meikyu4",
		"Wolf0", "Wolf1", "Wolf2", "Thexder0", "Thexder1", "Thexder2", "Thexder3",
		"misc0", "misc1",
		"SHT0", "SHT1", "SHT2", "SHT3", "SHT4", "SHT5", "SHT6", "SHT7", "SHT8",
		"Bancho0", "Bancho1", "Bancho2", "Bancho3", "Bancho4", "Bancho5",
		"Yokai0", "Yokai1", "Yokai2",
		"Shanghai0", "Shanghai1", "Shanghai2", "Shanghai3", "Shanghai4", "Shanghai5", "Shanghai6",
		"Bancho6", "Meikyu5", "Meikyu6", "Yokai3", "Wonder0", "Wonder1", "Wonder2", "Wonder3", "Wonder4", "Wonder5", "Yokai4",
		"Pin2", "Pin3", "Pin4", "Pin5", "Pin6", "Pin7", "Pin8", "Pin9", "Pin10", "Pin11", "Pin12",
		"Chiki0", "Chiki1", "Chiki2", "Chiki3", "Chiki4", "Chiki5",
		"Metro0", "Metro1", "Metro2", "Metro3", "Metro4", "Metro5",
		"Roman0", "Roman1", "Roman2", "Roman3", "Roman4", "Roman5", "Roman6",
		"Lemming0", "Lemming1", "Lemming2", "Lemming3", "Lemming4"
	};

	/// <summary>
	/// Indexed by GetBossNameList: 0 for world 1, 1 for world 3, and CurrentWorld / 5 for worlds 10
	/// to 30 (indices 2 to 6). Repeated names yield several bosses; for example, world 20 gets
	/// index 4, which is three Boss7B and one Boss7.
	/// </summary>
	string[][] BossTable = {
		new string[]{"Boss2"},
		new string[]{"Boss0"},
		new string[]{"Boss5Toon", "Boss5Toon", "Boss5"},
		new string[]{"Boss4", "Boss4", "Boss4", "Boss4"},
		new string[]{"Boss7B", "Boss7B", "Boss7B", "Boss7"},
		new string[]{"Boss3"},
		new string[]{"Boss9"}
	};

	void Start () {
		// Looked up by path from the root object, so the hierarchy must contain Game/Battle with a
		// Battle component.
		scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();		
	}

	public string GetEnemyName(MISSION_STAGE stage) {
		// The upper bound of the window grows by 2 per world: world 0 gives 10 and world 30 gives
		// 70. Each case below clamps it to its table's length before picking.
		int EnemyLengMax = 10 + (main.CurrentWorld * 2);

		switch (stage) {
			case MISSION_STAGE.FORTRESS:
				if (EnemyTableFortress.Length < EnemyLengMax) {
					EnemyLengMax = EnemyTableFortress.Length;
				}
				// Random.Range with int arguments excludes the maximum. At world 30 the bound is
				// 70 and the lower bound is 20, so indices 20 to 69 can be picked. If the table
				// had 60 entries, the range would become 10 to 59.
				return EnemyTableFortress[Random.Range(GetMinEnemyLeng(EnemyLengMax), EnemyLengMax)];
			case MISSION_STAGE.REDBERRY:
				if (EnemyTableRedberry.Length < EnemyLengMax) {
					EnemyLengMax = EnemyTableRedberry.Length;
				}
				return EnemyTableRedberry[Random.Range(GetMinEnemyLeng(EnemyLengMax), EnemyLengMax)];
			case MISSION_STAGE.TOWER:
				if (EnemyTableTower.Length < EnemyLengMax) {
					EnemyLengMax = EnemyTableTower.Length;
				}
				return EnemyTableTower[Random.Range(GetMinEnemyLeng(EnemyLengMax), EnemyLengMax)];
			case MISSION_STAGE.CAVE:
				if (EnemyTableCave.Length < EnemyLengMax) {
					EnemyLengMax = EnemyTableCave.Length;
				}
				return EnemyTableCave[Random.Range(GetMinEnemyLeng(EnemyLengMax), EnemyLengMax)];
		}
		
		// Reached for any stage not handled in the switch.
		if (EnemyTableMountain.Length < EnemyLengMax) {
			EnemyLengMax = EnemyTableMountain.Length;
		}
		return EnemyTableMountain[Random.Range(GetMinEnemyLeng(EnemyLengMax), EnemyLengMax)];
	}

	/// <summary>
	/// Keeps the window at most 50 entries wide by trailing the upper bound by 50, with a floor of
	/// 0. While the upper bound is 50 or less (world 20 or lower), picks start from index 0.
	/// </summary>
	private int GetMinEnemyLeng(int leng) {
		int ret = leng - 50;
		if (ret < 0) ret = 0;
		return ret;
	}

	public string[] FixedEnemyNames(MapMission scr) {
		string[] retNames = null;

		// For example, world 2, mission 3 gives "Fix2_3". The mission number comes from the cached
		// Battle component.
		string enemyName = "Fix" + main.CurrentWorld.ToString() + "_" + scrBtl.GetCurrentMissionNum().ToString();
		// ミッションごとのボス

		if (scr.isFinalBattleArea() && Resources.Load("Game/Battle/Enemy/" + enemyName) != null) {
			Debug.Log("Fix enemy Auto pop : " + enemyName);
			// Used only in the final battle area, and only when a resource with this name loads
			// from Game/Battle/Enemy. Later branches may still replace it.
			retNames = new string[1] {enemyName};
		}

		// In the final area of the final mission, any earlier result is replaced by the boss list,
		// which is null outside boss worlds. A "Fix<world>_final" resource, when one loads,
		// replaces that list with a single name.
		if (scrBtl.isFinalMission() && scr.isFinalBattleArea()) {
			retNames = GetBossNameList();
			enemyName = "Fix" + main.CurrentWorld.ToString() + "_final";
			if (Resources.Load("Game/Battle/Enemy/" + enemyName) != null) {
				Debug.Log("Fix enemy Auto pop final : " + enemyName);
				retNames = new string[1] {enemyName};
			}
		}
		else if (main.CurrentWorld == 2 && scrBtl.GetCurrentMissionNum() == 3 && scrBtl.BattleArea == 2)
		{
			// Reached only when the final-mission branch did not apply. The log adds 1 to
			// BattleArea, so this case is the area shown as 3 in the log, and it replaces any
			// "Fix2_3" result.
			Debug.Log("check Fixed enemy@" + main.CurrentWorld + "-" + scrBtl.GetCurrentMissionNum() + "-" + (scrBtl.BattleArea + 1));
			// 固定的エネミー
			retNames = new string[3] {"Maruko0", "Maruko1", "FixUVDoll" };
		}

		if (retNames != null) {
			for (int i = 0; i < retNames.Length; i++) {
				Debug.Log("Fixed enemy " + i + " : " + retNames[i]);
			}
		}
		// Null when no fixed set was chosen here.
		return retNames;
	}

	/// <summary>
	/// True only for worlds 1, 3, 10, 15, 20, 25 and 30, the worlds GetBossNameList maps into
	/// BossTable.
	/// </summary>
	public bool isExistBoss() {
		
		if (GetBossNameList() != null) {
			return true;
		}
		
		return false;
	}

	private string[] GetBossNameList() {
		
		string[] bossList = null;

		if (main.CurrentWorld == 1) {
			bossList = BossTable[0];
		}
		else if (main.CurrentWorld == 3) {
			bossList = BossTable[1];
		}
		else if (main.CurrentWorld >= 10 && main.CurrentWorld <= 30 && main.CurrentWorld % 5 == 0) {
			// For example, world 15 gives 15 / 5 = 3, which is four Boss4 entries. The range and
			// modulo checks keep the index between 2 and 6, inside the table's 7 entries.
			bossList = BossTable[main.CurrentWorld / 5];
		}
		
		return bossList;
	}

	public void StartGame(GameObject Mission) {
		// The scene id is switched before any UI or scene objects change.
		main.Scene = SCENE_ID.PUZZLE;

		transform.root.FindChild("Menu").gameObject.SetActive(false);
		transform.root.FindChild("UICameraPos/AdStir").GetComponent<GMAdStir>().HideIcon();
		Utility scrUtl = transform.root.GetComponent<Utility>();
		// Passes false to Utility.SetActiveInChildren for the Game, Level, Coin and Candy UI
		// children under UICameraPos/UI.
		scrUtl.SetActiveInChildren(transform.root.FindChild("UICameraPos/UI"), new string[] {"Game", "Level", "Coin", "Candy"}, false);
		transform.root.FindChild("Game").gameObject.SetActive(true);

		//チュートリアル用の初期化
		if (!transform.root.GetComponent<main>().isTutorialDone) {
			// The tutorial setup coroutine is started before the Battle and Puzzle scenes start;
			// ContinueTutorial is called at the end of this method.
			StartCoroutine(transform.root.FindChild("Game").GetComponent<Tutorial>().SetupTutorialStatus());
		}
		
		scrUtl.SetActiveInChildren(transform.root.FindChild("Game"), new string[] {"Battle", "Puzzle"}, false);
		
		// Battle is started before Puzzle. The Mission object is passed on only to Battle.
		transform.root.FindChild("Game/Battle").GetComponent<Battle>().StartBattleScene(Mission);
		
		transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>().StartPuzzleScene();
		
		Vector3 v = transform.root.FindChild("GameCameraPos").position;
		// Only x and y are reset to 0; z keeps its current value.
		v.x = v.y = 0;
		transform.root.FindChild("GameCameraPos").position = v;
		
		if (transform.root.GetComponent<main>().isTutorialDone) {
			// The fade runs only after the tutorial is done. During the tutorial, ContinueTutorial
			// runs instead.
			transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0, 0, 0, 0), 0.5f, FADE_TYPE.FOREGROUND);
		}

		if (!transform.root.GetComponent<main>().isTutorialDone) {
			transform.root.FindChild("Game").GetComponent<Tutorial>().ContinueTutorial();
		}
	}

	public void EndGameToMap() {
		// Both flags are cleared before the End*Scene calls, so a flag set while those calls run
		// is not wiped out afterwards.
		finishedBattleEnd = false;
		finishedPuzzleEnd = false;
		transform.root.FindChild("PuzzleCameraPos").gameObject.SetActive(false);
		transform.FindChild("Battle").GetComponent<Battle>().EndBattleScene();
		transform.FindChild("Puzzle").GetComponent<Puzzle>().EndPuzzleScene();
		StartCoroutine(WaitForEndgameProcess());
	}

	/// <summary>
	/// Checks both flags once per frame through yield return null and has no timeout. If either
	/// flag never becomes true, the map never restarts.
	/// </summary>
	IEnumerator WaitForEndgameProcess() {

		while (true) {
			if (finishedBattleEnd && finishedPuzzleEnd) {
				break;
			}

			yield return null;
		}

		// The flag is set on MapMyChar before StartMap runs.
		transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>().isNotMissionCheck = true;
		transform.root.FindChild("Game/Map").GetComponent<Map>().StartMap();
	}
}
