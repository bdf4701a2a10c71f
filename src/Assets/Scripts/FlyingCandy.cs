/*
 * Moves its parent to the start position and gifts candy equal to the enemy bonus, without the
 * base flight.
 */
using UnityEngine;

public class FlyingCandy : FlyingPiece {

	public override void StartFlying(FlyingData fd){
		transform.parent.position = fd.StartPos;
		transform.root.FindChild("System").GetComponent<SoomStoreMain>().GiftCandy(fd.EnemyBonus, false, true);
	}

}
