/*
 * Speeds up 2% per frame until it passes the goal's x, then deals damage there if aimed at an
 * object and drops to a tenth of its speed. It keeps accelerating until past LimitRight and then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SpeedDownShot : ShotBase {
	
	float LimitRight = 0.8837361f;
	
	protected override IEnumerator MoveProcess(){
		
		while(true){
			
			// move
			Vector3 pos = transform.parent.position;
			pos += MoveDelta;
			transform.parent.position = pos;
			
			// Z offset
			pos = transform.parent.localPosition;
			// Depth is tied to local height with a 0.54 offset.
			pos.z = pos.y - 0.54f;
			transform.parent.localPosition = pos;
			
			// is goal? break
			if( transform.parent.position.x > GoalPos.x){
				break;
			}

			// speed-up
			MoveDelta *= 1.02f;
			
			yield return null;
		}

		if(GoalObj){
			if(GetComponent<Animator>()){
				GetComponent<Animator>().SetBool("Hit",true);
			}
			SendDamage();
			// A step of 0.05 becomes 0.005 and needs about 117 frames at 2% growth to recover.
			MoveDelta *= 0.1f; // speed down
		}

		while(true){
			
			// move
			Vector3 pos = transform.parent.position;
			pos += MoveDelta;
			transform.parent.position = pos;
			
			// is limit? break
			if( transform.parent.position.x > LimitRight){
				break;
			}
			
			// speed-up
			MoveDelta *= 1.02f;
			
			yield return null;
		}
		
		DestroyParent();
		
	}
	
}
