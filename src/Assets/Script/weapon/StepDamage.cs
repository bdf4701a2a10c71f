/*
 * Moves or warps to the goal, then splits Damage into StepNum parts. One part is dealt on hit; the
 * rest goes to the target as a StatusType status with StepNum-1 steps.
 */
using UnityEngine;
using System.Collections;

public class StepDamage : ShotBase{
	public STATUS_TYPE StatusType;

	public int StepNum = 3;
	public bool isWarpMove;

	protected override IEnumerator MoveProcess(){
		
		Vector3 pos;
		if(!isWarpMove){
			while( Vector2.Distance(transform.parent.position, GoalPos) > Speed ){
				pos = transform.parent.position;
				pos += MoveDelta;
				transform.parent.position = pos;
				yield return null;
			}
		}
		
		pos = GoalPos;
		pos.z = transform.parent.position.z;
		transform.parent.position = pos;
		
		if(GetComponent<Animator>()){
			GetComponent<Animator>().SetBool("Hit",true);
		}
		
		if(GoalObj){
			// Integer division: Damage 10 with StepNum 3 gives 3 per step, dropping the remainder
			// of 1.
			int dmg = Damage / StepNum;
			STATUS_ARG arg = new STATUS_ARG(StatusType, (StepNum-1), dmg );
			// collider
			if(GoalObj.name == "MyChar"){
				arg.InfoColl = true;
			}else{
				arg.InfoColl = false;
			}
			GoalObj.SendMessage("SetStatus", arg);
			// The hit is scaled by 100–109 percent (the int upper bound is exclusive), so
			// 3*109/100 still gives 3.
			GoalObj.SendMessage("ReceiveDamage", dmg * Random.Range(100, 110) / 100 );
		}
		
	}

}
