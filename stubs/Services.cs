// Stand-ins for the ad service (Ads) and the billing service (IAPSystem), which are not on these
// machines. Ads prints each request. IAPSystem takes no payment: every product is unpaid and a purchase
// never completes; only a test's own call may mark a product owned.
using System;
using System.Collections.Generic;

public class Ads {
	public static readonly Ads Instance = new Ads();

	public void ShowDefaultAd() { Console.WriteLine("[ads] show default ad"); }
	public void HideBanner() { Console.WriteLine("[ads] hide banner"); }
}

public class IAPSystem {
	public const string kDisableAds = "disable_ads";
	public static readonly IAPSystem Instance = new IAPSystem();

	// Set by tests alone.
	internal readonly List<string> owned = new List<string>();

	public void PurchaseProduct(string product, Action<string> onPurchased) {
		Console.WriteLine("[billing] purchase " + product + (owned.Contains(product) ? ": owned" : ": unpaid"));
		if (owned.Contains(product)) onPurchased(null);
	}

	public void RestorePurchases(Action<List<string>> onRestored) {
		Console.WriteLine("[billing] restore: " + owned.Count + " owned");
		onRestored(new List<string>(owned));
	}
}
