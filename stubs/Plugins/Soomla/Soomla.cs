// Stand-in for the Soomla Store SDK (not Soomla): logging, store events as public delegate fields, item classes.
// The billing stand-in answers unpaid: nothing here ever raises a purchase; only a caller's own invocation of an event does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogError(string tag, string msg) { Debug.LogError(tag + " " + msg); }
	}
}

namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		public string Name;
		public string ItemId;
		protected VirtualItem(string name, string itemId) { Name = name; ItemId = itemId; }
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchasableVirtualItem(string name, string itemId) : base(name, itemId) { }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string itemId) : base(name, itemId) { }
	}

	public class EquippableVG : VirtualGood
	{
		public EquippableVG(string name, string itemId) : base(name, itemId) { }
	}

	public class UpgradeVG : VirtualGood
	{
		public UpgradeVG(string name, string itemId) : base(name, itemId) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string itemId) : base(name, itemId) { }
	}

	// Fields (not events) so that a host or test can raise them directly, e.g. StoreEvents.OnItemPurchased(item, payload).
	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<EquippableVG> OnGoodEquipped = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
	}
}
