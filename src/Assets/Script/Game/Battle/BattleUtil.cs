/*
 * Battle calculation helpers: damage percentage modifiers, weighted drop and reward draws,
 * staggering of enemies' starting turns, and enemy creation with level scaling. Awake caches the
 * three support items whose Effects enlarge the reward table, plus the Game and Battle components
 * used for enemy names and the mission number. LotDropItem and LotMissionDropItem both draw
 * through LotItemFromTable, which reseeds Unity's global Random on each call, so every
 * Random.Range after it draws from the new seed. SetBeginningTurn shifts Turn values that
 * CreateEnemy sets from BaseTurn, so its shifts only last on enemies that have already been
 * created.
 */
using UnityEngine;

public class BattleUtil : MonoBehaviour {

	private SupportItem TreasureUp1;
	private SupportItem TreasureUp2;
	private SupportItem TreasureUp3;

	private Game scrGame;
	private Battle scrBtl;


	void Awake(){
		TreasureUp1 = transform.root.FindChild("ITEM/1706").GetComponent<SupportItem>();
		TreasureUp2 = transform.root.FindChild("ITEM/1707").GetComponent<SupportItem>();
		TreasureUp3 = transform.root.FindChild("ITEM/1708").GetComponent<SupportItem>();

		scrGame = transform.root.FindChild("Game").GetComponent<Game>();
		scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();

	}

	/// <summary>
	/// Returns a damage percentage that moves 4 points per level of difference (target minus
	/// myself), clamped to 20 to 180. Example: target 30 and myself 25 give 120 when strong against
	/// higher levels and 80 otherwise; a gap of 20 levels reaches the clamp.
	/// </summary>
	public int DamageRatioByLevelDistance(int target, int myself, bool StrongAgainstUpperLevel){
		int ratio = 100;
		int distance = target - myself;

		if( StrongAgainstUpperLevel ){
			ratio = 100 + distance * 4;
		}
		else {
			ratio = 100 - distance * 4;
		}

		if( ratio > 180 ){
			ratio = 180;
		}
		if( ratio < 20 ){
			ratio = 20;
		}
		Debug.Log("Damage ratio [level]:" + ratio + " tgt:" + target + " my:" + myself);
		return ratio;
	}

	public int DamageRatioByAliveEnemy(bool StrongAgainstManyEnemy){
		return DamageRatioByAliveEnemy(StrongAgainstManyEnemy, 20);
	}
	/// <summary>
	/// Returns a damage percentage from the number of live enemies, with no clamp. With value 20
	/// and 3 enemies alive it is 160 when strong against many, else 100 + (5 - 3) * 20 = 140.
	/// </summary>
	public int DamageRatioByAliveEnemy(bool StrongAgainstManyEnemy, int value){
		int aliveEnemy = transform.root.FindChild("Game/Battle").GetComponent<Battle>().AliveEnemyNum();
		int ratio = 0;
		if( StrongAgainstManyEnemy ){
			ratio = 100 + aliveEnemy * value;
		}
		else {
			// 傷つけた分つよくなる
			ratio = 100 + (5 - aliveEnemy) * value;
		}
		Debug.Log("Damage ratio [enemy]:" + ratio + " alive:" + aliveEnemy + " value:" + value);
		return ratio;
	}
	/// <summary>
	/// ITEMオブジェクトのアクティブとパレット切り替え
	/// </summary>
	// ITEM下位オブジェクト親子付けできずすべてここで操作してます、(子供以下を);
	public void ActivateITEMforBattle(){
		Transform itemTr = transform.root.FindChild("ITEM");
		itemTr.gameObject.SetActive(true);
		itemTr.position = new Vector3( 0, -2000, 0 );
		transform.root.GetComponent<Utility>().SetActiveInChildren(itemTr, null, false);
		itemTr.GetComponent<ItemManager>().Replace(REPLACE_TYPE.BATTLE_ICON);
	}

