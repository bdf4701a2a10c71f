/*
 * Builds the map for the current world number. It picks the scenery set for the climate, then lays
 * out a chain of missions from a Start to a Goal, each a short random step from the one before and
 * kept away from earlier ones. CreateMission links the missions both ways, draws the paths between
 * them, moves the map character to the Start and returns a padded box around all missions, which
 * the base class uses to size and center the field. Placement draws from the base class
 * RandomRange and carries its heading in NextAngle from one placement to the next, so missions are
 * placed in index order.
 */
using UnityEngine;

public class World : WorldBase {
	/// <summary>
	/// Heading in degrees for the next placement step. It is set from the Start position, then
	/// turned by every attempt in SetPutPosition, rejected ones included.
	/// </summary>
	private float NextAngle;
	[HideInInspector]
	public int MissionIconPatternNum;



	//World1のリソース
	protected override void SetResourceByClimate(){
		// The last MapObjName entry is the water layer, drawn once over the whole field and
		// skipped when empty. Entries 0 to 3 are picked by weight in the base class. A climate not
		// listed here keeps the base class defaults.
		switch( Climate ){
		case CLIMATE_TYPE.POLAR:
			CloudNum = 0;
			MapObjName = new string[]{ "Tree5", "Tree7", "Tree4", "Rock1", "SnowMan"};
			MapObjTotalNum = 120;
			PathColorName = "Blue";
			break;
		case CLIMATE_TYPE.SNOW:
			CloudNum = 15;
			MapObjName = new string[]{ "Tree5", "Tree2", "Tree4", "Tree7", "SnowMan"};
			MapObjTotalNum = 120;
			PathColorName = "Gray";
			break;
		case CLIMATE_TYPE.TAIGA:
			CloudNum = 20;
			MapObjName = new string[]{ "Tree2", "Tree2", "Tree4", "Swamp2", "Lake1"};
			MapObjTotalNum = 160;
			PathColorName = "Yellow";
			break;
		case CLIMATE_TYPE.RAINFOREST:
			CloudNum = 30;
			MapObjName = new string[]{ "Tree6", "Tree1", "Grass1", "Lake1", "Swamp1"};
			MapObjTotalNum = 200;
			PathColorName = "Green";
			break;
		case CLIMATE_TYPE.SAVANNA:
			CloudNum = 5;
			MapObjName = new string[]{ "Grass2", "Grass1", "Tree1", "Rock1", "Tree3"};
			MapObjTotalNum = 120;
			PathColorName = "Yellow";
			break;
		case CLIMATE_TYPE.SAND:
			CloudNum = 5;
			MapObjName = new string[]{ "Sand1", "Grass2", "Tree3", "Cactus", "Lake1"};
			MapObjTotalNum = 80;
			PathColorName = "Yellow";
			break;
		case CLIMATE_TYPE.ROCK:
			CloudNum = 20;
			MapObjName = new string[]{ "Grass2", "Rock2", "Tree1", "Lake1", "Tree3"};
			MapObjTotalNum = 160;
			PathColorName = "Yellow";
			break;
		case CLIMATE_TYPE.SWAMP:
			CloudNum = 25;
			MapObjName = new string[]{ "Grass1", "Swamp1", "Swamp2", "Tree6", "Rock2"};
			MapObjTotalNum = 160;
			PathColorName = "Green";
			break;
		case CLIMATE_TYPE.GRASS:
			CloudNum = 20;
			MapObjName = new string[]{ "Grass1", "Grass1", "Tree6", "Lake1", ""};
			MapObjTotalNum = 160;
			PathColorName = "Yellow";
			break;
		case CLIMATE_TYPE.WATER:
			CloudNum = 15;
			MapObjName = new string[]{ "Grass1", "Grass1", "Tree6", "Lake1", ""};
			MapObjTotalNum = 160;
			PathColorName = "Blue";
			break;
		}
	}

