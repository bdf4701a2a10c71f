/*
 * Subscribes to Soomla StoreEvents when constructed and passes purchase results to the
 * SoomStoreMain component on the "System" child of the object named "Main". A successful market
 * purchase calls SuccessPurchaseItem with the item ID. A cancellation or an unexpected store error
 * calls CancelPurchaseItem. The other events are only logged. Handlers are never removed, so each
 * new instance adds another full set.
 */
using UnityEngine;
using Soomla.Store;

public class EventHandler {
	
	public EventHandler() {
		StoreEvents.OnSoomlaStoreInitialized += onStoreInitialized;
		StoreEvents.OnMarketPurchaseStarted += this.onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += this.onMarketPurchase;		
		StoreEvents.OnItemPurchaseStarted += this.onItemPurchaseStarted;
		StoreEvents.OnItemPurchased += this.onItemPurchased;
		StoreEvents.OnUnexpectedErrorInStore += this.onUnexpectedErrorInStore;
		StoreEvents.OnMarketPurchaseCancelled += this.onMarketPurchaseCancelled;
	}
	
	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
		Debug.Log (" -- OnMarketPurchaseStarted: "+pvi.ItemId);
	}
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, string payload) {
		Debug.Log (" -- OnMarketPurchase: "+pvi.ItemId);
		GameObject.Find ("Main").transform.FindChild ("System").GetComponent <SoomStoreMain>().SuccessPurchaseItem(pvi.ItemId);
	}	
	
	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
		Debug.Log (" -- onItemPurchaseStarted " + pvi.ItemId);
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		Debug.Log (" -- onItemPurchased " + pvi.ItemId);
	}

	public void onStoreInitialized() {
		Debug.Log (" -- OnSoomlaStoreInitialized");
	}

	public void onUnexpectedErrorInStore(string message) {
		Debug.Log (" -- OnUnexpectedErrorInStore\n >"+message);
		// Here CancelPurchaseItem gets the error message and not an item ID. It therefore receives
		// both kinds of string.
		GameObject.Find ("Main").transform.FindChild ("System").GetComponent <SoomStoreMain>().CancelPurchaseItem (message);
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		Debug.Log (" -- onMarketPurchaseCancelled"+pvi.ItemId);
		GameObject.Find ("Main").transform.FindChild ("System").GetComponent <SoomStoreMain>().CancelPurchaseItem (pvi.ItemId);
	} 
}
