// Stand-in for the app store's in-app billing (Google Play / App Store purchases of real-money
// diamonds, costumes and blessings), written for this project from the game's calls (PurchasesHandler).
// It is offline: it knows no product's price and answers every purchase unpaid, only recording what
// was asked in Store.Requests. Only a test's own calls may change that: Store.SetPriceForTest gives a
// product a price and Store.PayForTest = true makes the purchases go through.
using System.Collections.Generic;

public static class Store
{
	public static readonly List<string> Requests = new List<string>();
	static readonly Dictionary<string, string> _prices = new Dictionary<string, string>();

	// The test's part: while true, purchases are paid.
	public static bool PayForTest;

	// The test's part: the price the store shows for productId.
	public static void SetPriceForTest(string productId, string price)
	{
		_prices[productId] = price;
	}

	// The test's part: back to offline, no prices, nothing recorded.
	public static void ResetForTest()
	{
		PayForTest = false;
		_prices.Clear();
		Requests.Clear();
	}

	// The product's localized price, or "" when the store does not know it.
	public static string GetPrice(string productId)
	{
		string price;
		return productId != null && _prices.TryGetValue(productId, out price) ? price : string.Empty;
	}

	// Asks the store to charge for productId; true only when it was paid.
	public static bool Purchase(string productId)
	{
		Requests.Add("purchase " + productId);
		return PayForTest;
	}
}
