/*
 * Starts at the goal and flies the reversed path back to the shooter, then damages the target and
 * sends the shooter negative damage scaled by HealRatio.
 */
using UnityEngine;
using System.Collections;

public class VampShot : ShotBase {
	
	public int HealRatio = 500; // %

	protected override IEnumerator MoveProcess(){

		// REVERSE MOVE
		// swap
		Vector3 pos = transform.parent.position;
		transform.parent.position = GoalPos;
		GoalPos = pos;
		// The start point becomes the new goal, so the base loop's stop test follows the return
		// flight.
		MoveDelta = -MoveDelta;
		pos = transform.parent.localPosition;
		pos.z = 0.0f;
		transform.parent.localPosition = pos;

		yield return StartCoroutine( base.MoveProcess() );

	}

	protected override void SendDamage(){

		base.SendDamage();

		// reverse attack
		if(StartObj){
			// For example, Damage 20 at HealRatio 500 sends -100.
			int Point = -Damage * HealRatio / 100;
			StartObj.SendMessage("ReceiveDamage",Point);
		}

	}
	
}
