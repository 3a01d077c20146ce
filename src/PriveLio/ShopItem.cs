namespace PriveLio
{
	/// <summary>
	/// A product of the store: its price id for billing, and the item and count it credits.
	/// </summary>
	public class ShopItem
	{
		public string id;
		public bool consumable;
		public string itemID;
		public int count;

		private string priceID;

		public ShopItem(string id, string priceID, bool consumable, string itemID, int count)
		{
			this.id = id;
			this.priceID = priceID;
			this.consumable = consumable;
			this.itemID = itemID;
			this.count = count;
		}

		public string GetPriceID()
		{
			return priceID;
		}
	}
}