	//ミッションの作成
	protected override Rect CreateMission(){
		// The int overload returns 4 to 7, so a world has 6 to 9 missions: the Start, the Goal and
		// 4 to 7 numbered ones between them.
		MissionNum = RandomRange( 4, 8 ) + 2;
		MissionObj = new GameObject[MissionNum];
		Debug.Log("CreateMission num:"+MissionNum+" world"+main.CurrentWorld);
		transform.root.FindChild( "Game/Map" ).GetComponent<Map>().SetNextFocusMission();
		//Mission Icon の柄数決定
		if(main.CurrentWorld > 100){
			MissionIconPatternNum = 5;
		}else{
			MissionIconPatternNum = 5;
		}

		//Start, Goal は必ず生成
		for( int i=0; i<MissionNum; i++ ){

			if( i == 0 ){

				MissionObj[i] = PrepareMission( "Start" );
				MapPath temp = MissionObj[i].GetComponent<MapPath>();
				temp.isCleared = true;
				temp.PreviousMission = null;
				// The Start may land anywhere within the full field scale, while later missions
				// must stay inside 90 percent of it.
				MissionObj[i].transform.position = new Vector3(RandomRange(-FieldSize.x,FieldSize.x),
				                        RandomRange(-FieldSize.y,FieldSize.y),
				                        MissionObj[i].transform.position.z);
				
				// Aims the first step back toward the origin: a Start at (2, 0) gives atan2 of 0
				// and a heading of 180 degrees, pointing toward negative x.
				NextAngle = 180f + Mathf.Atan2( MissionObj[i].transform.position.y, MissionObj[i].transform.position.x ) * Mathf.Rad2Deg;
				

			//開始地点
			}else if( i == MissionNum-1 ){
				
				MissionObj[i] = PrepareMission( "Goal" );
				MapPath temp = MissionObj[i].GetComponent<MapPath>();
				// The Goal links to the last numbered mission and is placed from that mission's
				// position.
				temp.PreviousMission = MissionObj[i-1];
				temp.NextMission = null;
				MapPath temp2 = MissionObj[i-1].GetComponent<MapPath>();
				temp2.NextMission = MissionObj[i];
				SetPutPosition( temp.PreviousMission.transform.position, i );
				//ミッション1-8はランダム生成
			}else{
				
				// Numbered missions are named by their index, 1 up to MissionNum-2.
				MissionObj[i] = PrepareMission( i.ToString() );		//ミッション名はNoで指定
				MapPath temp = MissionObj[i].GetComponent<MapPath>();
				// Saved clear flags apply only on the furthest unlocked world, and save slot i-1
				// maps mission 1 to slot 0.
				if(main.CurrentWorld == main.UnlockedWorld){
					MissionObj[i].GetComponent<MapMission>().isCleared = main.ClearMission[i-1];
					MissionObj[i].GetComponent<MapMission>().ClearSaveNum = i-1;
				}
				temp.PreviousMission = MissionObj[i-1];
				MapPath temp2 = MissionObj[i-1].GetComponent<MapPath>();
				temp2.NextMission = MissionObj[i];
				SetPutPosition( temp.PreviousMission.transform.position, i );
			}
		}
		
		
		// The box starts as a point at the Start and grows to cover every mission in the loop
		// below.
		Vector3 v = MissionObj[0].transform.position;
		Rect mapFieldRect = new Rect();
		mapFieldRect.xMin = v.x;
		mapFieldRect.xMax = v.x;
		mapFieldRect.yMin = v.y;
		mapFieldRect.yMax = v.y;

		//ミッション同士を線でつなげる
		for( int i=0; i<MissionNum; i++ ){
			MapPath mp = MissionObj[i].GetComponent<MapPath>();
			// Each mission draws a path to its successor, and also to its SubMission when one is
			// set.
			if( mp.NextMission ) mp.DrawPath( mp.NextMission );
			if( mp.SubMission ) mp.DrawPath( mp.SubMission );
			mp.SetupMission(i, transform);
			v = MissionObj[i].transform.position;
			if( v.x < mapFieldRect.xMin ) mapFieldRect.xMin = v.x;
			if( v.x > mapFieldRect.xMax ) mapFieldRect.xMax = v.x;
			if( v.y < mapFieldRect.yMin ) mapFieldRect.yMin = v.y;
			if( v.y > mapFieldRect.yMax ) mapFieldRect.yMax = v.y;
		}

		// Runs only after every mission has its final position, since it reads MissionObj[0].
		SetMapMyCharStartGate();
		
		// Pads the box by 1 unit on each side. Setting x and y afterwards makes them hold the
		// center rather than the corner, which CreateField uses as the field position. Example:
		// missions spanning x from -2 to 3 pad to -3 to 4, giving x 0.5 and width 7.
		float ADD_SIZE = 1f;
		mapFieldRect.xMin -= ADD_SIZE;
		mapFieldRect.xMax += ADD_SIZE;
		mapFieldRect.yMin -= ADD_SIZE;
		mapFieldRect.yMax += ADD_SIZE;
		mapFieldRect.x = (mapFieldRect.xMin + mapFieldRect.xMax)*0.5f;
		mapFieldRect.y = (mapFieldRect.yMin + mapFieldRect.yMax)*0.5f;
		mapFieldRect.width = Mathf.Abs( mapFieldRect.xMax - mapFieldRect.xMin );
		mapFieldRect.height = Mathf.Abs( mapFieldRect.yMax - mapFieldRect.yMin );
		return mapFieldRect;
	}


