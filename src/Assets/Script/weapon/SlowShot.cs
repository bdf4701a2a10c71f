/*
 * Slides horizontally with a jittery speed until it passes x LimitRight, then plays Hit if it has
 * a target and destroys itself. Its movement never calls SendDamage.
 */
using UnityEngine;
using System.Collections;

public class SlowShot : ShotBase {
	
	float LimitRight = 0.8837361f;

	protected override IEnumerator MoveProcess(){
		
		// Clearing the y step keeps the flight level, whatever the goal height.
		MoveDelta.y = 0;

		while(true){
				
			// move
			Vector3 pos = transform.parent.position;
			pos += MoveDelta;
			transform.parent.position = pos;

			// Z offset
			pos = transform.parent.localPosition;
			pos.z = pos.y - 0.2f;
			transform.parent.localPosition = pos;

			// is limit? break
			if( transform.parent.position.x > LimitRight){
				break;
			}
			
			// Each frame scales the step by 0.98 to 1.03, so the speed drifts at random.
			MoveDelta *= Random.Range(0.98f, 1.03f);
			yield return null;
		}

		if(GoalObj && GetComponent<Animator>()){
			GetComponent<Animator>().SetBool("Hit",true);
		}

		DestroyParent();

	}

}
