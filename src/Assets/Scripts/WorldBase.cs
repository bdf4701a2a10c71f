/*
 * Generates a world map's field from the current world number. StartWorld launches the CreateField
 * coroutine, or defers it to the next Update while the parent object is inactive. CreateField
 * calls the subclass hooks in order, SetResourceByClimate and then CreateMission, and resizes the
 * Field to the returned box before scattering scenery and clouds. RandomRange reseeds Unity's
 * global generator on each call from a counter derived from the world number, so one world gives
 * the same layout every time. Clouds alone use a clock-based seed.
 */
using UnityEngine;
using System;
using System.Collections;

public abstract class WorldBase : MonoBehaviour {
	public					bool				UserSettingClimate;
	public CLIMATE_TYPE Climate = CLIMATE_TYPE.RAINFOREST;
	/// <summary>
	/// Counter behind RandomRange, reset to a multiple of the world number at each stage of
	/// CreateField.
	/// </summary>
	private					int					RandSeed;
	private					Transform			WorldParent;
	/// <summary>
	/// Starts as the Field's original scale, which serves as the placement bounds for
	/// CreateMission, and holds the fitted size afterwards.
	/// </summary>
	protected Vector2 FieldSize;

	[HideInInspector]	public	int	MissionNum;
	[HideInInspector]	public	GameObject[]	MissionObj;
	[HideInInspector]	public	string				PathColorName = "Yellow";
	protected int CloudNum = 10;
    [HideInInspector]	public	string[]			MapObjName = new string[] { "Grass1", "Tree1", "Rock1", "Lake1", "" };
    protected int MapObjTotalNum = 30;
	
	/// <summary>
	/// Set when StartWorld runs while the parent is inactive; Update then starts CreateField once
	/// and clears it.
	/// </summary>
	private bool CoroutineReserved;

	protected abstract void SetResourceByClimate();
	protected abstract Rect CreateMission();
	protected abstract GameObject PrepareMission( string missionName );



	//Start, Resume含め, ワールド開始時に
	public void StartWorld(Transform t, CLIMATE_TYPE clm) {
		WorldParent = t;
		if (!UserSettingClimate) {
			Climate = clm;
		}
		// Unity cannot start a coroutine on an inactive object, so the start waits for Update.
		if (!transform.parent.gameObject.activeSelf) {
			CoroutineReserved = true;
		}else {
			StartCoroutine(CreateField());
		}
	}



	private void Update () {
		if (CoroutineReserved) {
			StartCoroutine( CreateField() );
			CoroutineReserved = false;
		}
	}


