/*
 * When the life bar empties, restores its sprite and sends Dead to the parent object.
 */
using UnityEngine;

public class LifeGauge : Gauge {
	protected override void StartActionZero() {
    	FGGauge.GetComponent<SpriteRenderer>().sprite = OriginalSprite;
    	transform.parent.gameObject.SendMessage("Dead");
    }
}
