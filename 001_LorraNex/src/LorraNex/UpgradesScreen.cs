/*
 * Matches a purchased product ID to an OfferPack in Packs and grants it. The pack's gold and gems
 * are added to the local user and sent to the server, and each item ID is bought from the shop
 * list. The gold and gem amounts are then shown through ItemGetScreen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LorraNex{
	/// <summary>
	/// Special-offer packs: grants a bought pack's gold, gems and shop items.
	/// </summary>
	public class UpgradesScreen : MonoBehaviour {

		[System.Serializable]
		public class OfferPack
		{
			public string ProductId;
			public int Gold;
			public int Gems;
			public List<int> ItemIDs = new List<int>();
		}

		public static UpgradesScreen Instance;
		public List<OfferPack> Packs = new List<OfferPack>();

		void Start()
		{
			Instance = this;
			gameObject.SetActive(false);
		}

		public void PurchasedPack(string productId)
		{
			OfferPack pack = Packs.Where(p => p.ProductId == productId).FirstOrDefault();
			DataManager.Instance.User.Base.Gold += pack.Gold;
			DataManager.Instance.User.Base.Gems += pack.Gems;
			DataManager.Instance.NetworkObj.SendGoldGems(pack.Gold, pack.Gems);
			foreach(int id in pack.ItemIDs)
			{
				DataManager.Instance.BuyItem(ItemShopDatabase.Instance.ListShop.Where(p => p.ID == id).FirstOrDefault(), true, true);
			}

			// The shared reward items take this pack's amounts. For example, offer3 fills two
			// slots with 20000 gold and 300 gems, and the bought items are not listed.
			ItemGetScreen.Instance.ItemList.Clear();
			if(pack.Gold > 0)
			{
				ResoureManager.Instance.ItemGold.rewardQuantity = pack.Gold;
				ItemGetScreen.Instance.ItemList.Add(ResoureManager.Instance.ItemGold);
			}
			if(pack.Gems > 0)
			{
				ResoureManager.Instance.ItemGem.rewardQuantity = pack.Gems;
				ItemGetScreen.Instance.ItemList.Add(ResoureManager.Instance.ItemGem);
			}
			ItemGetScreen.Instance.Show();
		}
	}
}
