/*
 * Builds a map page of world nodes or, if the page already exists, only redraws the icons and
 * numbers of its nodes, then sets the camera's scroll limits. Generation runs as a coroutine: fade
 * out, clear the old page, then place WorldNum nodes by random walks over a square occupancy grid.
 * Each placed node gets a climate from its height, decorative geography pieces tinted with that
 * climate's material, and one stripped map object per piece. currentNum, grid and WorldPageOffset
 * are shared across these steps, and the page root must exist before SetGrid runs because SetGrid
 * looks it up by name.
 */
using UnityEngine;
using System.Collections;

public class GenerateWorldMap : WorldMap
{
		/// <summary>
		/// Spacing between grid cells in local units; every position and limit below scales with
		/// it.
		/// </summary>
		const float WorldMapSize = 1f;
		[HideInInspector]
		public CLIMATE_TYPE CurrentClimate;
		[HideInInspector]
		public bool unuseFade;

		/// <summary>
		/// Count of nodes placed so far in the current generation; the SetGrid walks stop once it
		/// reaches WorldNum.
		/// </summary>
		int currentNum;
		/// <summary>
		/// Row-major occupancy, index y * GridWidth + x; a true cell is never reused, so every node
		/// has its own cell.
		/// </summary>
		bool[] grid;
		Vector2 WorldPageOffset;

		protected override void GenerateWorldMapAll ()
		{
				GridHeight = GetGridHeight (WorldNum);
				// Multiplying by 3 and then dividing by 3 leaves the value unchanged, so the grid
				// is square. For example, WorldNum 10 gives a 4x4 grid.
				GridWidth = GridHeight * 3 / 3;
				grid = new bool[GridWidth * GridHeight];
		
				// The seed is set from the page before any RandomRange call below.
				RandSeed = WorldPage;
				if (!transform.FindChild ("Map/" + WorldPage.ToString ())) {
						StartCoroutine (GenerateWorldMapAllProcess ());
				} else {
						foreach (Transform c in transform.FindChild("Map/" + WorldPage.ToString ())) {
								// Child names are the world numbers that SetGrid assigned, so they
								// parse back to ints here.
								DrawWorldInfo (c.gameObject, System.Convert.ToInt32 (c.name));
						}

						//WorldPage内にワールドMAPは1つだけなので、後でScrollCameraPositionする用にカラーだけ取っておく
						string strWorldMap = "Map/" + WorldPage.ToString () + "/" + main.CurrentWorld.ToString ();
						// This lookup needs a child named main.CurrentWorld on this page.
						CurrentClimate = transform.FindChild (strWorldMap).GetComponent<WorldMapBase> ().Climate;
				}

				//上限値と下限値をセット
				float addX = (10 - GridWidth  - 1) * WorldMapSize * 0.5f;
				// For GridWidth 4, addX is (10-4-1)*0.5 = 2.5, so the page shifts by up to ±2.5.
				WorldPageOffset.x = RandomRange (-addX, addX);
				float addY = (10 - GridHeight - 1) * WorldMapSize * 0.5f;
				WorldPageOffset.y = RandomRange (-addY, addY);

				//制限をかける
				LimitLeft   = -GridWidth  * WorldMapSize * 0.5f + WorldPageOffset.x - WorldMapSize * 0.5f;
				// With width 4 and offset 0, the limits are -2.5 and 2.5, which adds a half-cell
				// margin on each side of ±2.
				LimitRight  =  GridWidth  * WorldMapSize * 0.5f + WorldPageOffset.x + WorldMapSize * 0.5f;
				LimitBottom = -GridHeight * WorldMapSize * 0.5f + WorldPageOffset.y - WorldMapSize * 0.5f;
				LimitTop    =  GridHeight * WorldMapSize * 0.5f + WorldPageOffset.y + WorldMapSize * 0.5f;

				if (!scrCam)
						scrCam = transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ();
				scrCam.SetCameraLimit (LimitLeft, LimitRight, LimitTop, LimitBottom);
		}

