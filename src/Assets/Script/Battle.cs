using UnityEngine;
using System.Collections;

public class Battle : MonoBehaviour {

	//registered instance
	MapMission scrMission;
	[HideInInspector]
	public GameObject Mission;
	[HideInInspector]
	public int BattleArea;
	[HideInInspector]
	public bool isBossAreaClear;
	[HideInInspector]
	public bool isBossAreaBegin;


	main scrMain;
	Transform EnemyParent; //inportant! Table!
	public Sprite[] DropItemSprite;

	//battle scene
	int WaitTurnEnemyNum;
	Puzzle scrPzl;
	[HideInInspector]
	public GameObject[] Enemy;
	EnemyBase[] scrEnemyBase; //for checking enemy HP ratio
	Status[]    scrEnemyStatus; //for triggering status action
	[HideInInspector]
	public LifeGauge[] EnemyHP; //number of enemies = number of hp gauges
	[HideInInspector]
	public bool isEnemyAttack;
	[HideInInspector]
	public LifeGauge MyCharHP;
	Status scrMyCharStatus; //for triggering status action
	MyChar scrMyChar;
	[HideInInspector]
	public bool userTappedTarget;
	bool isKeyDropped;
	Map scrMap;
	[HideInInspector]
	public fade PuzzleFade;

	//drop items
	[HideInInspector]
	public GameObject[] DropItemBattleArea;
	[HideInInspector]
	public GameObject[] DropItemMission;
	[HideInInspector]
	public int AppearEnemyNum;


	void Awake(){
		this.scrMain = transform.root.GetComponent<main>();
		this.scrPzl = transform.parent.FindChild("Puzzle").GetComponent<Puzzle>();
		this.scrMyChar = transform.FindChild("MyChar").GetComponent<MyChar>();
		this.PuzzleFade = transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>();
		this.scrMyCharStatus = transform.FindChild("Status").GetComponent<Status>();
		this.scrMap = transform.root.FindChild("Game/Map").GetComponent<Map>();
	}

	public IEnumerator Attack(){
		//attack phase
		for(int i = 0; i< Enemy.Length; i++){
			if(Enemy[i] && EnemyHP[i].Value > 0 && MyCharHP.Value > 0){
				//enemy attacks wait until the attack is ended
				this.isEnemyAttack = true;
				Enemy[i].SendMessage("EnemyTurn");
				// isEnemyAttack must be reset to false by the acting enemy, or this coroutine
				// waits forever. Enemies act one at a time in slot order.
				while (this.isEnemyAttack){
					yield return null;
				}
				// GameOver is called right after the hit that empties HP; the check in the loop
				// condition then skips the remaining enemies.
				if(MyCharHP.Value <= 0){
					scrMyChar.GameOver();
				}
			}
		}
	}

	//called from EnemyController
	public void StatusAfterTurnEnd(){
		// Enemy statuses run before the player's, and they stop applying once the player's HP
		// reaches 0.
		for(int slot = 0; slot < Enemy.Length; slot++){
			if(isAliveEnemy(slot) && MyCharHP.Value > 0){
				this.scrEnemyStatus[slot].ExecuteStatusAction(this.scrEnemyBase[slot].HPratio, true);
			}
		}
		if(MyCharHP.Value > 0){
			this.scrMyCharStatus.ExecuteStatusAction(this.scrMyChar.HPratio, false);
		}
	}


