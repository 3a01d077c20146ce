using UnityEngine;
using PriveLio.Flux;

namespace PriveLio
{
	/// <summary>
	/// Item counts by item id, kept in PlayerPrefs.
	/// </summary>
	public static class Wallet
	{
		private const string KEY_PREFIX = "Wallet.";

		/// <summary>
		/// Fired on every change with the item and its new count.
		/// </summary>
		public static Callback<InventoryItem, int> itemChangedCallback;

		public static int GetItemCount(string id)
		{
			return PlayerPrefs.GetInt(KEY_PREFIX + id, 0);
		}

		public static void Gain(string id, int count)
		{
			SetItemCount(id, GetItemCount(id) + count);
		}

		/// <summary>
		/// Credits the item and count the shop item holds.
		/// </summary>
		public static void Gain(ShopItem shopItem)
		{
			Gain(shopItem.itemID, shopItem.count);
		}

		/// <summary>
		/// Spends only what is there; the callback, when given, says whether it was spent.
		/// </summary>
		public static void Use(string id, int count, Callback<bool> callback)
		{
			int held = GetItemCount(id);
			bool spent = held >= count;
			if (spent)
			{
				SetItemCount(id, held - count);
			}

			if (callback != null)
			{
				callback(spent);
			}
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		private static void SetItemCount(string id, int count)
		{
			PlayerPrefs.SetInt(KEY_PREFIX + id, count);
			if (itemChangedCallback != null)
			{
				itemChangedCallback(new InventoryItem(id), count);
			}
		}
	}
}

namespace PriveLio.Flux
{
	public class InventoryItem
	{
		public string id;

		public InventoryItem(string id)
		{
			this.id = id;
		}
	}
}
