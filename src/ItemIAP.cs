/*
 * Buys the shop item named by itemID through the store. On success the item is added to the wallet
 * and saved, and in every case the optional callback receives the purchase result.
 */
using UnityEngine;
using Store = PriveLio.Store;
using Debugger = PriveLio.Diagnostics.Debugger;
using Context = PriveLio.Context;
using ShopItem = PriveLio.ShopItem;
using Wallet = PriveLio.Wallet;

public class ItemIAP : MonoBehaviour 
{
	public string itemID;

	public void Buy(Callback<bool> callbackFunc = null)
	{
		ShopItem shopItem = Context.UncleBill.GetShopItemByID(itemID);
		Debugger.Assert(shopItem != null);

		string priceID = shopItem.GetPriceID();
		bool isConsumable = shopItem.consumable;

		Store.UncleBill.AskForBuy(priceID, isConsumable, (success) => {
			if (success)
			{
				Wallet.Gain(shopItem);
				Wallet.Save();
			}
			else
			{
				Debug.Log("Purchase Fail");
			}

			if (callbackFunc != null)
			{
				callbackFunc(success);
			}
		});
	}
}
