// Stand-in for the billing service (in-app purchases, the store page). It answers as for a player
// who has not paid: IsRich is false and every purchase fails, unless a test sets `paid`.
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio.Store
{
	public static class UncleBill
	{
		/// <summary>
		/// Off by default; only a test's own call sets it, to act as a player who has paid.
		/// </summary>
		public static bool paid;

		public static bool IsRich
		{
			get { return paid; }
		}

		/// <summary>
		/// Reports through the callback whether the purchase went through.
		/// </summary>
		public static void AskForBuy(string priceID, bool consumable, Callback<bool> callback)
		{
			Debug.Log(string.Format("[billing] buy {0} (consumable {1}): {2}", priceID, consumable, paid ? "paid" : "failed"));
			callback(paid);
		}

		public static void OpenStore(object target, bool review)
		{
			Debug.Log("[billing] store page opens" + (review ? " for a review" : ""));
		}
	}
}

namespace PriveLio
{
	/// <summary>
	/// The shop's catalog.
	/// </summary>
	public class UncleBillContext
	{
		private Dictionary<string, ShopItem> catalog = new Dictionary<string, ShopItem>();

		public UncleBillContext()
		{
			catalog.Add("hint", new ShopItem("hint", "hint_5", true, "hint", 5));
		}

		/// <summary>
		/// Null for an id the shop does not hold.
		/// </summary>
		public ShopItem GetShopItemByID(string id)
		{
			ShopItem item;
			catalog.TryGetValue(id, out item);
			return item;
		}
	}
}
