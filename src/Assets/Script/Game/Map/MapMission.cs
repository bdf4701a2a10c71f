/*
 * Builds a mission node on the map and the enemy groups fought inside it. SetupMission picks the
 * stage type, icon and battle background from a seed made of the world number and mission index.
 * It then picks how many battle areas the mission has, from a range that grows with the world
 * number. SetDropItemNum must run after that to spread the mission's item drops over those areas.
 * CreateEnemyPack reads the current area's share, spawns one to four enemies and hands drops to
 * enemies that don't yet carry one.
 */
using UnityEngine;
using System;

public class MapMission : MapPath
{
	
	[HideInInspector]
	public string BattleBGName;
	private MISSION_STAGE StageType;
	[HideInInspector]
	public int BattleAreaNum;
	[HideInInspector]
	public int ClearSaveNum;
	private int[] DropItemTable;
	private Battle scrBtl;
	private BattleUtil scrBtlUtil;
	
	void Start(){
		scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		scrBtlUtil = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>();
	}
	public override void SetupMission(int idx, Transform worldParent)
	{
		base.SetupMission(idx, worldParent);
		CreateMissionData(idx, worldParent);
		
		// The area-count range widens with the world number; for example, world 75 falls in the
		// 100-or-below band, so RandomRange gets 4 and 7.
		int minArea = 3;
		int maxArea = 5;
		if(main.CurrentWorld <= 10){
			minArea = 3;
			maxArea = 5;
		}else if(main.CurrentWorld <= 50){
			minArea = 4;
			maxArea = 6;
		}else if(main.CurrentWorld <= 100){
			minArea = 4;
			maxArea = 7;
		}else if(main.CurrentWorld <= 300){
			minArea = 5;
			maxArea = 7;
		}else if(main.CurrentWorld <= 1000){
			minArea = 6;
			maxArea = 9;
		}else{
			minArea = 6;
			maxArea = 10;
		}
		
		
		BattleAreaNum = RandomRange(minArea, maxArea);
	}
	
	public void SetDropItemNum(int dropNum){
		// Each drop lands in a random area, so one area can get several drops and another none; 3
		// drops over 4 areas could give {2,0,1,0}. BattleAreaNum must already be set by
		// SetupMission, because it sizes the table.
		DropItemTable = new int[BattleAreaNum];
		for(int i = 0; i < dropNum; i++){
			DropItemTable[UnityEngine.Random.Range(0, BattleAreaNum)]++;
		}
		for(int i = 0; i < BattleAreaNum; i++){
			Debug.Log("DropItem area" + i + ":" + DropItemTable[i] + "/" + dropNum);
		}
	}
	