	public void StartBattleScene(GameObject m){
		this.Mission = m;
		if(!this.EnemyParent){ //when restarted from revival
			this.EnemyParent = transform.root.FindChild("Game/Battle/Enemy");
		}
		scrMission = Mission.GetComponent<MapMission>();

		//item drop
		this.DropItemMission = new GameObject[4];
		transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>().orthographicSize = 1.0f;

		//battle UI
		this.GetComponent<BattleUtil>().ActivateITEMforBattle();
		if(!this.scrMyChar){
			this.scrMyChar = transform.FindChild("MyChar").GetComponent<MyChar>(); //when restarted from revival
		}
		this.scrMyChar.InitMyChar();
		this.MyCharHP = transform.FindChild("MyChar/LifeGauge").GetComponent<LifeGauge>();
		this.scrMain.RedrawCoinCandyLevel(transform.root.FindChild("UICameraPos/UI/Game"));
		transform.root.FindChild("UICameraPos/UI/Game/GaugeSingle").GetComponent<AttackGauge>().SetupGauge();
		transform.root.FindChild("UICameraPos/UI/Game/GaugeMulti").GetComponent<WideGauge>().SetupGauge();
		transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge0").GetComponent<SkillGauge>().SetupGauge();
		transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge1").GetComponent<SkillGauge>().SetupGauge();
		transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge2").GetComponent<SkillGauge>().SetupGauge();
		transform.FindChild("BG").GetComponent<BattleBG>().SetupBG(scrMission.BattleBGName);
		transform.root.FindChild("UICameraPos/UI/Game/Progress").GetComponent<AreaProgress>().SetupAreaProgress(Mission);

		//self clear
		this.isKeyDropped = false;

		//Instantiate ready go
		GameObject go = (GameObject)Instantiate(Resources.Load("Game/Puzzle/ReadyGo"));
		go.transform.parent = transform.root.FindChild("UICameraPos/UI");
		go.transform.localPosition = Vector3.zero;
		
		//start first area
		this.BattleArea = -1;
	
		//drop item in this mission lot
		int numMissionItem = this.GetComponent<BattleUtil>().LotMissionDropItem();
		Mission.GetComponent<MapMission>().SetDropItemNum(numMissionItem);
		StartNextBattleScene();
	}
	
	public void StartNextBattleScene(){
		this.BattleArea++;

		//all battle items are not held
		DropItemBattleArea = new GameObject[4];

		// BattleArea counts from 0, so this is true while in the second-to-last area; with
		// BattleAreaNum 5 it is set in area 3, and area 4 is the last.
		if (this.BattleArea == scrMission.BattleAreaNum -2){ //simultaneity
			isBossAreaBegin = true;
		}else{
			isBossAreaBegin = false;
		}

		this.Enemy = scrMission.CreateEnemyPack(); //table
		// Status arrays are fixed at 4, so a pack from CreateEnemyPack must have at most 4 slots.
		// EnemyHP is not reallocated and keeps stale gauges in empty slots.
		scrEnemyBase = new EnemyBase[4];
		scrEnemyStatus = new Status[4];
		for(int i = 0; i < Enemy.Length; i++){
			MemoryEnemyGauge(i);
		}

		//target
		this.SetTarget();
		//initial skill inertia
		StartCoroutine(WaitForInitialSkill ());

	}


	public void MemoryEnemyGauge(int slot){
		if(this.Enemy[slot]){
			this.EnemyHP[slot]  = this.Enemy[slot].transform.FindChild("HPGauge").GetComponent<LifeGauge>();
			this.scrEnemyBase[slot]  = this.Enemy[slot].GetComponent<EnemyBase>();
			this.scrEnemyStatus[slot]  = this.Enemy[slot].transform.FindChild("EnemyStatus").GetComponent<Status>();
		}
	}

	IEnumerator WaitForInitialSkill(){
		while(true){
			// Queued skills fire before the puzzle is unlocked. The loop stops when the queue head
			// is -1, skills are skipped, or no enemy is left.
			if(this.scrMyChar.SkillQueue[0] != -1 && !this.scrMyChar.SkipMyCharSkill && AliveEnemyNum() > 0){
				yield return StartCoroutine(scrMyChar.AttackLoop(ITEM_TYPE.SKILL));
			}else{
				break;
			}
		}
		//start battle
		scrPzl.AllowPieceMove();
		scrMyChar.StartArea();
	}

	public void SetTarget(){
		for(int i = 0; i < Enemy.Length; i++){
			if(Enemy[i] && EnemyHP[i].Value > 0){
				Enemy[i].SendMessage("SetTarget");
				break;
			}
		}
	}