	//マップフィールドを生成する
	private IEnumerator CreateField(){
		// Seed for the mission layout. Scenery later uses CurrentWorld*11, so the two stages draw
		// different sequences.
		RandSeed = main.CurrentWorld * 17;

		//マップフィールドを作成, 位置決め
		Transform fld = transform.FindChild("Field");
		FieldSize = fld.localScale;

		//ワールドに含まれるオブジェクトの定義を行う
		SetResourceByClimate();
		// CreateMission reads FieldSize as its bounds, so FieldSize is set before this call.
		Rect fieldRect = CreateMission();
		Vector3 v = fld.localScale;
		v.x = fieldRect.width;
		v.y = fieldRect.height;
		fld.localScale = v;
		v = fld.localPosition;
		v.x = fieldRect.x;
		v.y = fieldRect.y;
		fld.localPosition = v;
		FieldSize = fld.localScale;

		GameCameraMap scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
		scrCam.centerPos = fld.position;
		transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>().StartGameCameraMap();

		// The climate's enum value indexes the Map's materials, so their order must match the
		// enum.
		transform.FindChild("Field/BG").GetComponent<MeshRenderer>().material = transform.root.FindChild("Game/Map").GetComponent<MeshRenderer>().materials[(int)Climate];




		//マップオブジェクトを生成, ランダムシード変更
		RandSeed = main.CurrentWorld * 11;
		Transform mapObj = transform.FindChild("MapObj");
		Vector3 pos = mapObj.position;
		float childZpos = pos.z;
		mapObj.position = new Vector3( fld.position.x, fld.position.y, childZpos );

		//水を描く
		if( MapObjName[MapObjName.Length-1] != "" ){
			// The last MapObjName entry is scattered once over the whole field as water, before
			// the other scenery.
			GenerateMapObj( MapObjName[MapObjName.Length-1], fld.position.x, fld.position.y, FieldSize.x*0.5f, FieldSize.y*0.5f );
		}
		//各象限に１ずつ, 木を最初に設置
		int num = MapObjTotalNum / 4;
		Vector2 quarterSize = FieldSize * 0.25f;
		GeneratePreProcess( fld.position.x-quarterSize.x, fld.position.y-quarterSize.y, num );
		GeneratePreProcess( fld.position.x+quarterSize.x, fld.position.y-quarterSize.y, num );
		GeneratePreProcess( fld.position.x-quarterSize.x, fld.position.y+quarterSize.y, num );
		GeneratePreProcess( fld.position.x+quarterSize.x, fld.position.y+quarterSize.y, num );


		// Clouds take a clock-based seed so they differ on each visit, and the layout seed is
		// restored afterwards.
		int tempSeed = UnityEngine.Random.seed;
		DateTime thisTime = DateTime.Now;
		UnityEngine.Random.seed = (int)thisTime.Ticks;
		//雲を描く
		Transform CloudParent = transform.FindChild("MapObj/Cloud");
		for( int i=0; i<CloudNum; i++ ){
			string layPrefab = "Game/Map/Parts/Cloud";
			int val = UnityEngine.Random.Range(1,7);
			GameObject cloud = (GameObject)Instantiate( Resources.Load(layPrefab+val.ToString()) );
			cloud.name = "Cloud";
			cloud.transform.parent = CloudParent;
			cloud.GetComponent<MapCloud>().StartMapCloud( FieldSize.x, FieldSize.y*0.5f );
		}
		UnityEngine.Random.seed = tempSeed;

		//コライダー他、範囲判定が広いと処理が遅くなるのを除去
		yield return new WaitForSeconds(Time.deltaTime);
		foreach (Transform obj in transform.FindChild("MapObj")) {
			if (obj.GetComponent<BoxCollider2D>()) {
				Destroy(obj.GetComponent<BoxCollider2D>());
			}
			if (obj.GetComponent<Rigidbody2D>()) {
				Destroy(obj.GetComponent<Rigidbody2D>());
			}
		}

		foreach (Transform worldChild in transform) {
			if (worldChild.FindChild("Path")) {
				foreach (Transform pathMissionChild in worldChild.FindChild("Path")) {
					if (pathMissionChild.GetComponent<BoxCollider2D>()) {
						Destroy(pathMissionChild.GetComponent<BoxCollider2D>());
					}
					if (pathMissionChild.GetComponent<Rigidbody2D>()) {
						Destroy(pathMissionChild.GetComponent<Rigidbody2D>());
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes num weighted picks around (x, y); index 4, the water entry, is never picked here.
	/// </summary>
	private void GeneratePreProcess( float x, float y , int num ){
		for( int i=0; i<num; i++ ){
			int val = SelectObj();
			if( MapObjName[val] != "" ){
				GenerateMapObj( MapObjName[val], x, y, FieldSize.x*0.5f, FieldSize.y*0.5f );
			}
		}
	}



	//オブジェクトを任意ポジションに生成
	public void GenerateMapObj( string partsName, float x, float y, float width, float height ){
		GameObject mapParts = (GameObject)Instantiate( Resources.Load("Game/Map/Parts/"+partsName) );
		mapParts.name = partsName;
		float tempZ = mapParts.transform.localPosition.z;
		// Scenery is parented to WorldParent from StartWorld, not to this object.
		mapParts.transform.parent = WorldParent;
		Vector3 pos = mapParts.transform.position;
		// rsx splits the spread between the axes, so |px|/width + |py|/height never exceeds 1 and
		// objects fall inside a diamond around (x, y) rather than a rectangle.
		float rsx = RandomRange( 0, 1.0f );
		float px = RandomRange(-width*rsx, width*rsx );
		rsx = 1.0f - rsx;
		float py = RandomRange(-height*rsx, height*rsx );
		pos.x = px + x;
		pos.y = py + y;
		// z follows y, so depth order tracks vertical position, offset by the prefab's own z.
		pos.z = (pos.y / 10) + tempZ;

		mapParts.transform.position = pos;
	}


	private int SelectObj(){
		// Values 0 to 99 map by weight: 0 to 4 give index 3 (5 percent), 5 to 14 give index 2
		// (10), 15 to 44 give index 1 (30) and the rest give index 0 (55).
		int rnd = RandomRange(0,100);
		if( rnd < 5 ) return 3;
		if( rnd < 15 ) return 2;
		if( rnd < 45 ) return 1;
		return 0;
	}



	protected float RandomRange( float min, float max ){
		// Reseeding from a counter on every call makes each result depend only on the start seed
		// and the call order. World 2 starts the layout at 34, so the first float call uses seed
		// 47.
		RandSeed += 13;
		UnityEngine.Random.seed = RandSeed;
		return ( UnityEngine.Random.Range ( min, max ) );
	}

	protected int RandomRange( int min, int max ){
		// Steps by 23 rather than 13, so mixed int and float calls still follow one fixed seed
		// sequence. The int max is exclusive.
		RandSeed += 23;
		UnityEngine.Random.seed = RandSeed;
		return ( UnityEngine.Random.Range ( min, max ) );
	}
}
