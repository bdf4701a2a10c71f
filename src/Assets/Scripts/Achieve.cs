/*
 * Runs the achievement screen. StartAchieve sets the scene, picks a background colour, shifts the
 * UI camera and starts the list. While that scene is active, Update routes taps and the Android
 * back key. EndAchieve returns to the title or the map, depending on how the screen was entered.
 * The CheckAchieve* entry points each map one kind of progress to a fixed block of three-digit
 * child numbers under AchieveList. PackData and UnpackData save the level as a two-hex-digit
 * prefix followed by the list's own packed text.
 */
using UnityEngine;


public class Achieve : MonoBehaviour {

	/// <summary>
	/// Static, so every instance shares one value. It is stored as two hex digits, so saving and
	/// loading round-trip values from 0 to 255.
	/// </summary>
	public static int AchieveLevel;

	[HideInInspector]
	public bool isAchieveProcess;

	private AchieveCategory scrAchiCate;
	private AchieveList scrAchieveList;
	private main scrMain;

	/// <summary>
	/// Set by StartAchieve and read by EndAchieve to choose between returning to the title or to
	/// the map.
	/// </summary>
	private bool FromTitle = true;

	void Awake(){
	
		scrAchieveList = transform.FindChild( "AchieveList" ).GetComponent<AchieveList>();
		scrAchiCate = transform.FindChild( "Category" ).GetComponent<AchieveCategory>();
		scrMain = transform.root.GetComponent<main>();

	}

	void Update(){

		// Taps are ignored unless this screen is the current scene, so taps meant for other
		// screens are not handled here.
		if( main.Scene != SCENE_ID.ACHIEVE )return;

		// && binds tighter than ||, so the three tap conditions form one group, as an alternative
		// to the Android back key.
		if( ( Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape ) ) || input.isTap && input.FirstHit && input.FirstHit.collider.name == "Back" ){

			EndAchieve();

		} else if ( input.isTap && input.FirstHit ){

			// Two numbered entries open an external store page; every other tapped list entry
			// toggles its progress display.
			if( input.FirstHit.collider.tag == "AchieveList" ){
				if( input.FirstHit.collider.gameObject.name == "410" ){

					Application.OpenURL("https://play.google.com/store/apps/details?id=com.BravaFen.MineSweeper");

				} else if( input.FirstHit.collider.gameObject.name == "411" ){

					Application.OpenURL("https://play.google.com/store/apps/details?id=com.BravaFen.growShooter");

				} else {
					scrAchieveList.ToggleAchieveListProgress();
				}
			}

		} else {

			// Reached whenever there is no tap with a hit, so the list can be dragged in those
			// frames.
			scrAchieveList.SwipeAchieveList();

		}



