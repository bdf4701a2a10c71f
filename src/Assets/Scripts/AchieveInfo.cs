/*
 * Animates one achievement popup. SetAchieveIcon copies the entry's Torophy and Normal children
 * under Pict and stores its trophy ID. The coroutine started in Start then waits until no sibling
 * is named AchieveInfo(working), takes that name itself, slides in toward x 0, plays the trophy
 * animation, holds for two seconds, slides back out to x -2 and destroys itself. The shared parent
 * and the working name form a queue, so only one popup shows at a time.
 */
using UnityEngine;
using System.Collections;

public class AchieveInfo : MonoBehaviour {

	int TorophyID;

	void Start () {

		StartCoroutine( MoveProcess() );

	}

	public void SetAchieveIcon( GameObject parent ){

		Transform pict = transform.FindChild( "Pict" );

		// Copies are made so that the popup never moves or reparents the live list entry.
		GameObject go = (GameObject)Instantiate( parent.transform.FindChild( "Torophy" ).gameObject );
		go.SetActive( true );
		go.name = "Torophy";
		go.transform.parent = pict;
		go.transform.localPosition = Vector3.zero;

		go = (GameObject)Instantiate( parent.transform.FindChild( "Normal" ).gameObject );
		go.SetActive( true );
		go.name = "Normal";
		Vector3 p = go.transform.localPosition;
		go.transform.parent = pict;
		// The Normal copy keeps its own local position, moved 0.64 to the right so it sits beside
		// the trophy.
		p.x += 0.64f;
		go.transform.localPosition = p;

		if( go.transform.FindChild( "NumGoal" ).gameObject.activeSelf ){
			go.transform.FindChild( "NumGoal" ).GetComponent<DrawNumber>().DrawNumSprite( parent.GetComponent<AchiList>().Goal );
		}
		TorophyID = (int)parent.GetComponent<AchiList>().Torophy;

	}

	IEnumerator MoveProcess(){

		yield return new WaitForSeconds( Time.deltaTime * 2.0f );

		while ( true ){

			bool chk = true;
			foreach ( Transform x in transform.parent ){
				if( x.gameObject != gameObject ){
					if( x.name == "AchieveInfo(working)" ){
						chk = false;
						Debug.Log( "AchieveInfo working exist. waiting... " + x.name );
					}
				}
			}

			if( chk ){
				break;
			} else {
				// While another popup is working, this one checks again every two seconds.
				yield return new WaitForSeconds( 2.0f );
			}

		}

		Debug.Log( "start AchieveInfo." );
		name = "AchieveInfo(working)";

		Vector3 pos = transform.localPosition;
		while ( pos.x < -0.01f ){

			// Each frame closes 4% of the gap: starting from -2, the first step gives -1.92, and
			// the loop ends within 0.01 of 0.
			pos.x += ( 0.0f - pos.x ) * 0.04f;
			transform.localPosition = pos;

			yield return null;
		}

		transform.FindChild( "Pict/Torophy" ).GetComponent<Animator>().SetBool( "ButtonOn", true );

		yield return new WaitForSeconds( Time.deltaTime );
		// The trophy ID is applied about one frame after ButtonOn is set.
		transform.FindChild( "Pict/Torophy" ).GetComponent<Animator>().SetInteger( "TorophyID", TorophyID );

		yield return new WaitForSeconds( 2.0f );


		// Uses the same easing toward -2 and stops within 0.01, so the popup is destroyed back at
		// its start position.
		while ( pos.x > -1.99f ){

			pos.x += ( -2.0f - pos.x ) * 0.04f;
			transform.localPosition = pos;

			yield return null;
		}

		Destroy( gameObject );

	}

}