	public GameObject[] CreateEnemyPack(){
		if(!scrBtl){
			scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		}
		Game scrGame = transform.root.FindChild("Game").GetComponent<Game>();
		// Until the tutorial is done, the tutorial builds the pack, and none of the drop logic
		// below runs.
		if(!transform.root.GetComponent<main>().isTutorialDone){
			return transform.root.FindChild("Game").GetComponent<Tutorial>().CreateEnemyPack(scrBtl.BattleArea);
		}
		
		// Reseeding from the clock replaces the fixed per-mission seed set in CreateMissionData,
		// so enemy counts vary between visits. Range(1,5) yields 1 to 4, matching the four slots
		// of the enemy array.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		int randomNum = UnityEngine.Random.Range(1, 5);
		scrBtl.AppearEnemyNum = randomNum;
		string[] fixedEnemy = scrGame.FixedEnemyNames(this);
		// A fixed enemy list overrides the random count and supplies the names; otherwise
		// CreateEnemy gets a null name.
		if(fixedEnemy != null){
			randomNum = scrBtl.AppearEnemyNum = fixedEnemy.Length;
		}
		GameObject[] enemy = new GameObject[4];
		for(int i = 0; i < randomNum; i++){
			string n = null;
			if(fixedEnemy != null){
				n = fixedEnemy[i];
			}
			enemy[i] = scrBtlUtil.CreateEnemy(n, StageType, isFinalBattleArea(), randomNum);
			
			// Stand points are looked up by pack size, then slot; the second of three enemies uses
			// EnemyStand/3/1.
			enemy[i].transform.position = transform.root.FindChild("Game/Battle/EnemyStand/" 
				+ randomNum.ToString() + "/" + i.ToString()).position;
		}
		//drop item
		int dropNum = DropItemTable[scrBtl.BattleArea];
		int retryCnt = 0;
		int level = transform.root.GetComponent<main>().Level;
		// Each pass tries one random enemy and spends a drop only if that enemy has no item yet.
		// The loop ends when the area's drops are used up or every enemy already carries one, so
		// with more drops than enemies the surplus is not handed out.
		while(dropNum > 0){
			// Adding retryCnt gives each pass a seed that differs from the previous one.
			UnityEngine.Random.seed = (int)DateTime.Now.Ticks + retryCnt;
			int target = UnityEngine.Random.Range(0, randomNum);
			
			if(!enemy[target].GetComponent<EnemyBase>().DropItem){
				EnemyBase eb = enemy[target].GetComponent<EnemyBase>();
				eb.DropItem = scrBtlUtil.LotDropItem(target, level, eb.Level);
				dropNum--;
				Debug.Log("Drop item equiped enemy " + target + ":" + enemy[target].name 
					+ " rest:" + dropNum + "/" + DropItemTable[scrBtl.BattleArea] 
					+ " item:" + enemy[target].GetComponent<EnemyBase>().DropItem);
			}
			
			//outroop
			int cnt = 0;
			for(int i = 0; i < randomNum; i++){
				if(enemy[i].GetComponent<EnemyBase>().DropItem){
					cnt++;
				}
			}
			Debug.Log("retry " + retryCnt + " drop/enemy:" + cnt + "/" + randomNum + " (Dropnum:" + DropItemTable[scrBtl.BattleArea]);
			if(cnt == randomNum){
				break;
			}
			retryCnt++;
		}
		
		//fixed enemy
		for(int i = 0;i < randomNum; i++){
			string itemName = enemy[i].GetComponent<EnemyBase>().FixedDropItemName;
			if(itemName != null && itemName != string.Empty){
				// Fixed drops apply only on the first run of the mission and overwrite any drop
				// lotted above. A TreasureItem is given only while not Purchased; an item without
				// that component is always given.
				if(scrBtl.isMission1stTime()){
					GameObject fixedItem = transform.root.FindChild("ITEM/" + itemName).gameObject;
					if(fixedItem.GetComponent<TreasureItem>() && !fixedItem.GetComponent<TreasureItem>().Purchased 
						|| !fixedItem.GetComponent<TreasureItem>()){
						enemy[i].GetComponent<EnemyBase>().DropItem = fixedItem;
						Debug.Log("Drop item Fixed : " + fixedItem.name);
					}
				}
			}
		}
		
		enemy = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>().SetBeginningTurn(enemy);
		// Each enemy receives as StartEnemy's argument its slot in the array returned by
		// SetBeginningTurn.
		for(int i = 0;i < randomNum; i++){
			enemy[i].SendMessage("StartEnemy", i);
		}
		return enemy;
	}
	
	public bool isFinalBattleArea(){
		// Areas count from 0, so with 5 areas the final one is index 4.
		if(scrBtl.BattleArea == BattleAreaNum - 1){
			return true;
		}
		return false;
	}
	
	private void CreateMissionData(int idx, Transform worldParent){
		GameObject icon = null;
		// The same world and index always give the same seed, so a mission gets the same stage
		// type, icon and background every time it is set up.
		UnityEngine.Random.seed = main.CurrentWorld + idx * 2;
		// MissionIconPatternNum limits the choice to the first members of MISSION_STAGE in
		// declaration order; a value of 2 allows only CAVE and FORTRESS.
		StageType = (MISSION_STAGE)UnityEngine.Random.Range(0, worldParent.GetComponent<World>().MissionIconPatternNum);
		switch(StageType){
		case MISSION_STAGE.FORTRESS:
			icon = (GameObject)Instantiate(Resources.Load("Game/Map/Path/MissionToride"));
			BattleBGName = "BGCastle0";
			break;
		case MISSION_STAGE.CAVE:
			icon = (GameObject)Instantiate(Resources.Load("Game/Map/Path/MissionCave"));
			BattleBGName = "BGCave0";
			break;
		case MISSION_STAGE.REDBERRY:
			icon = (GameObject)Instantiate(Resources.Load("Game/Map/Path/MissionField"));
			BattleBGName = "BGField0";
			break;
		case MISSION_STAGE.TOWER:
			icon = (GameObject)Instantiate(Resources.Load("Game/Map/Path/MissionTower"));
			BattleBGName = "BGTower0";
			break;
		case MISSION_STAGE.MOUNTAIN:
		default:
			icon = (GameObject)Instantiate(Resources.Load("Game/Map/Path/MissionMountain"));
			BattleBGName = "BGMountain0";
			break;
		}
		if(icon){
			icon.name = "Icon";
			// The prefab's own z is kept so the icon stays in its depth layer, while x and y are
			// centred on the mission.
			float z = icon.transform.localPosition.z;
			icon.transform.parent = transform;
			icon.transform.localPosition = new Vector3(0, 0, z);
		}
	}
}

public enum MISSION_STAGE : int {
	CAVE,
	FORTRESS,
	MOUNTAIN,
	REDBERRY,
	TOWER
}
