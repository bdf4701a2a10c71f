using UnityEngine;
using Soomla.Store;

// The wallet of candy and the purchases with real money, kept by the Soomla store
public class SoomStoreMain : MonoBehaviour {
	const string CANDY = "candy";

	// the store's callbacks, heard once for the whole run
	static EventHandler handler;

	[HideInInspector] public bool isSoomStoreProcessing;

	void Awake() {
		if(handler == null) handler = new EventHandler();
		SoomlaStore.Initialize();
	}

	public void StartPurchaseItem(string itemId) {
		// Stays true while the shop dialog is open, whether the purchase was paid or cancelled;
		// only EndShop clears it.
		isSoomStoreProcessing = true;
		StoreInventory.BuyItem(itemId);
	}

	public void SuccessPurchaseItem(string itemId) {
		// Only a paid purchase reserves a save. A cancel goes straight to the dialog.
		main.ReserveSave = true;
		FinishPurchase("Success");
	}

	public void CancelPurchaseItem(string itemId) {
		FinishPurchase("Failure");
	}

	// the shop's dialog shows the result and ends the purchase with EndShop
	void FinishPurchase(string resName) {
		DialogShop diag = transform.root.FindChild("UICameraPos/UI/Shop/PurchaseDialog").GetComponent<DialogShop>();
		diag.StartCoroutine(diag.FinishSoomla(resName));
	}

	public void EndShop() {
		isSoomStoreProcessing = false;
		transform.root.GetComponent<main>().RedrawCoinCandyLevel();
	}

	public int GetCandyCurrency() {
		return StoreInventory.GetItemBalance(CANDY);
	}

	/// <summary>
	/// Reserves a save only when asked, while GiftCandy does so by default.
	/// </summary>
	public void ConsumeCandy(int num, bool isReserveSave = false) {
		StoreInventory.TakeItem(CANDY, num);
		if(isReserveSave) main.ReserveSave = true;
	}

	// isTotal: candy found in the game, counted for its achievements
	public void GiftCandy(int num, bool isReserveSave = true, bool isTotal = false) {
		StoreInventory.GiveItem(CANDY, num);
		// Only gifts marked isTotal add to TotalCandy, and ConsumeCandy never lowers it.
		if(isTotal) {
			transform.root.GetComponent<main>().TotalCandy += num;
			transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchieveTotalCandy();
		}
		if(isReserveSave) main.ReserveSave = true;
	}
}