		IEnumerator GenerateWorldMapAllProcess ()
		{
				isGenerating = true;
				// Waits roughly one frame before starting the fade.
				yield return new WaitForSeconds (Time.deltaTime);

				if (!unuseFade) {
						transform.root.FindChild ("UICameraPos/Fade").GetComponent<fade> ().StartFade (new Color (0, 0, 0, 0), Color.black, 0.5f, FADE_TYPE.FOREGROUND);
						yield return new WaitForSeconds (0.5f);
				}
				// unuseFade skips only a single fade-out; it is cleared on every run.
				unuseFade = false;

				transform.root.GetComponent<Utility> ().DestroyFolder (transform.FindChild ("Map"));
				//他にないと分かるまで繰り返す
				bool flg = false;
				// Destroy is deferred in Unity, so this polls each frame until only children named
				// "Map" remain before building the new root.
				while (!flg) {
						flg = true;
						foreach (Transform c in transform.FindChild("Map")) {
								if (c.name != "Map")
										flg = false;
						}
						yield return new WaitForSeconds (Time.deltaTime);
				}
		
				//ワールド父を作る
				GameObject g = (GameObject)Instantiate (Resources.Load ("Game/Map/WorldMapParts/WorldPageRoot"));
				g.name = WorldPage.ToString ();
				// SetGrid finds this root by the path "Map/" + WorldPage, so it must be parented
				// before the loop below.
				g.transform.parent = transform.FindChild ("Map");
				g.transform.localPosition = Vector3.zero;

				//ワールド生成
				currentNum = 0;
				// Each call starts a new walk from a random cell. Starts on occupied cells add
				// nothing, so the loop retries until WorldNum nodes exist.
				while (currentNum < WorldNum)
						SetGrid (RandomRange (0, GridWidth), RandomRange (0, GridHeight));
		
				transform.root.FindChild ("UICameraPos/Fade").GetComponent<fade> ().StartFade (new Color (0, 0, 0, 0), 0.5f, FADE_TYPE.FOREGROUND);
				isGenerating = false;
		
		
		}

		void SetGrid (int x, int y)
		{
				// A step off the grid ends that walk branch.
				if (x < 0 || x > GridWidth - 1 || y < 0 || y > GridHeight - 1)
						return;
		
				int current = y * GridWidth + x;
				Transform g = transform.FindChild ("Map/" + WorldPage.ToString ());
		
				// An occupied cell also ends the walk. The recursion depth can reach WorldNum.
				if (!grid [current] && currentNum < WorldNum) {
						currentNum ++;
						// Numbering starts at WorldMin. For example, with WorldMin 11 the first
						// placed node is named 11 and the third is named 13.
						int currentNumAdd = currentNum + WorldMin - 1;
						grid [current] = true;

						GameObject o = (GameObject)Instantiate (Resources.Load ("Game/Map/WorldMapParts/WorldMapBase"));
						o.name = currentNumAdd.ToString ();
						o.transform.parent = g;
						float wide = WorldMapSize * 0.25f;
						// The cell centre is x - GridWidth/2 plus the page offset, with up to
						// ±0.25 jitter. For example, x=0 in a 4-wide grid sits near -2.
						o.transform.localPosition = new Vector2 (x * WorldMapSize + RandomRange (-wide, wide) - GridWidth * 0.5f * WorldMapSize + WorldPageOffset.x, y * WorldMapSize + RandomRange (-wide, wide) - GridHeight * 0.5f * WorldMapSize + WorldPageOffset.y); 
						WorldMapBase w = o.GetComponent<WorldMapBase> ();
						// The climate depends on the node's local y after jitter, so that y must
						// be set first.
						w.Climate = SelectColorByY (o.transform.localPosition.y);
						if (main.CurrentWorld == currentNumAdd)
								CurrentClimate = w.Climate;

						GenerateWorldGeography (o.transform, (int)w.Climate);

						DrawWorldInfo (o, currentNumAdd);
			
			
						//次のマスにいく
						int next = RandomRange (0, 100);
						if (next < 25)
								SetGrid (x + 1, y);
						else if (next < 50)
								SetGrid (x - 1, y);
						else if (next < 75)
								SetGrid (x, y + 1);
						else
								SetGrid (x, y - 1);
			
				}
		}

		int GetGridHeight (int WorldNum)
		{
				int i = 1;
				// Returns the smallest i where 80% of i*i, with integer division, reaches
				// WorldNum. For WorldNum 10: i=3 gives 7, and i=4 gives 12, so the result is 4.
				while (((i * (i * 3 / 3)) * 8 / 10) < WorldNum)
						i++;
				return i;
		}

