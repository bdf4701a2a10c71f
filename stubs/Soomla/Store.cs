// Stand-in for the Soomla store plugin (not Soomla's code): item balances, virtual currency
// among them, kept for real in soomla.json in the app's data folder, and purchases with real
// money, which the market answers unpaid (cancelled) unless a test's own call has made it pay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Soomla.Store
{
	public class VirtualItem
	{
		public string ItemId;
		public VirtualItem(string itemId) { ItemId = itemId; }
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchasableVirtualItem(string itemId) : base(itemId) { }
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem, string, string> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<string> OnUnexpectedErrorInStore;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
	}

	public static class SoomlaStore
	{
		static bool payNext;

		public static void Initialize()
		{
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
		}

		// For a test only: the market takes the money for the next purchase.
		public static void PayNextPurchase() { payNext = true; }

		internal static bool TakePayment()
		{
			bool paid = payNext;
			payNext = false;
			return paid;
		}
	}

	public static class StoreInventory
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "soomla.json"); } }

		static Dictionary<string, int> Balances()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
		}

		static void Change(string itemId, int amount)
		{
			Dictionary<string, int> b = Balances();
			b[itemId] = GetItemBalance(itemId) + amount;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(b));
		}

		public static int GetItemBalance(string itemId) { int n; return Balances().TryGetValue(itemId, out n) ? n : 0; }
		public static void GiveItem(string itemId, int amount) { Change(itemId, amount); }

		// a balance does not go below zero
		public static void TakeItem(string itemId, int amount) { Change(itemId, -Math.Min(amount, GetItemBalance(itemId))); }

		// A purchase with real money through the market.
		public static void BuyItem(string itemId)
		{
			var item = new PurchasableVirtualItem(itemId);
			if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(item);
			if (!SoomlaStore.TakePayment()) {
				if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			// Gives one unit of the bought id itself, whereas Soomla gives what the item defines,
			// such as a pack's currency amount.
			GiveItem(itemId, 1);
			if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(item, Guid.NewGuid().ToString(), string.Empty);
			if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(item, string.Empty);
		}
	}
}
