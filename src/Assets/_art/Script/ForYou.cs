/*
 * Runs a three-slot gift panel. DisplayGiftItem clears old icons, waits briefly, switches taps
 * from the background to the slots, then rolls one item per slot and copies that item's icon into
 * it. TappedForYou records the installed packages, the current time and the tapped slot's item on
 * main, opens the GameFeat popup, and saves.
 */
using UnityEngine;
using System.Collections;

public class ForYou : MonoBehaviour {
	private AppCCloud appCCloud;
	private GMGameFeat GameFeat;
	private Utility scrUtil;
	
	[HideInInspector]
	public int[] GiftItemList = new int[3];

	void Awake () {
		appCCloud = new AppCCloud()
			.SetMK_iOS("YOUR_APPC_MEDIA_KEY")
			.Start();
		GameFeat = transform.root.FindChild("System").GetComponent<GMGameFeat>();
		scrUtil = transform.root.GetComponent<Utility>();
	}
	
	public IEnumerator DisplayGiftItem () {
		DeleteGiftIcon();
		// Waits about one frame's time after clearing before new icons are copied in.
		yield return new WaitForSeconds(Time.deltaTime);
		SetGiftCollider(true);
		// The offsets 0, 3 and 6 give each slot its own item range, and each array holds the roll
		// weights for that slot.
		GiftItemList[0] = LotGiftItem(0, "GiftItem1", new int[]{500, 300, 200});
		GiftItemList[1] = LotGiftItem(3, "GiftItem2", new int[]{400, 300, 300});
		GiftItemList[2] = LotGiftItem(6, "GiftItem3", new int[]{600, 300, 100});
	}
	
	int LotGiftItem (int itemNo, string giftFolder, int[] ratio) {
		BattleUtil BU = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>();
		int itemnum = BU.LotItemFromTable(1, ratio);
		// A negative roll is clamped to 0, so a slot always gets an item. For example, a roll of 2
		// in slot 2 gives 5, and its icon is copied from "ITEM/1705/Icon".
		if(itemnum < 0) itemnum = 0;
		itemnum += itemNo;
		CopyItemIcon("170" + itemnum.ToString(), transform.FindChild(giftFolder));
		return itemnum;
	}
	
	void CopyItemIcon (string itemName, Transform parent) {
		// The clone's local position and scale are reset so the icon sits at the slot origin at
		// unit size.
		GameObject ii = (GameObject)Instantiate(transform.root.FindChild("ITEM/" + itemName + "/Icon").gameObject);
		ii.transform.parent = parent;
		ii.transform.localPosition = Vector3.zero;
		ii.transform.localScale = Vector3.one;
	}
	
	public void DeleteGiftIcon () {
		// Fetched here when not yet set, since this can run outside DisplayGiftItem.
		if(!scrUtil){
			scrUtil = transform.root.GetComponent<Utility>();
		}
		scrUtil.DestroyFolder(transform.FindChild("GiftItem1"));
		scrUtil.DestroyFolder(transform.FindChild("GiftItem2"));
		scrUtil.DestroyFolder(transform.FindChild("GiftItem3"));
	}
	
	public void SetGiftCollider (bool OnOff) {
		transform.FindChild("GiftItem1").GetComponent<BoxCollider2D>().enabled = OnOff;
		transform.FindChild("GiftItem2").GetComponent<BoxCollider2D>().enabled = OnOff;
		transform.FindChild("GiftItem3").GetComponent<BoxCollider2D>().enabled = OnOff;
		// The background collider is always the opposite of the slot colliders.
		transform.FindChild("ForYouBG").GetComponent<BoxCollider2D>().enabled = !OnOff;
	}
	
	public void TappedForYou (int GiftSlot) {
		main scrMain = transform.root.GetComponent<main>();
		scrMain.InstalledApps = transform.root.FindChild("System").GetComponent<InstallApp>().InstalledPackage();
		scrMain.InstallCheckTime = System.DateTime.Now.Ticks;
		// GiftSlot must be 0 to 2. The stored value is the rolled item number, not the slot index.
		scrMain.GiftSlotNum = GiftItemList[GiftSlot];
		Debug.Log(" - GiftItem  touched slot:" + scrMain.GiftSlotNum + " apps:" + scrMain.InstalledApps + " time:" + new System.DateTime(scrMain.InstallCheckTime));
		GameFeat.Popup();
		transform.root.GetComponent<save>().SaveData();
	}
	
	public void OpenAppCCloud () {
		appCCloud.Ad.OpenAdView();
	}
}
