// Stand-in for the Soomla store (in-app billing): billing is not rebuilt. The market answers unpaid,
// so BuyItem prints that the purchase was not paid and raises nothing. Only a test's own call to
// SoomlaStore.SetPaidForTest(true) makes purchases paid; paid items are kept in memory for
// RestoreTransactions.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualGood[] GetGoods();
	}

	public class PurchaseWithMarket {
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price) {
			ProductId = productId;
			Price = price;
		}
	}

	public class VirtualItem {
		public string Name;
		public string Description;
		public string ItemId;

		public VirtualItem(string name, string description, string itemId) {
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class PurchasableVirtualItem : VirtualItem {
		public PurchaseWithMarket PurchaseType;

		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType) {
		}
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType) {
		}
	}

	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	public static class SoomlaStore {
		static IStoreAssets assets;
		static bool paid;
		static readonly List<PurchasableVirtualItem> paidItems = new List<PurchasableVirtualItem>();

		public static void Initialize(IStoreAssets storeAssets) {
			assets = storeAssets;
		}

		// For tests only: switches the market between paid and unpaid answers; unpaid forgets
		// what was paid before.
		public static void SetPaidForTest(bool isPaid) {
			paid = isPaid;
			if (!isPaid)
				paidItems.Clear();
		}

		public static void RestoreTransactions() {
			Console.WriteLine("[store] restore");
			foreach (PurchasableVirtualItem item in paidItems.ToArray())
				RaisePurchase(item);
		}

		internal static void Buy(string itemId) {
			PurchasableVirtualItem item = Find(itemId);
			if (item == null) {
				Console.WriteLine("[store] no item " + itemId);
			} else if (!paid) {
				Console.WriteLine("[store] purchase of " + itemId + " not paid");
			} else {
				if (!paidItems.Contains(item))
					paidItems.Add(item);
				Console.WriteLine("[store] " + itemId + " purchased");
				RaisePurchase(item);
			}
		}

		static PurchasableVirtualItem Find(string itemId) {
			if (assets != null) {
				foreach (VirtualGood good in assets.GetGoods()) {
					if (good.ItemId == itemId)
						return good;
				}
			}
			return null;
		}

		static void RaisePurchase(PurchasableVirtualItem item) {
			if (StoreEvents.OnMarketPurchase != null)
				StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
		}
	}

	public static class StoreInventory {
		public static void BuyItem(string itemId) {
			SoomlaStore.Buy(itemId);
		}
	}
}