		void DrawWorldInfo (GameObject g, int world)
		{
				// Worlds below UnlockedWorld show as cleared, the one equal to it shows as
				// unlocked, and later worlds show as neither.
				if (world < main.UnlockedWorld) {
						//クリア済
						g.transform.FindChild ("Icon/Icon").GetComponent<Animator> ().SetBool ("Clear", true);
						g.transform.FindChild ("Icon/Icon").GetComponent<Animator> ().SetBool ("Unlock", false);
				} else if (world == main.UnlockedWorld) {
						//未クリアだが解放済
						g.transform.FindChild ("Icon/Icon").GetComponent<Animator> ().SetBool ("Clear", false);
						g.transform.FindChild ("Icon/Icon").GetComponent<Animator> ().SetBool ("Unlock", true);
				} else {
						//未解放
						g.transform.FindChild ("Icon/Icon").GetComponent<Animator> ().SetBool ("Clear", false);
						g.transform.FindChild ("Icon/Icon").GetComponent<Animator> ().SetBool ("Unlock", false);
				}					
		
				g.transform.FindChild ("Num").GetComponent<DrawNumber> ().DrawNumSprite (world);
		}

		//乱数決めます
		CLIMATE_TYPE SelectColorByY (float y)
		{
				// One number is drawn per call, whatever band y falls in. Within a band the
				// thresholds add up; for y=2, rand 0–9 gives RAINFOREST, 10–19 ROCK, 20–29 WATER
				// and the rest GRASS.
				int rand = RandomRange (0, 100);
				//極点
				if (y > 4.5f || y < -4.5f) {	//-4.5, 4.5
						//雪　10% 極地
						if (rand < 10)
								return CLIMATE_TYPE.SNOW;
						return CLIMATE_TYPE.POLAR;
				} else if (y > 4f || y < -3.5f) {	//4,-3.5
						//タイガ20% ロック10% 雪70%
						if (rand < 20)
								return CLIMATE_TYPE.TAIGA;
						if (rand < 30)
								return CLIMATE_TYPE.ROCK;
						return CLIMATE_TYPE.SNOW;//70
				} else if (y > 3.5f) {			//3.5
						//水10% 湿地20% 雪10% タイガ60%
						if (rand < 10)
								return CLIMATE_TYPE.WATER;
						if (rand < 30)
								return CLIMATE_TYPE.SWAMP;
						if (rand < 40)
								return CLIMATE_TYPE.SNOW;
						return CLIMATE_TYPE.TAIGA;	//60
				} else if (y > 2.5f) {			//2.5
						//湿地10% 草10% ロック10% レイン70
						if (rand < 10)
								return CLIMATE_TYPE.SWAMP;
						if (rand < 20)
								return CLIMATE_TYPE.GRASS;
						if (rand < 30)
								return CLIMATE_TYPE.ROCK;
						return CLIMATE_TYPE.RAINFOREST;//70
				} else if (y > 1.5f) {			//1.5
						//レイン10% ロック10% 水10% 草70
						if (rand < 10)
								return CLIMATE_TYPE.RAINFOREST;
						if (rand < 20)
								return CLIMATE_TYPE.ROCK;
						if (rand < 30)
								return CLIMATE_TYPE.WATER;
						return CLIMATE_TYPE.GRASS;	//70
				} else if (y > 0.5f) {	//0.5
						//砂10% ロック20% サバンナ
						if (rand < 10)
								return CLIMATE_TYPE.SAND;
						if (rand < 30)
								return CLIMATE_TYPE.ROCK;
						return CLIMATE_TYPE.SAVANNA;//70
				} else if (y > -0.5f) {	//-0.5
						//水5% サバンナ10% 砂
						if (rand < 5)
								return CLIMATE_TYPE.WATER;
						if (rand < 15)
								return CLIMATE_TYPE.SAVANNA;
						return CLIMATE_TYPE.SAND;//85				
				} else if (y > -1.5f) {	//-1.5
						//レイン5% 砂15% ロック20% サバンナ
						if (rand < 5)
								return CLIMATE_TYPE.RAINFOREST;
						if (rand < 20)
								return CLIMATE_TYPE.SAND;
						if (rand < 40)
								return CLIMATE_TYPE.ROCK;

						return CLIMATE_TYPE.SAVANNA;//60
				} else if (y > -2.5f) {	//-2.5
						//水10、湿地10、ロック10、サバンナ10 砂10 草
						if (rand < 10)
								return CLIMATE_TYPE.WATER;
						if (rand < 20)
								return CLIMATE_TYPE.SWAMP;
						if (rand < 30)
								return CLIMATE_TYPE.ROCK;
						if (rand < 40)
								return CLIMATE_TYPE.SAVANNA;
						if (rand < 50)
								return CLIMATE_TYPE.SAND;
						
						return CLIMATE_TYPE.GRASS;	//50
				} else if (y > -3.5f) {	//-3.5
						//草10%、サバンナ10%、湿地20%　レイン 60
						if (rand < 10)
								return CLIMATE_TYPE.GRASS;
						if (rand < 20)
								return CLIMATE_TYPE.SAVANNA;
						if (rand < 40)
								return CLIMATE_TYPE.SWAMP;
						return CLIMATE_TYPE.RAINFOREST;//60
				} else if (y > -4.5f) {	//-4.5
						//レイン5% ロック15、湿地10、雪
						if (rand < 5)
								return CLIMATE_TYPE.RAINFOREST;
						if (rand < 20)
								return CLIMATE_TYPE.ROCK;
						if (rand < 30)
								return CLIMATE_TYPE.SWAMP;
						return CLIMATE_TYPE.SNOW;	//70
				}
		
				return CLIMATE_TYPE.GRASS;

		}

