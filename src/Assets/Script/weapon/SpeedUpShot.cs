/*
 * Grows its step by 5% each frame and stops once past the goal, then snaps onto it, plays Hit and
 * deals damage.
 */
using UnityEngine;
using System.Collections;

public class SpeedUpShot : ShotBase {

	public bool isHorizontal = true;

	protected override IEnumerator MoveProcess(){

		Vector3 pos;
		while(true){

			pos = transform.parent.position;
			pos += MoveDelta;
			transform.parent.position = pos;

			// select direct (Horizontal or Vertical)
			if(isHorizontal){
				if( transform.parent.position.x > GoalPos.x){
					break;
				}
			}else{
				if( transform.parent.position.y < GoalPos.y){
					break;
				}
			}

			// speed up
			MoveDelta *= 1.05f;

			yield return null;
		}
		
		pos = GoalPos;
		pos.z = transform.parent.position.z;
		transform.parent.position = pos;
		if(GetComponent<Animator>()){
			GetComponent<Animator>().SetBool("Hit",true);
		}

		SendDamage();
		
	}
	
}