		// Sits outside the chain above. A category tap passes the AchieveList tag check there
		// without effect and is handled only here.
		if( input.isTap && input.FirstHit && input.FirstHit.collider.tag == "Category" ){

			scrAchiCate.SelectCategory( input.FirstHit.collider.gameObject );	

		}

	}

	public void StartAchieve(){ StartAchieve( true ); }

	/// <summary>
	/// from is true when the screen is entered from the title; the parameterless overload passes
	/// true.
	/// </summary>
	public void StartAchieve( bool from ){

		main.Scene = SCENE_ID.ACHIEVE;
		isAchieveProcess = true;

		FromTitle = from;

		transform.parent.FindChild( "Title" ).GetComponent<Title>().SetupMenu();

		transform.root.FindChild( "UICameraPos/UI/Tray" ).gameObject.SetActive( false );

		Color[] c = transform.parent.FindChild( "Title" ).GetComponent<Title>().BGColor;
		// The integer Random.Range excludes its upper bound and starts at 1, so element 0 is never
		// picked. With four colours the index is 1, 2 or 3, and the array needs at least two
		// entries.
		Color x = c[Random.Range( 1, c.Length )];
		transform.root.FindChild( "UICameraPos/Fade" ).GetComponent<fade>().StartFade( x, 0.5f, FADE_TYPE.MENU_BG );
		transform.root.FindChild( "GameCameraPos/GameCamera" ).GetComponent<Camera>().backgroundColor = x;

		Vector3 p = transform.root.FindChild( "UICameraPos" ).position;
		// EndAchieve sets x back to 0 only on the path that returns to the map.
		p.x = 2.0f;
		transform.root.FindChild( "UICameraPos" ).position = p;

		transform.root.GetComponent<main>().RedrawCoinCandyLevel( transform );

		transform.root.GetComponent<Utility>().ShowArrow( true, true, false, false, true );

		scrAchieveList.StartAchieveList();
		scrAchieveList.ReculcAchieveLevel();

	}

	void EndAchieve(){

		isAchieveProcess = false;

		transform.root.GetComponent<Utility>().HideArrow();

		if( FromTitle ){

			transform.root.FindChild( "UICameraPos/UI/Tray" ).gameObject.SetActive( true );
			transform.root.FindChild( "Menu/Title" ).GetComponent<Title>().StartTitle();

		} else {

			Vector3 p = transform.root.FindChild( "UICameraPos" ).position;
			p.x = 0.0f;
			transform.root.FindChild( "UICameraPos" ).position = p;
			transform.root.FindChild( "Game/Map" ).GetComponent<Map>().StartMap( MYCHAR_START_POS.STAY, true );

		}

	}

	/// <summary>
	/// Visits only direct children and their children, and sends only entries that have an AchiList
	/// marked as achieved.
	/// </summary>
	public void SendAchieveToGoogle(){

		foreach ( Transform t in transform ) {
			foreach ( Transform ti in t ){

				if( ti.GetComponent<AchiList>() ){
					AchiList sa = ti.GetComponent<AchiList>();

					if( sa.isAchieve ){

						sa.SendAchieveToGoogle();

					}

				}

			}
		}

	}


	/// <summary>
	/// The range is inclusive, and names are zero-padded to three digits, so 5 looks up
	/// AchieveList/005. Missing or inactive entries are skipped. Unless alsoCheckTutorial is true,
	/// nothing runs before the tutorial is done.
	/// </summary>
	void CheckAchieveList( int fromNum, int toNum, bool alsoCheckTutorial ){

		if( !alsoCheckTutorial && !transform.root.GetComponent<main>().isTutorialDone ){
			Debug.Log( "CheckAchieve isTutorial. skip.from " + fromNum + "-" + toNum );
			return;
		}

		for( int i=fromNum;i<=toNum;i++ ){

			string x = "AchieveList/"+ i.ToString( "D3" );
			if( transform.FindChild( x ) ){
				GameObject g = transform.FindChild( x ).gameObject;
				if( g.activeSelf ){
					g.GetComponent<AchiList>().CheckAchieve();
				}
			}

		}

	}

	/// <summary>
	/// Uses the same scan as CheckAchieveList, but marks as achieved only entries whose GoalText
	/// exactly equals goalName, instead of letting each entry check itself.
	/// </summary>
	void CheckAchieveGoalText( int fromNum, int toNum, bool alsoCheckTutorial , string goalName ){

		if( !alsoCheckTutorial && !transform.root.GetComponent<main>().isTutorialDone ){
			Debug.Log( "CheckAchieve isTutorial. skip.from " + fromNum + "-" + toNum );
			return;
		}

		Debug.Log( "CheckAchieve from " + fromNum + "-" + toNum );

		for( int i=fromNum;i<=toNum;i++ ){
			string x = "AchieveList/"+ i.ToString( "D3" );
			if( transform.FindChild( x ) ){
				GameObject g = transform.FindChild( x ).gameObject;
				if( g.activeSelf ){

					AchiList al = g.GetComponent<AchiList>();
					if( al.GoalText == goalName ){
						al.Achieved();
					}

				}
			}

		}

	}



	/// <summary>
	/// Numbers between blocks are never scanned. CheckAchieveBreakAwa is the only check that passes
	/// true and so runs during the tutorial.
	/// </summary>
	public void CheckAchieveTotalCoin(){ CheckAchieveList( 0, 9, false ); }
	public void CheckAchieveTotalCandy(){ CheckAchieveList( 10, 19, false ); }
	public void CheckAchieveDefeatEnemy(){ CheckAchieveList( 20, 29, false ); }
	public void CheckAchieveDefeatBossEnemy( string bossName ){ CheckAchieveGoalText( 30, 49, false, bossName ); }
	public void CheckAchieveMyCharLevel(){ CheckAchieveList( 100, 109, false ); }
	public void CheckAchieveUnlockWorld(){ CheckAchieveList( 110, 119, false ); }
	public void CheckAchieveContinue(){ CheckAchieveList( 120, 129, false ); }
	public void CheckAchieveClearSubMission(){ CheckAchieveList( 130, 139, false ); }
	public void CheckAchieveMaxCombo(){ CheckAchieveList( 200, 209, false ); }
	public void CheckAchieveTotalPieces(){ CheckAchieveList( 210, 219, false ); }
	public void CheckAchievePurchaseItem( string skillName ){ CheckAchieveGoalText( 300, 309, false, skillName ); }
	public void CheckAchievePainting( string paintingName ){ CheckAchieveGoalText( 310, 319, false, paintingName ); }
	public void CheckAchieveZukinErrand(){ CheckAchieveList( 320, 329, false ); }
	public void CheckAchieveDonateTown(){ CheckAchieveList( 330, 339, false ); }

	public void CheckAchieveBreakAwa(){ CheckAchieveList( 400, 409, true ); }

	/// <summary>
	/// Starts at 423, so entries 410 to 422, including the two store-link entries, are not scanned.
	/// </summary>
	public void CheckAchieveForYouAdTap(){ CheckAchieveList( 423, 429, false ); }


	public string PackData(){

		string val = string.Empty;

		// The level is written as lowercase hex and padded to two characters, so 7 becomes "07"
		// and 26 becomes "1a".
		val += System.Convert.ToString( AchieveLevel, 16 );
		if( val.Length == 1 ){ val = "0" + val; }

		val += scrAchieveList.PackData();

		return val;
	}

	public void UnpackData( string data ){

		// The first two characters are the level; everything after them goes to the list.
		AchieveLevel = System.Convert.ToInt32( data.Substring (0, 2 ), 16 );
		transform.FindChild( "Level" ).GetComponent<DrawNumber>().DrawNumSprite( AchieveLevel );

		scrAchieveList.UnpackData( data.Substring( 2 ) );


	}

	public void NewData(){

		AchieveLevel = 0;
		transform.FindChild( "Level" ).GetComponent<DrawNumber>().DrawNumSprite( AchieveLevel );

		scrAchieveList.NewData();

	}

}