	/// <summary>
	/// Draws one drop item or returns null; rnd is used only in the seed. The table covers 390 per
	/// mille: "piece" takes rolls 0 to 19 and "1509" takes 290 to 389. The other 61% go to a second
	/// roll among ITEM/2200 (40%), 2201 (30%) and 2202 (30%). A town item already at max gives
	/// null.
	/// </summary>
	public GameObject LotDropItem(int rnd, int myLevel, int enemyLevel){
		GameObject DropObj = null;
		// ドロップ抽選テーブル
		int[] table = {20, 20, 20, 20, 30, 30, 30, 40, 40, 40, 100};

		string[] itemName = {"piece", "1506", "1507", "1508", "1503", "1504", "1505",
							"1500", "1501", "1502", "1509"};
		// 番号を引いてくる
		int num = LotItemFromTable(rnd, table);
		if( num == -1 ){
			// らくがきプール
			int roll = Random.Range(0, 100);
			if( roll < 40 ){
				DropObj = transform.root.FindChild("ITEM/2200").gameObject;
			}
			else if( roll < 70 ){
				DropObj = transform.root.FindChild("ITEM/2201").gameObject;
			}
			else {
				DropObj = transform.root.FindChild("ITEM/2202").gameObject;
			}
		}
		else {
			// 選ばれたドロップ抽選
			if( itemName[num] == "piece" ){
				DropObj = transform.root.FindChild("ITEM").GetComponent<ItemManager>().ChooseDropPaintingPiece();
			}
			else {
				DropObj = transform.root.FindChild("ITEM/" + itemName[num]).gameObject;
				if( DropObj.GetComponent<TownItem>() && DropObj.GetComponent<TownItem>().isMax() ){
					DropObj = null;
				}
			}
		}
		// プレイヤーとパラメータに極端な差がある相手の場合はドロップ確率を下げる
		if( (myLevel > (enemyLevel + 6) && Random.Range(0, 100) < 30) || 
			(myLevel > (enemyLevel + 10) && Random.Range(0, 100) < 80) || 
			myLevel > (enemyLevel + 15) ){
			DropObj = null;
		}

		return DropObj;
	}
	// 冒険終了後に封筒を出すかどうか（回数の抽選・戻り値は回数で何回出すか
	public int LotMissionDropItem(){
		// ev2-3クリア後じゃないと出さない（戻って全解除チュートリアルするための布石
		if( main.CurrentWorld == 1 || (main.CurrentWorld == 2 && main.ClearMission[2] == false) ){
			Debug.Log("before ev2-3 not appear Treasure. ");
			return 0;
		}
		Debug.Log("after ev2-4");
		int num = 0;
		// ドロップ抽選テーブル
		int[] itemNum = {4, 3, 2, 1};
		// Chances per mille for 4, 3, 2 and 1 items. The base total is 330, so 67% of draws give
		// 0; with all three support items active the entries become 90, 170, 280 and 450, which
		// sum to 990 and stay within the 0 to 999 roll.
		int[] table = {30, 50, 100, 150};
		// Magnet store effect
		if( TreasureUp1.Effects > 0 ){
			table[0] += 10;
			table[1] += 20;
			table[2] += 30;
			table[3] += 50;
		}
		if( TreasureUp2.Effects > 0 ){
			table[0] += 20;
			table[1] += 40;
			table[2] += 60;
			table[3] += 100;
		}
		if( TreasureUp3.Effects > 0 ){
			table[0] += 30;
			table[1] += 60;
			table[2] += 90;
			table[3] += 150;
		}
		Debug.Log("LotItem ratio *4:" + table[0]);
		Debug.Log("LotItem ratio *3:" + table[1]);
		Debug.Log("LotItem ratio *2:" + table[2]);
		Debug.Log("LotItem ratio *1:" + table[3]);
		// 番号を引いてくる
		int temp =  LotItemFromTable(0, table);
		if( temp == -1 ){
			num = 0;
		}
		else {
			num = itemNum[temp];
		}
		return num;
	}

