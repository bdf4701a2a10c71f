/*
 * Consumable drop item. GetDropItem works out a coin, experience or candy bonus for the given
 * result slot and passes it to PuzzleResult.
 */
using UnityEngine;

public class TempItem : Item {

	public	Sprite	DropItemSprite;

	[HideInInspector] public string FixedDropItemName;

	/* Item component */
	protected override void GetDropItem(int slot) {
		int addNum;
		string addName;

		if(ItemType == ITEM_TYPE.CONSUME_COIN) {
			addName = "FlyingCoin";
			// Coin and experience bonuses are 20 times the current world's normal drop. Candy is a
			// random 2 to 4, because Random.Range excludes its integer upper bound.
			addNum	= transform.root.GetComponent<GrowData>().DropCoin(main.CurrentWorld) * 20;
			transform.root.FindChild("UICameraPos/UI/Game/PuzzleResult").GetComponent<PuzzleResult>().SetDropItemBonus(slot , addName , addNum);

		} else if(ItemType == ITEM_TYPE.CONSUME_EXP) {
			addName = "FlyingExp";
			addNum	= transform.root.GetComponent<GrowData>().DropExp (main.CurrentWorld) * 20;
			transform.root.FindChild("UICameraPos/UI/Game/PuzzleResult").GetComponent<PuzzleResult>().SetDropItemBonus(slot , addName , addNum);

		} else if(ItemType == ITEM_TYPE.CONSUME_CANDY) {
			addName = "FlyingCandy";
			addNum	= Random.Range(2 , 5);
			transform.root.FindChild("UICameraPos/UI/Game/PuzzleResult").GetComponent<PuzzleResult>().SetDropItemBonus(slot , addName , addNum);
		}
	}

	//white texture to image
	void SetDropItemSprite(GameObject drop) {
		// The sprite is set only when the drop has a child named "1".
		if(drop.transform.FindChild("1")) {
			drop.transform.FindChild("1").GetComponent<SpriteRenderer>().sprite = DropItemSprite;
		}
	}
}
