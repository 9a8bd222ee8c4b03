// Stand-in for the Prime31 in-app purchase plug-ins (the cross-store IAP wrapper and Google's
// billing): a billing service, not rebuilt. It answers unpaid: product data comes back for the
// products asked for, a purchase answers false, a restore finds nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
}

public static class IAP
{
	/// <summary>Answers a purchase of this product id; the store answers unpaid.</summary>
	public static Func<string, bool> purchaseAnswer = productId => false;

	public static void init(string androidPublicKey)
	{
		Host.Print("iap: init");
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		string[] ids = Application.platform == RuntimePlatform.IPhonePlayer ? iosProductIdentifiers : androidSkus;
		List<IAPProduct> products = new List<IAPProduct>();
		foreach (string id in ids)
			products.Add(new IAPProduct { productId = id, title = id });
		completionHandler(products);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler)
	{
		Host.Print("iap: purchase " + productId);
		completionHandler(purchaseAnswer(productId));
	}

	/// <summary>Calls back once for each product bought earlier: never, here.</summary>
	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		Host.Print("iap: restore");
	}
}

public static class GoogleIAB
{
	public static void queryInventory(string[] skus)
	{
		Host.Print("iab: queryInventory " + string.Join(",", skus));
	}
}
