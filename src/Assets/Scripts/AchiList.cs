/*
 * Represents one achievement entry in a scrolling list. It works out a progress count from the
 * shared main component, picking the stat by the number its GameObject name parses to, and marks
 * itself achieved once that count reaches Goal. Achieved shows an AchieveInfo popup, reports
 * GoogleAchieveID to GooglePGS, redraws the entry and asks the parent AchieveList to recalculate.
 * Redraw switches between the Normal and Progress children and drives the Torophy animator. During
 * the achievement scene, LateUpdate squashes and hides the entry as it scrolls past fixed vertical
 * limits.
 */
using UnityEngine;

public class AchiList : MonoBehaviour {

	public TOROPHY_TYPE Torophy = TOROPHY_TYPE.BRONZE;
	public bool NotRelease;

	public int Goal;
	public string GoogleAchieveID;
	public GameObject NextAchieve;

	public string GoalText;

	[HideInInspector]
	public bool isAchieve;
	/// <summary>
	/// Progress count set by SetValue; Redraw and CheckAchieve call SetValue before they read it.
	/// </summary>
	int Value;

	[HideInInspector]
	public bool isProgress;
	public bool existProgress = true;

	/// <summary>
	/// Found lazily on the root object in both Redraw and SetValue, so either one can be the first
	/// call.
	/// </summary>
	main scrMain;

	/// <summary>
	/// World y limits of the visible band; CheckScale allows a further 0.1 of squash margin past
	/// each limit before it hides the entry.
	/// </summary>
	float CollOffTop = 0.44f;
	float CollOffBottom = -1.06f;

	public void Redraw(){

		if( ! scrMain ){
			scrMain = transform.root.GetComponent<main>();
		}

		// Cleared on every redraw; the achieved trophy ID is set next, or 0 when the entry is not
		// achieved.
		transform.FindChild( "Torophy" ).GetComponent<Animator>().SetBool( "ButtonOn", false );

		if( isAchieve ){
			transform.FindChild( "Torophy" ).GetComponent<Animator>().SetInteger( "TorophyID" , (int)Torophy );

			if( name.Substring( 0, 2 ) == "03" ||
				name.Substring( 0, 2 ) == "04" ){
				transform.FindChild( "Normal/Hatena" ).gameObject.SetActive( false );
			}

			if( name.Substring( 0, 2 ) == "31" ){
				transform.FindChild( "Normal/Icon" ).gameObject.SetActive( false );
				transform.FindChild( "Normal/Painting" ).gameObject.SetActive( true );
			}

		} else {
			transform.FindChild( "Torophy" ).GetComponent<Animator>().SetInteger( "TorophyID" ,0 );

			if( name.Substring( 0, 2 ) == "31" ){
				transform.FindChild( "Normal/Icon" ).gameObject.SetActive( true );
				transform.FindChild( "Normal/Painting" ).gameObject.SetActive( false );
			}

		}

		// For entries whose name starts with 31, GoalText names an object under the root's ITEM
		// child, and its JP0 or EN0 TextMesh text, chosen by scrMain.Japanese, becomes this
		// entry's title.
		if( name.Substring( 0, 2 ) == "31" && GoalText != string.Empty ){

			string itemname;
			if( scrMain.Japanese ){
				itemname = transform.root.FindChild( "ITEM/"+ GoalText + "/Name/JP0" ).GetComponent<TextMesh>().text;
			} else {
				itemname = transform.root.FindChild( "ITEM/"+ GoalText + "/Name/EN0" ).GetComponent<TextMesh>().text;
			}

			transform.FindChild( "Normal/Title" ).GetComponent<TextMesh>().text = itemname;

		}

		// The Progress view needs both flags; otherwise Normal is shown, and its goal number is
		// drawn only while NumGoal is active.
		if( existProgress && isProgress ){
			
			GameObject go = transform.FindChild( "Progress" ).gameObject;
			
			transform.FindChild( "Normal" ).gameObject.SetActive( false );
			go.SetActive( true );
			
			SetValue();
			
			go.transform.FindChild( "NumCurrent" ).GetComponent<DrawNumber>().DrawNumSprite( Value );
			go.transform.FindChild( "NumGoal" ).GetComponent<DrawNumber>().DrawNumSprite( Goal );
			
		} else {
			
			GameObject go = transform.FindChild( "Normal" ).gameObject;
			
			go.SetActive( true );
			transform.FindChild( "Progress" ).gameObject.SetActive( false );
			
			if( go.transform.FindChild( "NumGoal" ).gameObject.activeSelf ){
				go.transform.FindChild( "NumGoal" ).GetComponent<DrawNumber>().DrawNumSprite( Goal );
			}
			
		}

	}

	public void DrawProgress(){ isProgress = true; Redraw(); }
	public void DrawNormal(){ isProgress = false; Redraw(); }

	void LateUpdate(){

		if( main.Scene != SCENE_ID.ACHIEVE )return;

		CheckScale();

	}

	public void CheckAchieve(){

		SetValue();

		// Achieved returns early once isAchieve is set, so repeated checks after Value passes Goal
		// do nothing more.
		if( Value >= Goal ){

			Achieved();

		}

	}

