// Stand-in for the OpenIAB billing plugin (namespace OnePF). There is no store behind it: billing answers unpaid,
// and a purchase exists only when a test has recorded it with the host-side OpenIAB.RecordPurchase.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
	}

	public class Options
	{
		public bool checkInventory;
		public string[] prefferedStoreNames = new string[0];
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
		public const string STORE_YANDEX = "com.yandex.store";
		public const string STORE_AMAZON = "com.amazon.apps";
	}

	public class Purchase
	{
		public string Sku { get; private set; }

		public static Purchase CreateFromSku(string sku)
		{
			return new Purchase { Sku = sku };
		}
	}

	public class SkuDetails
	{
		public string Sku { get; private set; }
		public string Title { get; private set; }
		public string Description { get; private set; }
		public string Price { get; private set; }

		public SkuDetails(string sku, string title, string description, string price)
		{
			Sku = sku;
			Title = title;
			Description = description;
			Price = price;
		}
	}

	// What the store answered to one query: the purchases held at that moment and the details of the SKUs asked for.
	public class Inventory
	{
		readonly List<Purchase> purchases;
		readonly List<SkuDetails> skus;

		public Inventory(List<Purchase> purchases, List<SkuDetails> skus)
		{
			this.purchases = purchases;
			this.skus = skus;
		}

		public List<Purchase> GetAllPurchases() { return new List<Purchase>(purchases); }
		public List<SkuDetails> GetAllAvailableSkus() { return new List<SkuDetails>(skus); }
		public Purchase GetPurchase(string sku) { return purchases.Find(p => p.Sku == sku); }
		public List<string> GetAllOwnedSkus() { return purchases.ConvertAll(p => p.Sku); }
	}

	public static class OpenIABEventManager
	{
		public static Action<string> billingNotSupportedEvent;
		public static Action billingSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
		public static Action<string> transactionRestoredEvent;
	}

	public static class OpenIAB
	{
		static readonly List<string> held = new List<string>();
		static readonly List<string> asked = new List<string>();
		static readonly Dictionary<string, SkuDetails> listed = new Dictionary<string, SkuDetails>();

		public static bool IsBound { get; private set; }

		public static void init(Options options)
		{
			IsBound = true;
			if (OpenIABEventManager.billingSupportedEvent != null) OpenIABEventManager.billingSupportedEvent();
		}

		public static void unbindService()
		{
			IsBound = false;
		}

		// Asks again for every SKU asked for so far.
		public static void queryInventory()
		{
			queryInventory(new string[0]);
		}

		public static void queryInventory(string[] skus)
		{
			foreach (string sku in skus)
				if (!asked.Contains(sku)) asked.Add(sku);
			List<SkuDetails> details = asked.ConvertAll(s => listed.ContainsKey(s) ? listed[s] : new SkuDetails(s, "", "", ""));
			Inventory inventory = new Inventory(held.ConvertAll(Purchase.CreateFromSku), details);
			if (OpenIABEventManager.queryInventorySucceededEvent != null) OpenIABEventManager.queryInventorySucceededEvent(inventory);
		}

		public static void purchaseProduct(string sku, string payload)
		{
			if (!held.Contains(sku))
			{
				if (OpenIABEventManager.purchaseFailedEvent != null) OpenIABEventManager.purchaseFailedEvent(1, "Not paid: " + sku);
				return;
			}
			if (OpenIABEventManager.purchaseSucceededEvent != null) OpenIABEventManager.purchaseSucceededEvent(Purchase.CreateFromSku(sku));
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (!held.Remove(purchase.Sku))
			{
				if (OpenIABEventManager.consumePurchaseFailedEvent != null) OpenIABEventManager.consumePurchaseFailedEvent("Not owned: " + purchase.Sku);
				return;
			}
			if (OpenIABEventManager.consumePurchaseSucceededEvent != null) OpenIABEventManager.consumePurchaseSucceededEvent(purchase);
		}

		// The purchases still held are the ones never consumed: the non-consumables.
		public static void restoreTransactions()
		{
			foreach (string sku in held.ToArray())
				if (OpenIABEventManager.transactionRestoredEvent != null) OpenIABEventManager.transactionRestoredEvent(sku);
		}

		// Test side (the game never calls these): a test plays the player paying for a SKU, or the store listing a product.
		public static void RecordPurchase(string sku)
		{
			held.Add(sku);
		}

		public static void ListProduct(string sku, string title, string description, string price)
		{
			listed[sku] = new SkuDetails(sku, title, description, price);
		}

		public static void Clear()
		{
			held.Clear();
			asked.Clear();
			listed.Clear();
			IsBound = false;
		}
	}
}