	// テーブルの合計が1000の抽選テーブル
	public int LotItemFromTable(int rnd, int[] table){
		int ratio = table[0];
		// The seed mixes the low 32 bits of the current tick count, the frame time and rnd;
		// setting it resets Unity's shared generator for every later Random call.
		Random.seed = (int)System.DateTime.Now.Ticks + Mathf.RoundToInt(Time.deltaTime * 10000) + rnd;
		int rand = Random.Range(0, 1000);
		for( int i = 0; i < table.Length; i++ ){
			if( rand < ratio ){
				return i;
			}
			if( i < table.Length - 1 ){
				ratio += table[ i + 1 ];
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the list unchanged unless enemies 1 and 2 exist. The two checks together detect any
	/// three of the first four enemies sharing a BaseTurn; enemy 0 must be non-null and the list
	/// needs at least four slots.
	/// </summary>
	public GameObject[] SetBeginningTurn(GameObject[] enemyList){
		if( enemyList[1] == null || enemyList[2] == null ){
			return enemyList;
		}
		bool isSame = false;
		// 開始ターンが2体以上かぶっている事が条件の検索
		int temp = enemyList[0].GetComponent<EnemyBase>().BaseTurn;
		int turnSameCounter = 0;
		for( int i = 1; i < enemyList.Length; i++ ){
			if( enemyList[i] != null && enemyList[i].GetComponent<EnemyBase>().BaseTurn == temp ){
				turnSameCounter++;
			}
		}
		if( turnSameCounter >= 2 ){
			isSame = true;
		}
		temp = enemyList[1].GetComponent<EnemyBase>().BaseTurn;
		turnSameCounter = 0;
		if( enemyList[2] != null && enemyList[2].GetComponent<EnemyBase>().BaseTurn == temp  && 
			enemyList[3] != null && enemyList[3].GetComponent<EnemyBase>().BaseTurn == temp  ){
				isSame = true;
		}

		if( isSame ){
			// ハダシブレーカーなので早い者でも同時
			int num1 = Random.Range(0, 4);
			if( enemyList[num1] != null ){
				enemyList[num1].GetComponent<EnemyBase>().Turn++;
			}
			int num2 = (num1 + Random.Range(1,4)) % 4;
			if( enemyList[num2] != null ){
				enemyList[num2].GetComponent<EnemyBase>().Turn--;
			}
		}
		return enemyList;
	}

	/// <summary>
	/// Creates an enemy from fixedName, or from Game's pick for the stage when fixedName is null,
	/// parents it under Game/Battle/Enemy, and sets its level, rare state and starting Turn.
	/// </summary>
	public GameObject CreateEnemy(string fixedName, MISSION_STAGE StageType, bool isFinalBattleArea, int EnemyNum){
		string resName;
		if( fixedName != null ){
			resName = fixedName;
		}
		else {
			// スポーンさせる対象のゲージ一覧ステージから該当数リストを返す関数
			resName = scrGame.GetEnemyName(StageType);
		}

		GameObject enemyObj = (GameObject)Instantiate(Resources.Load("Game/Battle/Enemy/" + resName));
		enemyObj.name = resName;
		enemyObj.transform.parent = transform.root.FindChild("Game/Battle/Enemy");

		// レベル
		EnemyBase enemy = enemyObj.GetComponent<EnemyBase>();
		int num = main.CurrentWorld;	// ワールド

		// 敵のレベル生成：ワールド数掛けてランダムで幅を付ける　数値が大きい敵の方が高く　数を増やすほど０に近くなる
		if( main.CurrentWorld < 3 ){
			if( EnemyNum == 1 ){		// 残り1体
				enemy.Level = num * Random.Range(118, 126) / 100 + Random.Range(3, 5);
			}
			else if( EnemyNum == 2 ){	// 残り2体
				enemy.Level = num * Random.Range(111, 118) / 100 + Random.Range(2, 4);
			}
			else if( EnemyNum == 3 ){	// 残り3体
				enemy.Level = num * Random.Range(105, 111) / 100 + Random.Range(1, 3);
			}
			else if( EnemyNum == 4 ){	// 残り4体
				enemy.Level = num * Random.Range(100, 105) / 100 + Random.Range(0, 2);
			}
			// 難易度短縮のためにやりなおし設定や冒険序盤のプラスレベルを高めに設定
			int areaNum = 0;
			// A mission name that is not a number leaves areaNum at 0 and skips the adjustment. In
			// worlds 1 and 2, area 1 gives 1 / 2 - 2 = -2 and area 6 gives +1.
			int.TryParse(scrBtl.Mission.name, out areaNum);
			// 一冒険と二冒険スタートでレベル変化
			if( areaNum > 0 ){
				enemy.Level += areaNum / 2 - 2;
			}
		}
		// 追加ワールド用
		else {
			// Example for world 5 with EnemyNum 3: 5 * 105 to 110 / 100 = 5, plus 2 or 3, then
			// mission "4" adds 2, giving 9 or 10.
			if( EnemyNum == 1 ){		// 残り1体
				enemy.Level = num * Random.Range(118, 126) / 100 + Random.Range(6, 8);
			}
			else if( EnemyNum == 2 ){	// 残り2体
				enemy.Level = num * Random.Range(111, 118) / 100 + Random.Range(4, 6);
			}
			else if( EnemyNum == 3 ){	// 残り3体
				enemy.Level = num * Random.Range(105, 111) / 100 + Random.Range(2, 4);
			}
			else if( EnemyNum == 4 ){	// 残り4体
				enemy.Level = num * Random.Range(100, 105) / 100 + Random.Range(0, 2);
			}
			// 難易度短縮のためにやりなおし設定や冒険序盤のプラスレベルを高めに設定
			int areaNum = 0;
			int.TryParse(scrBtl.Mission.name, out areaNum);
			if( areaNum > 0 ){
				enemy.Level += (areaNum / 2);
			}
		}

		// The level is floored at 1 before the boss and rare multipliers are applied.
		if( enemy.Level <= 0 ){
			enemy.Level = 1;
		}

		// 親が冒険終了状態であるという条件
		if( isFinalBattleArea ){
			Debug.Log("CREATE boss area Enemy :" + enemyObj.name);

			// 全クリのときの敵にもレべルを付ける
			if( fixedName != null ){
				enemy.Level = enemy.Level * 105 / 100 + 4;
			}
			else {
				enemy.Level = enemy.Level * 120 / 100;
			}
		}
		else if( Random.Range(0, 1000) < 10 && main.CurrentWorld > 2 ){
			Debug.Log("CREATE rare Enemy :" + enemyObj.name);
			// レアな敵はレベルを付けて経験値多めに
			enemy.Level = enemy.Level * 120 / 100 + 3;
			enemy.BaseExp *= 6;
			enemy.BaseCoin *= 6;
			enemy.isRare = true;
			enemyObj.transform.localScale *= 1.3f;
		}
		// 初期ターンの決定
		enemy.Turn = enemy.BaseTurn;

		return enemyObj;
	}

}
