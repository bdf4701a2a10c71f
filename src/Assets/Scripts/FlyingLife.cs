/*
 * Heals the player's life gauge when the piece arrives.
 */
using UnityEngine;

public class FlyingLife : FlyingPiece {

	protected override void AddAmount()
	{
		LifeGauge scrLife = transform.root.FindChild("Game/Battle/MyChar/LifeGauge").GetComponent<LifeGauge>();
		// Division runs first, so a max of 250 heals 4, and a max below 100 heals nothing.
		int heal = scrLife.MaxValue / 100 * 2;
		scrLife.AddAmount(heal);
	}
}