	public GameObject GetRandomTarget(){
		if(AliveEnemyNum() <= 0){
			return null; //すでに敵はいません
		}
		// Random picks are capped at 11 tries, then a scan in slot order returns the first live
		// enemy, so the loop always ends.
		int safetyNum = 0;
		while (true) {
			int slot = Random.Range(0, Enemy.Length);
			if (Enemy[slot] && EnemyHP[slot].Value > 0) {
				return Enemy[slot];
			}
			safetyNum++;
			if (safetyNum > 10) {
				for (int i = 0; i < Enemy.Length; i++){
					if (Enemy[i] && EnemyHP[i].Value > 0) {
						return Enemy[i];
					}
				}
				break;
			}
		}
		return null;
	}
	
	public bool isFinalMission(){
		// Before the tutorial is done, every mission counts as final.
		if(!this.scrMain.isTutorialDone){
			return true;
		}
		if (Mission.name == scrMap.GetMissionNum().ToString()) {
			return true;
		}
		return false;
	}

	public int GetCurrentMissionNum(){
		int num = 0; //default, if mission name is toutorial0,7,etc
		// TryParse leaves num at 0 when the name is not a number.
		int.TryParse(Mission.name, out num);
		return num;
	}

	public bool isMission1stTime(){
		if (main.CurrentWorld == main.UnlockedWorld && !main.ClearMission[scrMission.ClearSaveNum]) {
			return true;
		}
		return false;
	}

	bool isMissionCleared(){
		if (this.BattleArea == scrMission.BattleAreaNum-1 && this.AliveEnemyNum() <= 0) {
			return true;
		}
		return false;
	}

	public bool canDropKey(){
		// isKeyDropped is reset only in StartBattleScene, so a key drops at most once per mission
		// run.
		if (!this.isKeyDropped && isMissionCleared() && main.CurrentWorld == main.UnlockedWorld && !Mission.GetComponent<MapPath>().NextMission.GetComponent<MapPath>().isCleared) {
			this.isKeyDropped = true;
			return true; //key dropped
		}
		return false;
	}

	public void AddDropItem(GameObject item){
		//add ot the array in the battle area
		for(int i = 0; i < DropItemBattleArea.Length; i++){
			if(!DropItemBattleArea[i]){
				DropItemBattleArea[i] = item;
				break;
			}
		}
		//add to battle items in mission
		for(int i = 0; i < DropItemMission.Length; i++){
			if(!DropItemMission[i]){
				DropItemMission[i] = item;
				break;
			}
			
		}

	}


	//return num of the enemy still alive
	public int AliveEnemyNum(){
		int num=0;
		for(int i=0; i<Enemy.Length; i++){
			if(isAliveEnemy(i)){
				num++;
			}
		}
		return num;
	}

	//called from enemy controller
	public bool isAliveEnemy(int slotNo){
		// Enemy is tested first so a stale or missing gauge in an empty slot is never read.
		if(Enemy[slotNo] && EnemyHP[slotNo].Value >0){ //null if the clears area. Value when battle ends
			return true;
		}
		return false;
	}
	
	public void EnemyDead(int enemyID){
		//current battles array kill it
		Enemy[enemyID] = null;
		//all battles killed
		bool isAllKilled = true;
		for (int i = 0; i < Enemy.Length; i++) {
			if (Enemy[i]) { //alive
				isAllKilled = false;
				break;
			}
		}
		if (isAllKilled) {
			this.ClearArea();
		}
	}

