/*
 * Speed-down shot whose hit also sends the target AddTurn with 3 alongside the damage.
 */
using UnityEngine;

public class OhmShot : SpeedDownShot {
	protected override void SendDamage(){
		if(GoalObj){	
			GoalObj.SendMessage("ReceiveDamage", Damage);
			GoalObj.SendMessage("AddTurn", 3);
		}
	}
}
