/*
 * Counts owned copies in Belong, capped at 59999. Specific item names also mark a fixed
 * achievement entry.
 */
using UnityEngine;

public class TownItem : Item {

	[HideInInspector] public int	Belong;

	public	Sprite	DropItemSprite;

	/* Item component */
	protected override void GetDropItem(int slot) {
		// At the cap, Belong stays at 59999, but the achievement check below still runs.
		if(!isMax()) {
			Belong++;
		}

		if(name == "1500" || name == "1501" || name == "1502") {
			transform.root.FindChild("Menu/Achieve/AchieveList/302").GetComponent<AchiList>().Achieved();
		}
	}

	public bool isMax() {
		if(Belong >= 59999) {
			return true;
		}
		return false;
	}

	//white texture to image
	void SetDropItemSprite(GameObject drop) {
		if(drop.transform.FindChild("1")) {
			drop.transform.FindChild("1").GetComponent<SpriteRenderer>().sprite = DropItemSprite;
		}
	}
}