	public void Achieved(){

		if( isAchieve ){
			return;
		}

		isAchieve = true;
		Debug.Log( "Achieve " + name + " achieved! :"+ Value + "/" + Goal );

		// The popup starts at x -2 under UICameraPos/AchieveInfo; AchieveInfo slides it in and
		// waits behind any popup already showing.
		GameObject go = (GameObject)Instantiate( Resources.Load( "Menu/AchieveInfo" ) );
		go.transform.parent = transform.root.FindChild( "UICameraPos/AchieveInfo" );
		go.transform.localPosition = new Vector3( -2.0f, 0.0f, 0.0f );
		go.GetComponent<AchieveInfo>().SetAchieveIcon( gameObject );

		SendAchieveToGoogle();
		Redraw();

		transform.parent.GetComponent<AchieveList>().ReculcAchieveLevel();

	}

	void SetValue(){

		if( ! scrMain ){
			scrMain = transform.root.GetComponent<main>();
		}

		int num;
		// A name that doesn't parse leaves num at 0 and so reads TotalCoin; numbers between the
		// ranges below, such as 35 to 99, leave Value unchanged.
		int.TryParse( name, out num );

		if( num >= 0 && num <= 9 ){

			Value = scrMain.TotalCoin;

		} else if( num >= 10 && num <= 19 ){

			Value = scrMain.TotalCandy;

		} else if( num >= 20 && num <= 29 ){

			Value = scrMain.Defeat;

		} else if( num == 30 ){

			// Entries 30 to 34 are one-step goals: Value is 1 only while UnlockedWorld equals
			// exactly the listed number, so any other value gives 0.
			if( main.UnlockedWorld == 2 ){
				Value = 1;
			} else {
				Value = 0;
			}

		} else if( num == 31 ){

			if( main.UnlockedWorld == 6 ){
				Value = 1;
			} else {
				Value = 0;
			}

		} else if( num == 32 ){

			if( main.UnlockedWorld == 11 ){
				Value = 1;
			} else {
				Value = 0;
			}

		} else if( num == 33 ){

			if( main.UnlockedWorld == 21 ){
				Value = 1;
			} else {
				Value = 0;
			}

		} else if( num == 34 ){

			if( main.UnlockedWorld == 31 ){
				Value = 1;
			} else {
				Value = 0;
			}

		} else if( num >= 100 && num <= 109 ){

			Value = scrMain.Level;

		} else if( num >= 110 && num <= 119 ){

			Value = main.UnlockedWorld;

		} else if( num >= 120 && num <= 129 ){

			Value = scrMain.ContinueNum;

		} else if( num >= 130 && num <= 139 ){

			Value = 0;
			for( int i=0;i<scrMain.SubMissionClear.Length;i++ ){

				if( scrMain.SubMissionClear[i] ){

					Value++;

				}

			}

		} else if( num >= 200 && num <= 209 ){

			Value = scrMain.MaxCombo;

		} else if( num >= 210 && num <= 219 ){

			Value = scrMain.TotalPieces;

		} else if( num >= 320 && num <= 329 ){

			Value = scrMain.ZukinErrand;

		} else if( num >= 330 && num <= 339 ){

			Value = scrMain.TownDonate;

		} else if( num >= 400 && num <= 409 ){

			Value = scrMain.AwaBreak;

		} else if( num >= 420 && num <= 429 ){

			// A non-negative GiftStock is counted down from 10, so a stock of 7 gives 3; a
			// negative stock switches to ForYouNum.
			if( scrMain.GiftStock >= 0 ){

				Value = ( 10 - scrMain.GiftStock ) ;

			} else {

				Value = scrMain.ForYouNum;

			}

		}

	}

	public void CheckScale(){

		Vector3 pos = transform.position;
		float sc = 1.0f;

		// More than 0.1 past either limit, the entry is deactivated, which also stops its
		// LateUpdate. Inside that margin the collider is off and y scale drops by 10 per unit: y
		// 0.49 is 0.05 over 0.44, which gives 0.5.
		if( pos.y > CollOffTop + 0.1f || pos.y < CollOffBottom - 0.1f ){
			gameObject.SetActive( false );

		} else if( pos.y > CollOffTop || pos.y < CollOffBottom ){

			if( GetComponent<BoxCollider2D>().enabled ){ GetComponent<BoxCollider2D>().enabled = false; }

			if( pos.y > CollOffTop ){
				sc = 1.0f - Mathf.Abs( pos.y - CollOffTop ) * 10.0f;
			} else {
				sc = 1.0f - Mathf.Abs( pos.y - CollOffBottom ) * 10.0f;
			}

			transform.localScale = new Vector3( transform.localScale.x, sc, 1.0f );

		} else if ( transform.localScale.y != 1.0f ) {

			transform.localScale = new Vector3( transform.localScale.x, 1.0f, 1.0f );
			GetComponent<BoxCollider2D>().enabled = true;

		}

	}

	public void SendAchieveToGoogle(){

		// Nothing is sent when the ID is null or empty.
		if( GoogleAchieveID != null && GoogleAchieveID != string.Empty ){
			transform.root.FindChild( "System" ).GetComponent<GooglePGS>().GoogleSendAchieve( GoogleAchieveID );
		}

	}

}

// 0 is the animator's "not achieved"
public enum TOROPHY_TYPE : int {
	BRONZE = 1
}
