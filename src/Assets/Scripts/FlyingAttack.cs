/*
 * Overrides AddAmount to add a fixed 8000 to the GaugeSingle attack gauge.
 */
using UnityEngine;

public class FlyingAttack : FlyingPiece {

	protected override void AddAmount()
	{
		int Amount = 8000;
		transform.root.FindChild("UICameraPos/UI/Game/GaugeSingle").GetComponent<AttackGauge>().AddAmount(Amount);

	}
}
