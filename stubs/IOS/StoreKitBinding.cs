// Stand-in for the Prime31 StoreKit plug-in's binding as the game's vendor changed it: a component on
// the "StoreKitManager" object whose purchase and restore take callbacks, with those callback types,
// the product type and the game-facing result delegate OnIOSPaySuccess. A billing service: it answers
// unpaid (payments off, a purchase fails, a restore finds nothing) unless a test's own call sets
// PaidByTest. It records what it was asked; its answers come on a later frame through StoreKitManager.
using System.Collections.Generic;
using UnityEngine;

public delegate void OnStoreKitPurchaseProductSuccessCallback(string productIdentifier, string receipt, int quantity);

public delegate void OnStoreKitPurchaseProductFailedCallback(string error);

public delegate void OnIOSPaySuccess(bool success, int purchaseId, string productIdentifierOrError);

/// <summary>A product the store knows (the game only keeps a list of them).</summary>
public class StoreKitProduct
{
}

public class StoreKitBinding : MonoBehaviour
{
	public const string CannotPay = "Cannot connect to iTunes Store";
	public const string UnknownProduct = "Invalid product identifier";
	public const string NothingToRestore = "No purchases to restore";

	/// <summary>Only a test sets this; nothing in the program does.</summary>
	public static bool PaidByTest;

	/// <summary>The product ids asked for with requestProductData.</summary>
	public static readonly List<string> Products = new List<string>();
	/// <summary>Every purchase asked for, paid or not.</summary>
	public static readonly List<string> Purchases = new List<string>();
	/// <summary>The purchases the store completed (paid): what a restore gives back.</summary>
	public static readonly List<string> Completed = new List<string>();

	public static void requestProductData(string productIdentifiers)
	{
		Products.AddRange(productIdentifiers.Split(','));
	}

	public static bool canMakePayments()
	{
		return PaidByTest;
	}

	public static void purchaseProduct(string productIdentifier, int quantity, OnStoreKitPurchaseProductSuccessCallback success, OnStoreKitPurchaseProductFailedCallback failed)
	{
		Purchases.Add(productIdentifier);
		if (!Products.Contains(productIdentifier))
			StoreKitManager.Later(() => failed?.Invoke(UnknownProduct));
		else if (!PaidByTest)
			StoreKitManager.Later(() => failed?.Invoke(CannotPay));
		else
		{
			Completed.Add(productIdentifier);
			string receipt = Receipt(Completed.Count - 1);
			StoreKitManager.Later(() => success?.Invoke(productIdentifier, receipt, quantity));
		}
	}

	public static void restoreCompletedTransactions(OnStoreKitPurchaseProductSuccessCallback success, OnStoreKitPurchaseProductFailedCallback failed)
	{
		if (Completed.Count == 0)
			StoreKitManager.Later(() => failed?.Invoke(NothingToRestore));
		for (int i = 0; i < Completed.Count; i++)
		{
			string productIdentifier = Completed[i], receipt = Receipt(i);
			StoreKitManager.Later(() => success?.Invoke(productIdentifier, receipt, 1));
		}
	}

	static string Receipt(int transaction)
	{
		return "transaction " + (transaction + 1) + ": " + Completed[transaction];
	}
}