	void ClearArea(){ //called from enemyController
		Debug.Log("CLEAR!");
		if(!scrMain.isTutorialDone){
			// BattleArea still holds the area just cleared, because it is incremented only when
			// the next area starts.
			if(BattleArea == 0){ //first clear. before,after start the next area or show reward(BattleArea variable incremented when starting)
				StartCoroutine(transform.root.FindChild("Game").GetComponent<Tutorial>().HelpZukin ());
			}else if (BattleArea == scrMission.BattleAreaNum-2){ //unless before the last battle
				StartCoroutine(transform.root.FindChild("Game").GetComponent<Tutorial>().TutorialStep5 ());
			}
		}
		// The int overload excludes the upper bound, so Win is 1 or 2.
		transform.FindChild("MyChar/1").GetComponent<Animator> ().SetInteger("Win", Random.Range(1,3));

		//remove used item in skill queue
		scrMyChar.ResetStockAttackGauge();
		transform.root.FindChild("UICameraPos/UI/Game/Progress").GetComponent<AreaProgress>().DefeatCurrentProgress(BattleArea); //descriptive, not causal

		//last battle. and go to next map
		if (BattleArea == scrMission.BattleAreaNum-1) {
			this.isBossAreaClear = true;
			scrMission.isCleared = true;
			//about event after battles
			string eventName;
			if(this.isFinalMission()){
				// With CurrentWorld 2, this gives "ev2_last"; otherwise mission "3" gives "ev2_3".
				eventName = "ev" + main.CurrentWorld +"_last"; //red hair girl
			}else{
				eventName = "ev"+ main.CurrentWorld + "_" + Mission.name; //event
			}
			if(this.isMission1stTime()){
				Debug.Log ("clear 1st time. reserve event." + main.CurrentWorld + "_" + Mission.name);
				if(this.GetCurrentMissionNum() == scrMap.GetMissionNum()){
					transform.FindChild("BG").GetComponent<BattleBG>().CheckBattleEvent(); //Must be before ReserveEvent
				}
				if(!transform.root.FindChild("Game/Event").GetComponent<MapEvent>().ReserveMapEvent(eventName)){ //MissionEvent like chara meet
					transform.root.FindChild("Game/Event").GetComponent<MapEvent>().ReserveRandomMapEvent(); //No mission event
				}
			}else{ //clear twice
				transform.root.FindChild("Game/Event").GetComponent<MapEvent>().ReserveRandomMapEvent(); //MapEvent must be fired from Map!
			}
			main.ClearMission[scrMission.ClearSaveNum] = true; //This cannot be added only in nextmap because look event
		}else { //come back to next
			this.isBossAreaClear = false;
		}
	}

	void DeleteBattleResources(){
		Utility util = transform.root.GetComponent<Utility>();
		util.DestroyFolder(transform.root.FindChild("Game/Battle/BG"));
		util.DestroyFolder(transform.root.FindChild("Game/Battle/Enemy"));
		util.DestroyFolder(transform.root.FindChild("Game/Battle/Weapon"));
		util.DestroyFolder(transform.root.FindChild("Game/Battle/Effect"));
		util.DestroyFolder(transform.root.FindChild("Game/Battle/MyChar/PopUpNum"));
		util.DestroyFolder(transform.root.FindChild("Game/Battle/Item"));
		// The "Me" child of Progress is kept.
		util.DestroyFolder(transform.root.FindChild("UICameraPos/UI/Game/Progress"), new string[]{"Me"});
		util.DestroyFolder(transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/0"));
		util.DestroyFolder(transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/1"));
		util.DestroyFolder(transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/2"));
		util.DestroyFolder(transform.root.FindChild("Game/Battle/Status"));
		// Status state is reset after its folder is emptied.
		transform.root.FindChild("Game/Battle/Status").GetComponent<Status>().AllResetStatus();
	}

	//re references semi arrays. Use when revived after game over
	public void ContinueBattle(){
		// The gauge is looked up again after revival, and each live enemy gets AddTurnMax.
		this.MyCharHP = transform.FindChild("MyChar/LifeGauge").GetComponent<LifeGauge>();
		for(int slot = 0; slot < Enemy.Length; slot++){
			if(this.Enemy[slot] && this.EnemyHP[slot].Value > 0){
				this.Enemy[slot].SendMessage("AddTurnMax");
			}
		}
	}



	public void EndBattleScene(){
		StartCoroutine(EndBattleProcess());
	}

	IEnumerator EndBattleProcess(){
		//destroy resources
		DeleteBattleResources();

		//wait for processs end
		yield return null;

		// This flag is set before SetActive(false), because deactivating this object stops its
		// coroutines, and anything after that line would not run.
		transform.parent.GetComponent<Game>().finishedBattleEnd = true;
		gameObject.SetActive(false);
	}


}
