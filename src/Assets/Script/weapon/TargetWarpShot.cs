/*
 * Start variant without travel setup: the shot appears straight at the target's position, or at
 * the goal point, plus StartOffset under the weapon root. Its z is either tied to height or set to
 * zero.
 */
using UnityEngine;

public class TargetWarpShot : ShotBase {

	public bool AdjustZ;

	protected override void StartShot(AttackWeaponData ad){
		
		// weapon root
		transform.parent.parent = GameObject.Find("Main").transform.FindChild("Game/Battle/Weapon");
		
		// Root position
		StartObj = ad.StartObj;
		Damage = ad.Damage;
		if(ad.GoalObj){
			GoalObj = ad.GoalObj;
			// Uses the target's own position, not its child "1" as ShotBase does.
			transform.parent.position = ad.GoalObj.transform.position + ad.StartOffset;
		}else{
			transform.parent.position = ad.GoalPos + ad.StartOffset;
		}
		
		Vector3 vec = transform.parent.localPosition;
		if(AdjustZ){
			vec.z = vec.y - 0.54f;
		}else{
			vec.z = 0;	
		}
		transform.parent.localPosition = vec;
		
		FinalShot = ad.FinalShot;
		
		SetRandomSprite();
		StartCoroutine(MoveProcess());
	}

}