	//スタート時に配置するマップマイキャラの位置を設定
	public void SetMapMyCharStartGate(){		//ワールドの初回開始時, 前回やったミッションカーソル位置に移動
		// Stands the character 0.24 below the Start with z a tenth of y, then snaps the camera to
		// it and starts the shop.
		Vector3 targetPos = transform.root.FindChild("Game/Map/MyChar").position;
		targetPos.x = MissionObj[0].transform.position.x;
		targetPos.y = MissionObj[0].transform.position.y-0.24f;
		targetPos.z = targetPos.y/10;
		transform.root.FindChild("Game/Map/MyChar").position = targetPos;
		transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>().StartSnapMyChar(true);
		transform.root.FindChild("Game/Map/Shop").GetComponent<Shop>().StartMapShop();
	}
		//ゴール地点から始める場合のマイキャラ位置を設定
	public void SetMapMyCharGoalGate(){		//ワールド開始時, ゴール地点へ
		Vector3 targetPos = transform.root.FindChild("Game/Map/MyChar").position;
		// Same as the start gate, but at the last mission, the Goal.
		int num = MissionObj.Length-1;
		targetPos.x = MissionObj[num].transform.position.x;
		targetPos.y = MissionObj[num].transform.position.y-0.24f;
		targetPos.z = targetPos.y/10;
		transform.root.FindChild("Game/Map/MyChar").position = targetPos;
		transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>().StartSnapMyChar(true);
		transform.root.FindChild("Game/Map/Shop").GetComponent<Shop>().StartMapShop();
	}

		//ミッションの配置座標設定
	private void SetPutPosition( Vector3 PrevPos, int idx ){
		// Each attempt turns the heading 30 to 120 degrees left or right at random and steps 1 to
		// 2 units from the previous mission. An attempt is rejected if it lands outside 90 percent
		// of FieldSize or within 0.9 of an earlier mission, and attempts repeat until one fits.
		bool fSet = false;
		int count = 0;
		while(!fSet){
			fSet = true;
			float limit = RandomRange(1f,2f);
			if(RandomRange(0,100) < 50){
				NextAngle = RandomRange(NextAngle-120, NextAngle-30);
			}else{
				NextAngle = RandomRange(NextAngle+30, NextAngle+120);
			}
			// After more than 10 tries, the step widens to 1 to 4 units and the heading is drawn
			// fresh from 0 to 359 by the int overload.
			if(count > 10){
				limit = RandomRange(1f,4f);
				NextAngle = RandomRange(0,360);
			}
			float angle_xy = NextAngle * Mathf.Deg2Rad;
			MissionObj[idx].transform.position = new Vector3( PrevPos.x+(limit*Mathf.Cos(angle_xy)), 
			                                                  PrevPos.y+(limit*Mathf.Sin(angle_xy)),
			                                                  0);
			Vector3 v = MissionObj[idx].transform.position;
			if( v.x > (FieldSize.x*0.9f) || v.x < (-FieldSize.x*0.9f) || v.y > (FieldSize.y*0.9f) || v.y < (-FieldSize.y*0.9f) ){
				fSet = false;
			}else if(fSet && (EnablePutMission(idx) == false)){
				fSet = false;
			}
			count++;
		}
	}
	//ミッション設定位置に被りはないか
	private bool EnablePutMission( int idx ){
		for( int i=0; i<idx; i++ ){
			// Compares x and y only, because the conversion to Vector2 drops z.
			float dis = Vector2.Distance( MissionObj[idx].transform.position, MissionObj[i].transform.position );
			if(dis < 0.9f) return false;		//とりあえず近すぎないかどうか
		}
		return true;
	}



	//ミッション名を指定し, 読み込み、名称の更正などを行ってから返す
	protected override GameObject PrepareMission( string missionName ){
		GameObject readObj;
		// On world 1 the Start loads the Town prefab. Other Starts and Goals load the prefab of
		// their own name, and numbered missions share the Mission prefab.
		if( missionName == "Start" || missionName == "Goal" ){
			if(main.CurrentWorld == 1 && missionName == "Start"){
				readObj = (GameObject)Instantiate(Resources.Load("Game/Map/World/Town"));
			}else{
				readObj = (GameObject)Instantiate(Resources.Load("Game/Map/World/"+missionName));
			}
		}else{
			readObj = (GameObject)Instantiate(Resources.Load("Game/Map/World/Mission"));
		}
		readObj.name = missionName;
		// Keeps the prefab's z while moving it to this object's local origin; the caller sets the
		// real x and y afterwards.
		float tempZ = readObj.transform.localPosition.z;
		readObj.transform.parent = transform;
		readObj.transform.localPosition = new Vector3( 0, 0, tempZ );
		
		return readObj;
	}
}
