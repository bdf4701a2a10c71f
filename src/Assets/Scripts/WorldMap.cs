/*
 * Runs a paged world-selection map. WorldMapProcess is a per-frame coroutine loop: StartWorldMap
 * hides the normal map UI and builds the page holding the current world. The loop then reacts to
 * taps on buttons (step one world, one page or ten pages, focus on your own or the newest world)
 * and on world nodes tagged "Mission". It ends on Back, Android Escape or a finished warp, each
 * calling EndWorldMap. Page n holds 9+n worlds, capped at 100, and all page and world arithmetic
 * derives from that. Building is left to the overridable GenerateWorldMapAll, after which JumpType
 * picks the world the camera snaps to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMap : MonoBehaviour {
	
	public Color BGColor;
	[HideInInspector]
	public bool isGenerating = false;
	
	protected float LimitLeft;
	protected float LimitRight;
	protected float LimitTop;
	protected float LimitBottom;
	protected int GridWidth = 20;
	protected int GridHeight = 10;
	
	protected int WorldMax;
	protected int WorldMin;
	
	protected int WorldPage = 1;
	/// <summary>
	/// Size of page 1, also the page jump for NextM and PrevM, and the unlocked-world threshold for
	/// showing Control2.
	/// </summary>
	private const int InitialWorldNum = 10;
	protected int WorldNum = 100;

	/// <summary>
	/// Set by SelectWorld after a warp so the main loop closes the map; cleared in EndWorldMap.
	/// </summary>
	private bool CloseAfterWarpWorld = false;
	
	/// <summary>
	/// World the camera last snapped to or was asked to; Next and Prev step from it.
	/// </summary>
	private int CurrentFocus;

	protected int RandSeed;
	/// <summary>
	/// Read once a page finishes building, to choose the snap target; MYCHAR_WARP also makes
	/// StartSnap's second argument true.
	/// </summary>
	private JUMP_WORLD_PAGE_TYPE JumpType;
	
	protected GameCameraMap scrCam;
	protected Animation ButtonPrev;
	protected Animation ButtonNext;
	protected Animation ButtonMyChar;
	protected Animation ButtonWorld;
	protected Animation ButtonPrevS;
	protected Animation ButtonPrevM;
	protected Animation ButtonNextS;
	protected Animation ButtonNextM;
	
	private enum JUMP_WORLD_PAGE_TYPE {
		MYCHAR = 0,
		UNLOCK = 1,
		MIN = 2,
		MAX = 3,
		MYCHAR_WARP = 4,
	}
	
	#region world map main

	public IEnumerator WorldMapProcess()
	{
		
		StartWorldMap();
		
		Utility scrUtil = transform.root.GetComponent<Utility>();
		
		// With 15 worlds unlocked, page 1 holds 1–10 and page 2 holds 11–21, so PageMax is 2 and
		// Next may focus up to world 21.
		int PageMax = GetWorldPageNumFromWorldNum(main.UnlockedWorld);
		int CurrentMax = GetWorldMaxInWorldPage(PageMax);
		
		
		// Seconds before another tap is accepted; each handled tap sets it to 1, and some branches
		// clear it.
		float inputLockTime = 0;
		while(true){
			if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
				EndWorldMap();
				yield break;
			}
			
			if(inputLockTime>0){
				inputLockTime -= Time.deltaTime;
				if(inputLockTime<0){
					inputLockTime=0;
				}
			}
			if(input.isTap && input.FirstHit && inputLockTime<=0){
				// Each tap defaults to snapping to a rebuilt page's first world unless a case
				// below overrides it.
				JumpType = JUMP_WORLD_PAGE_TYPE.MIN;
				inputLockTime = 1f;
				switch(input.FirstHit.collider.gameObject.name)
				{
				case "Back":
					EndWorldMap();
					yield break;
					
				case "MyCharFocus":
					ButtonMyChar.Play();
					JumpType = JUMP_WORLD_PAGE_TYPE.MYCHAR;
					SnapWorld(main.CurrentWorld);
					break;
				case "NewWorldFocus":
					ButtonWorld.Play();
					JumpType = JUMP_WORLD_PAGE_TYPE.UNLOCK;
					SnapWorld(main.UnlockedWorld);
					break;
					
				case "Next":
					ButtonNext.Play();
					if(CurrentFocus >= CurrentMax){
						scrUtil.PopupEffect(input.FirstHit.collider.gameObject.transform, "Nothing");
					}else{
						CurrentFocus ++;
						// The lock is cleared only while the new focus stays below WorldMax, so
						// stepping onto or past the page end keeps the one-second lock.
						if(CurrentFocus < WorldMax){
							inputLockTime = 0;
						}
						SnapWorld(CurrentFocus);
					}
					break;
					
				case "Prev":
					ButtonPrev.Play();
					if(CurrentFocus <= 1){
						scrUtil.PopupEffect(input.FirstHit.collider.gameObject.transform, "Nothing");
					}else{
						CurrentFocus --;
						if(CurrentFocus > WorldMin){
							inputLockTime = 0;
						}
						// If stepping back rebuilds the previous page, the camera lands on that
						// page's last world.
						JumpType = JUMP_WORLD_PAGE_TYPE.MAX;
						SnapWorld(CurrentFocus);
					}
					break;
					
				case "NextS":
					ButtonNextS.Play();
					if(WorldPage >= PageMax){
						scrUtil.PopupEffect(input.FirstHit.collider.gameObject.transform, "Nothing");
					}else{
						WorldPage ++;
						GenerateWorldMapPageByPage(WorldPage);
					}
					break;
			
				case "NextM":
					ButtonNextM.Play();
					if(WorldPage >= PageMax){
						scrUtil.PopupEffect(input.FirstHit.collider.gameObject.transform, "Nothing");
					}else{
						// Jumps ten pages and clamps to the last unlocked page; PrevM below clamps
						// to page 1 the same way.
						WorldPage += InitialWorldNum;
						if(WorldPage > PageMax){
							WorldPage = PageMax;
						}
						GenerateWorldMapPageByPage(WorldPage);
					}
					break;
	
				case "PrevS":					
					ButtonPrevS.Play();
					if(WorldPage <= 1){
						scrUtil.PopupEffect(input.FirstHit.collider.gameObject.transform, "Nothing");
					}else{
						WorldPage --;
						JumpType = JUMP_WORLD_PAGE_TYPE.MAX;
						GenerateWorldMapPageByPage(WorldPage);
					}
					break;
			
				case "PrevM":					
					ButtonPrevM.Play();
					if(WorldPage <= 1){
						scrUtil.PopupEffect(input.FirstHit.collider.gameObject.transform, "Nothing");
					}else{
						WorldPage -= InitialWorldNum;
						JumpType = JUMP_WORLD_PAGE_TYPE.MAX;
						if(WorldPage <= 0){
							WorldPage = 1;
						}
						GenerateWorldMapPageByPage(WorldPage);
					}
					break;
				}	
			}
			else if(input.isTap && input.FirstHitGame && inputLockTime<=0){
				JumpType = JUMP_WORLD_PAGE_TYPE.MIN;
				inputLockTime = 1f;
	
				if(input.FirstHitGame.collider.tag == "Mission"){
					// Node names are world numbers; a non-numeric name makes Convert throw.
					int tapNum = System.Convert.ToInt32(input.FirstHitGame.collider.gameObject.name);
					if(tapNum > main.UnlockedWorld){
						scrUtil.PopupEffect(input.FirstHitGame.collider.gameObject.transform, "Cannot");
					}else{
						// Camera dialog mode and the hidden Zoom object last only while the
						// selection runs.
						scrCam.isDialog = true;
						transform.FindChild("Zoom").gameObject.SetActive(false);
						yield return StartCoroutine(SelectWorld(input.FirstHitGame.collider.gameObject));
						scrCam.isDialog = false;
						transform.FindChild("Zoom").gameObject.SetActive(true);	
						if(CloseAfterWarpWorld){
							EndWorldMap();
							yield break;
						}
					}
				}
			}			
			yield return null;
		}
	}
	/// <summary>
	/// Snaps to the chosen world and shows "Go". The next fresh tap on "Go" warps there: it sets
	/// CurrentWorld, builds the world with the node's climate, saves, fades to black and waits one
	/// second. Any other tap or Escape cancels, and "Go" is hidden either way.
	/// </summary>
	private IEnumerator SelectWorld(GameObject world)
	{
		
		SnapWorld(System.Convert.ToInt32(world.name));
		transform.FindChild("Go").gameObject.SetActive(true);
		
		// Waits for the selecting tap to end so it is not read as the answer.
		while(input.isTap){
			yield return null;
		}
		
		while(true){
			if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
				break;
			}
			
			if(input.isTap){
				if(input.FirstHit && input.FirstHit.collider.name == "Go"){

					main.CurrentWorld = System.Convert.ToInt32(world.name);
															
					CLIMATE_TYPE clm = world.GetComponent<WorldMapBase>().Climate;
					Map scrMap = transform.root.FindChild("Game/Map").GetComponent<Map>();
					yield return StartCoroutine(scrMap.GenerateWorld(world.name, clm));

					transform.root.GetComponent<save>().SaveData();
					CloseAfterWarpWorld = true;
					transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,1), 0.5f, FADE_TYPE.FOREGROUND);					
					yield return new WaitForSeconds(1);
					break;
				}else{
					break;
				}
			}
			yield return null;
		}
		transform.FindChild("Go").gameObject.SetActive(false);
	}

	#endregion

	#region world map generate
	
	/// <summary>
	/// Nodes live at "Map/&lt;page&gt;/&lt;world&gt;". If the node exists, the camera snaps now;
	/// otherwise its page is built and the snap happens afterwards through JumpType. CurrentFocus
	/// is set first, so it holds the requested world in both cases.
	/// </summary>
	private void SnapWorld(int world)
	{
		int wp = GetWorldPageNumFromWorldNum(world);
		
		string mapName = "Map/"+wp.ToString()+"/"+world.ToString();
		
		CurrentFocus = world;
		if(transform.FindChild(mapName)){
			if(!scrCam){
				scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
			}
			if(JumpType == JUMP_WORLD_PAGE_TYPE.MYCHAR_WARP){
				scrCam.StartSnap(transform.FindChild(mapName).position, true);
			}else{
				scrCam.StartSnap(transform.FindChild(mapName).position, false);
			}
		}else{
			Debug.Log("generate jump  world:"+world+" wp:"+wp+" name:"+mapName);
			GenerateWorldMapPageByPage(wp);
		}
	}
	
	/// <summary>
	/// Caches the button animations, hides the normal map UI, sprites and counters, and marks
	/// achievement entry 221 achieved on each opening. It shows Control2 only when more than ten
	/// worlds are unlocked, centres UICameraPos on x and moves the camera to CameraPos. Then it
	/// builds the current world's page with a warp-style snap.
	/// </summary>
	private void StartWorldMap()
	{
		main.isDialog = true;
		transform.root.FindChild("Menu/Achieve/AchieveList/221").GetComponent<AchiList>().Achieved();

		ButtonPrev = transform.FindChild("Control/Prev").GetComponent<Animation>();
		ButtonNext = transform.FindChild("Control/Next").GetComponent<Animation>();
		ButtonMyChar = transform.FindChild("Control/MyCharFocus").GetComponent<Animation>();
		ButtonWorld = transform.FindChild("Control/NewWorldFocus").GetComponent<Animation>();
		
		ButtonPrevS = transform.FindChild("Control2/PrevS").GetComponent<Animation>();
		ButtonPrevM = transform.FindChild("Control2/PrevM").GetComponent<Animation>();
		ButtonNextS = transform.FindChild("Control2/NextS").GetComponent<Animation>();
		ButtonNextM = transform.FindChild("Control2/NextM").GetComponent<Animation>();
		
		gameObject.SetActive(true);
		Utility scrUtil = transform.root.GetComponent<Utility>();
		scrUtil.SetActiveInChildren(transform.root.FindChild("UICameraPos/UI/Map/MenuList"), null, false);
		transform.root.FindChild("Game/Map/World").gameObject.SetActive(false);
		scrUtil.SetActiveInChildren(transform.root.FindChild("UICameraPos/UI/Map"), new string[]{"MenuList"}, false);
		transform.root.FindChild("UICameraPos/UI/Level").gameObject.SetActive(false);
		transform.root.FindChild("UICameraPos/UI/Coin").gameObject.SetActive(false);
		transform.root.FindChild("UICameraPos/UI/Candy").gameObject.SetActive(false);
		
		if(main.UnlockedWorld > InitialWorldNum){
			transform.root.FindChild("UICameraPos/UI/WorldMap/Control2").gameObject.SetActive(true); 
		}else{
			transform.root.FindChild("UICameraPos/UI/WorldMap/Control2").gameObject.SetActive(false); 
		}
		
		
		transform.root.FindChild("Game/Map/MyChar/1").GetComponent<SpriteRenderer>().enabled = false;
		transform.root.FindChild("Game/Map/Shop/1").GetComponent<SpriteRenderer>().enabled = false;
		
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0.1f,0.3f,0.7f,0),0.2f, FADE_TYPE.SHOP_BG);
		
		Vector3 p = transform.root.FindChild("UICameraPos").position; p.x = 0;
		transform.root.FindChild("UICameraPos").position = p;

		if(!scrCam){
				scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
		}
		transform.root.FindChild("GameCameraPos").position = transform.FindChild("CameraPos").position;
		JumpType = JUMP_WORLD_PAGE_TYPE.MYCHAR_WARP;	
		transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>().backgroundColor  = BGColor;
		
		GetComponent<GenerateWorldMap>().unuseFade = true; 
		GenerateWorldMapPageByWorld(main.CurrentWorld);
	}

	/// <summary>
	/// Converts a world to its page and builds that page.
	/// </summary>
	public void GenerateWorldMapPageByWorld(int world)
	{
		WorldPage = GetWorldPageNumFromWorldNum(world);
		GenerateWorldMapPageByPage(WorldPage);
	}
	
	/// <summary>
	/// Empty here; WaitForGenerateWorldMapAll polls isGenerating after calling it, so an override
	/// that builds over several frames must keep that flag true until done.
	/// </summary>
	protected virtual void GenerateWorldMapAll()
	{

	}
	/// <summary>
	/// Sets the page bounds before building, because the later snap and label drawing read WorldMin
	/// and WorldMax.
	/// </summary>
	private void GenerateWorldMapPageByPage(int page)
	{	
		WorldPage = page;
		WorldNum = GetWorldNumInWorldPage(page);			
		WorldMax = GetWorldMaxInWorldPage(page);			
		WorldMin = GetWorldMinInWorldPage(page);
		
		StartCoroutine(WaitForGenerateWorldMapAll(page));
	}

	private IEnumerator WaitForGenerateWorldMapAll(int page)
	{
		GenerateWorldMapAll();
		
		while(isGenerating){
			yield return null;
		}
		
		// The player marker is placed only when the current world is on this page; an existing
		// marker is reused, otherwise one is loaded and parented under Map.
		int wp = GetWorldPageNumFromWorldNum(main.CurrentWorld);
		if(wp == page){
			GameObject g;
			if(!transform.FindChild("Map/MyChar")){
				g = (GameObject)Instantiate(Resources.Load("Game/Map/WorldMapParts/MyChar"));
				g.name = "MyChar";
				g.transform.parent = transform.FindChild("Map");
			}else{
				g = transform.FindChild("Map/MyChar").gameObject;
			}
			string mapName = "Map/"+wp.ToString()+"/"+main.CurrentWorld.ToString();
			g.transform.position = new Vector3(0, 0.16f, -1.36f) + transform.FindChild(mapName).position;
		}
		
		switch(JumpType){
		case JUMP_WORLD_PAGE_TYPE.MYCHAR:
		case JUMP_WORLD_PAGE_TYPE.MYCHAR_WARP:
			SnapWorld(main.CurrentWorld);
			break;
		case JUMP_WORLD_PAGE_TYPE.UNLOCK:
			SnapWorld(main.UnlockedWorld);
			break;
		case JUMP_WORLD_PAGE_TYPE.MAX:
			SnapWorld(WorldMax);
			break;
		default:
			SnapWorld(WorldMin);
			break;
		}
		
		DrawWorldNum();
	}

	#endregion
		
	#region world number
		
	/// <summary>
	/// Linear search for the smallest page whose running total reaches worldnum: world 11 gives
	/// page 1 (max 10), then page 2 (max 21), so 2. Values of 10 or less give page 1.
	/// </summary>
	private int GetWorldPageNumFromWorldNum(int worldnum)
	{
		int pagenum;
		for(pagenum = 1 ; GetWorldMaxInWorldPage(pagenum) < worldnum ; pagenum ++){}
		
		return (pagenum);
	}
	
	/// <summary>
	/// Page n holds 9+n worlds, reaching the cap of 100 at page 91.
	/// </summary>
	private int GetWorldNumInWorldPage(int pageNum)
	{
		int num = InitialWorldNum+pageNum-1;
		
		if(num > 100){
			num = 100;
		}
		return(num);
	}
	
	/// <summary>
	/// Running total of page sizes; page 3 gives 10+11+12 = 33.
	/// </summary>
	private int GetWorldMaxInWorldPage(int pageNum)
	{
		int max = 0;
		
		for(int page=1;page<=pageNum;page ++)
		{
			max += GetWorldNumInWorldPage(page);
		}
		
		return (max);
	}
	
	/// <summary>
	/// First world of a page; page 2 gives 21-11+1 = 11.
	/// </summary>
	private int GetWorldMinInWorldPage(int pageNum)
	{
		int min = GetWorldMaxInWorldPage(pageNum)-GetWorldNumInWorldPage(pageNum)+1;
		
		return (min);
	}
		
	/// <summary>
	/// Draws the "min to max" label with digits 0.08 wide. For 11 and 21, "to" sits at 0.1+0.16 =
	/// 0.26 and the label at -(0.16+0.16)*0.5+0.25 = 0.09.
	/// </summary>
	private void DrawWorldNum()
	{
		
		Transform PageMin = transform.FindChild("WorldNum");
		PageMin.GetComponent<DrawNumber>().DrawNumSprite(WorldMin);

		Transform Pageto = transform.FindChild("WorldNum/to");
		Pageto.GetComponent<DrawNumber>().DrawNumSprite(WorldMax);
		Vector3 p = Pageto.localPosition;
		p.x = 0.1f + WorldMin.ToString().Length*0.08f;
		Pageto.localPosition = p;

		p = PageMin.localPosition;
		p.x = -(WorldMin.ToString().Length*0.08f+WorldMax.ToString().Length*0.08f)*0.5f+0.25f;
		PageMin.localPosition = p;
	}

	/// <summary>
	/// Undoes StartWorldMap: restores the map UI, sprites, camera mode and white background, clears
	/// the dialog and warp flags, and deactivates this object.
	/// </summary>
	private void EndWorldMap()
	{
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,0),0.2f, FADE_TYPE.SHOP_BG);
		Utility scrUtil = transform.root.GetComponent<Utility>();
		scrUtil.SetActiveInChildren(transform.root.FindChild("UICameraPos/UI/Map/MenuList"), null, true);
		transform.root.FindChild("Game/Map/World").gameObject.SetActive(true);
		scrUtil.SetActiveInChildren(transform.root.FindChild("UICameraPos/UI/Map"), new string[]{"Dialog"}, true);
		transform.root.FindChild("UICameraPos/UI/Level").gameObject.SetActive(true);
		transform.root.FindChild("UICameraPos/UI/Coin").gameObject.SetActive(true);
		transform.root.FindChild("UICameraPos/UI/Candy").gameObject.SetActive(true);
		transform.root.FindChild("Game/Map/MyChar/1").GetComponent<SpriteRenderer>().enabled = true;
		transform.root.FindChild("Game/Map/Shop/1").GetComponent<SpriteRenderer>().enabled = true;
		scrCam.StartGameCameraMap();
		transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>().backgroundColor  = Color.white;
		main.isDialog = false;
		CloseAfterWarpWorld = false;
		gameObject.SetActive(false);
	}

	#endregion

	#region random
	
	/// <summary>
	/// Advances RandSeed (by 17 here, by 23 for ints) and reseeds Unity's global Random before each
	/// draw. The results depend only on the starting seed and call order, and the global Random
	/// state changes for any other user.
	/// </summary>
	protected float RandomRange(float min, float max)
	{
		RandSeed += 17;
		Random.seed = RandSeed;
		return Random.Range(min, max);
	}
	
	/// <summary>
	/// The int overload excludes max.
	/// </summary>
	protected int RandomRange(int min, int max)
	{
		RandSeed += 23;
		Random.seed = RandSeed;
		return Random.Range(min, max);
	}
	#endregion
	

}