		void GenerateWorldGeography (Transform parent, int colorNum)
		{
				// This draw sets how many pieces are placed around the node, one in each equal
				// sector of the circle.
				int i = RandomRange (3, 6);
				float wide = 0.1f;
				float angle = 0;
				float splitAngle = 360f / i;
				// The climate's int value indexes this materials array, so the material order must
				// follow the CLIMATE_TYPE order.
				Material climateMat = transform.root.FindChild ("Game/Map").GetComponent<MeshRenderer> ().materials [colorNum];
		
				for (int num = 0; num < i; num++) {
						string objnames = "parts" + RandomRange (0, 14);
						GameObject o = (GameObject)Instantiate (Resources.Load ("Game/Map/WorldMapParts/" + objnames));
						o.name = num.ToString ();
						o.transform.parent = parent;
						wide = RandomRange (0.1f, 0.5f);
						// Angles stay 20° short of the sector's end so neighbouring pieces keep
						// apart. For example, with 4 pieces, piece 1 falls between 90° and 160°.
						angle = RandomRange (splitAngle * num, splitAngle * (num + 1) - 20) * Mathf.Deg2Rad;
						o.transform.localPosition = new Vector3 (wide * Mathf.Cos (angle), wide * Mathf.Sin (angle), 0.1f);
						// Rotations are whole quarter turns.
						o.transform.rotation = Quaternion.AngleAxis (RandomRange (0, 4) * 90, Vector3.forward);
						Vector3 scale = new Vector3 (RandomRange (4f, 6f), RandomRange (4f, 6f), o.transform.localScale.z);
						o.transform.localScale = scale;
						o.GetComponent<SpriteRenderer> ().material = climateMat;

						//障害物作る
						GenerateMapObj (o.transform, colorNum);
				}	
			

		}
	
		void GenerateMapObj (Transform parent, int ClimateNum)
		{
				string[] list = transform.root.FindChild ("Game/Map").GetComponent<MapResource> ().GetMapObjName ((CLIMATE_TYPE)ClimateNum);
				string objName = string.Empty;
				// Empty names and names starting with "Lake" or "Swamp" are redrawn. The list
				// needs at least one other name for the loop to end.
				while (objName == string.Empty) {
						objName = list [RandomRange (0, list.Length)];
						if (objName.Length >= 4)
								if (objName.Substring (0, 4) == "Lake" || objName.StartsWith ("Swamp"))
										objName = string.Empty;
				}
				GameObject g = (GameObject)Instantiate (Resources.Load ("Game/Map/Parts/" + objName));
				g.name = objName;
				g.transform.parent = parent;
				Vector3 pos = Vector3.zero;
				// Depth comes from the difference between the piece's y and its parent's y, scaled
				// by 0.1 and shifted by -0.1.
				pos.z = (parent.localPosition.y - parent.parent.localPosition.y) * 0.1f - 0.1f;
				g.transform.localPosition = pos;
				g.transform.localScale = Vector3.one * 0.2f;

				//当り判定削除
				Destroy (g.GetComponent<BoxCollider2D> ());
				Destroy (g.GetComponent<MapObjParts> ());
				Destroy (g.GetComponent<Rigidbody2D> ());
		}
}

/// <summary>
/// The int values run from POLAR=0 to WATER=9 and are used directly as material indices in
/// GenerateWorldGeography.
/// </summary>
public enum CLIMATE_TYPE : int {
	POLAR,
	SNOW,
	TAIGA,
	RAINFOREST,
	SAVANNA,
	SAND,
	ROCK,
	SWAMP,
	GRASS,
	WATER
}
