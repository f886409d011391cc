using UnityEngine;
using System.Collections.Generic;
using Soomla;

namespace Soomla.Store.Example
{
	/// <summary>
	/// This class holds examples of all of Soomla Store's event handlers.
	/// Each event handler is a method that implements a special event handler 
	/// for various Store events.
	/// Note that we set the event handlers in the constructor.
	/// </summary>
	public class ExampleEventHandler {
				
		/// <summary>
		/// Sets the event handlers.
		/// After this object is created, the event handlers will work.
		/// </summary>
		public ExampleEventHandler() {
			//setting event handlers.
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketRefund += onMarketRefund;
			StoreEvents.OnItemPurchased += onItemPurchased;
			
			StoreEvents.OnGoodEquipped += onGoodEquipped;
			StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
			StoreEvents.OnGoodUpgrade += onGoodUpgrade;
			
			StoreEvents.OnBillingSupported += onBillingSupported;
			StoreEvents.OnBillingNotSupported += onBillingNotSupported;
			
			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
			StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
			
			StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
			StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
			
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnIabServiceStarted += onIabServiceStarted;
			StoreEvents.OnIabServiceStopped += onIabServiceStopped;
		}
		
		public void onUnexpectedStoreError(int errorCode) {
			SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);
		}

		
		/**
		 * Asset Events
		 */
		
		
		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
			#if UNITY_EDITOR
			string text = string.Format("You purchased {0}.", pvi.Name);
			SoomlaUtils.LogDebug("ExampleEventHandler", text);
			#endif
		}
		
		public void onMarketRefund(PurchasableVirtualItem pvi) {
			#if UNITY_EDITOR
			string text = string.Format("Refunded {0}.", pvi.Name);
			SoomlaUtils.LogDebug("ExampleEventHandler", text);
			#endif
		}

		public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
		{
			Debug.Log("item key " + pvi.ItemId);
			//Update value
			foreach(KeyValuePair<int, string> item in Helper.ShopItemToPurchasableItemID)
			{
				Debug.Log("item key " + item.Key + " value " + item.Value);
				if(item.Value == pvi.ItemId)
				{
					Debug.Log("Buy ID OK " + item.Key);
					Debug.Log("Buy value " + item.Value);
					int value = 0;
					switch(item.Value)
					{
						case "gems388":
							value = 388;
							DataManager.Instance.User.Base.Gems += value;
							DataManager.Instance.NetworkObj.SendGoldGems(0, value);
							LorraNex.StoreScreen.Instance.ItemGem.rewardQuantity = value;
							ItemGetScreen.Instance.ItemList.Clear();
							ItemGetScreen.Instance.ItemList.Add(LorraNex.StoreScreen.Instance.ItemGem);
							ItemGetScreen.Instance.Show();
							break;

						case "gems968":
							value = 968;
							DataManager.Instance.User.Base.Gems += value;
							DataManager.Instance.NetworkObj.SendGoldGems(0, value);
							LorraNex.StoreScreen.Instance.ItemGem.rewardQuantity = value;
							ItemGetScreen.Instance.ItemList.Clear();
							ItemGetScreen.Instance.ItemList.Add(LorraNex.StoreScreen.Instance.ItemGem);
							ItemGetScreen.Instance.Show();
							break;

						case "gems1938":
							value = 1938;
							DataManager.Instance.User.Base.Gems += value;
							DataManager.Instance.NetworkObj.SendGoldGems(0, value);
							LorraNex.StoreScreen.Instance.ItemGem.rewardQuantity = value;
							ItemGetScreen.Instance.ItemList.Clear();
							ItemGetScreen.Instance.ItemList.Add(LorraNex.StoreScreen.Instance.ItemGem);
							ItemGetScreen.Instance.Show();
							break;

						case "gems4838":
							value = 4838;
							DataManager.Instance.User.Base.Gems += value;
							DataManager.Instance.NetworkObj.SendGoldGems(0, value);
							LorraNex.StoreScreen.Instance.ItemGem.rewardQuantity = value;
							ItemGetScreen.Instance.ItemList.Clear();
							ItemGetScreen.Instance.ItemList.Add(LorraNex.StoreScreen.Instance.ItemGem);
							ItemGetScreen.Instance.Show();
							break;

						case "gems9688":
							value = 9688;
							DataManager.Instance.User.Base.Gems += value;
							DataManager.Instance.NetworkObj.SendGoldGems(0, value);
							LorraNex.StoreScreen.Instance.ItemGem.rewardQuantity = value;
							ItemGetScreen.Instance.ItemList.Clear();
							ItemGetScreen.Instance.ItemList.Add(LorraNex.StoreScreen.Instance.ItemGem);
							ItemGetScreen.Instance.Show();
							break;
					}

					DataManager.Instance.NetworkObj.SendPackage(item.Key, item.Value, "GooglePlay");

					if(item.Value == "offer1" || item.Value == "offer2" || item.Value == "offer3")
					{
						Debug.Log("Buy packspecial ");
						LorraNex.UpgradesScreen.Instance.PurchasedPack(item.Value);
					}
							
				}
			}
		}
		

		
		/**
		 * Virtual Goods
		 */
		
		public void onGoodEquipped(EquippableVG good) {
			#if UNITY_EDITOR
			string text = string.Format("Good {0} was just equipped.", good.Name);
			SoomlaUtils.LogDebug("ExampleEventHandler", text);
			#endif
		}
		
		public void onGoodUnequipped(EquippableVG good) {
			#if UNITY_EDITOR
			string text = string.Format("Good {0} was just unequipped.", good.Name);
			SoomlaUtils.LogDebug("ExampleEventHandler", text);
			#endif
		}
		
		public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
			#if UNITY_EDITOR
			string text = string.Format("Good {0} was just upgraded to {1}", good.Name, currentUpgrade.Name);
			SoomlaUtils.LogDebug("ExampleEventHandler", text);
			#endif
		}
		
		/**
		 * Billing 
		 */
		public void onBillingSupported() {
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "Billing is supported on this device");
			#endif
		}
		
		public void onBillingNotSupported() {
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "Billing is NOT supported on this device");
			#endif
		}		

		/**
		 * OnMarketPurchaseStarted
		 */
		public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onMarketPurchaseStarted called ");
			#endif
		}

		public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onItemPurchaseStarted called ");
			#endif
		}

		/**
		 * onMarketPurchaseCancelled
		 */
		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onMarketPurchaseCancelled called ");
			#endif
		}

		/**
		 * onCurrencyBalanceChanged
		 */
		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onCurrencyBalanceChanged called ");
			#endif
		}

		/**
		 * onGoodBalanceChanged
		 */
		public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onGoodBalanceChanged called ");
			#endif
		}

		/**
		 * onRestoreTransactionsStarted
		 */
		public void onRestoreTransactionsStarted()
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onRestoreTransactionsStarted called ");
			#endif
		}

		/**
		 * onRestoreTransactionsFinished
		 */
		public void onRestoreTransactionsFinished(bool success)
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onRestoreTransactionsFinished called ");
			#endif
		}

		/**
		 * onSoomlaStoreInitialized
		 */
		public void onSoomlaStoreInitialized()
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onSoomlaStoreInitialized called ");
			#endif
		}

		/**
		 * onIabServiceStarted
		 */
		public void onIabServiceStarted()
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onIabServiceStarted called ");
			#endif
		}

		/**
		 * onIabServiceStopped
		 */
		public void onIabServiceStopped()
		{
			#if UNITY_EDITOR
			SoomlaUtils.LogDebug("ExampleEventHandler", "onIabServiceStopped called ");
			#endif
		}
	}
}
