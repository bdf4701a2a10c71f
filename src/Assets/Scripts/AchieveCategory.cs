/*
 * Scrolls the achievement list to a category. A tapped object's name yields a one-based index into
 * CategoryY, which becomes the snap target. SnapDelta's sign is set by whether the list is above
 * or below that target. CloseUpCategory reverses the previously tapped category's animation and
 * re-enables its collider, then plays the new one forward and disables its collider.
 */
using UnityEngine;

public class AchieveCategory : MonoBehaviour {

	AchieveList scrAchiList;

	GameObject TappedCategory;
	GameObject AchiListRoot;

	void Awake(){

		AchiListRoot = transform.parent.FindChild( "AchieveList" ).gameObject;
		scrAchiList = AchiListRoot.GetComponent<AchieveList>();
		SelectCategory( transform.FindChild( "Cate1" ).gameObject );

	}

	public void SelectCategory( GameObject g ){

		int num = 0;
		// Reads the fifth character, so Cate1 gives 1; names are expected to carry a digit of 1 or
		// more there.
		int.TryParse( g.name.Substring( 4, 1 ), out num );

		scrAchiList.SnapGoal = scrAchiList.CategoryY[ num - 1 ];

		if( AchiListRoot.transform.position.y > scrAchiList.SnapGoal ){
			scrAchiList.SnapDelta = -1.0f;
		} else {
			scrAchiList.SnapDelta = 1.0f;
		}

	}

	public void CloseUpCategory( GameObject g ){

		if( TappedCategory == g )return;

		if( TappedCategory != null ){
			
			Animation a = TappedCategory.GetComponent<Animation>();
			
			string cliptitle = a.clip.name;
			a[cliptitle].speed = -1.0f;
			a[cliptitle].wrapMode = WrapMode.Once;
			// Starting at the clip's end with speed -1 plays it backwards once, undoing the
			// forward play.
			a[cliptitle].time = a[cliptitle].length;
			a.Play( cliptitle );
			
			TappedCategory.GetComponent<BoxCollider2D>().enabled = true;
		}
		
		Animation b = g.GetComponent<Animation>();
		
		string cliptitleb = b.clip.name;
		b[cliptitleb].speed = 1.0f;
		b[cliptitleb].wrapMode = WrapMode.ClampForever;
		b[cliptitleb].time = 0.0f;
		b.Play( cliptitleb );
		
		g.GetComponent<BoxCollider2D>().enabled = false;
		
		TappedCategory = g;

	}

}
