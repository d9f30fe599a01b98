/**
 * 所有内购平台基础类,
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// One purchasable product, found by ID, virtual coin amount or price through the lookups below.
/// </summary>
public class InAppProductItem
{
	public string ProductID;
	public int VirtualCoin;
	public float Price;
	public string Currency;

	public InAppProductItem()
	{
	}
}

public abstract class InAppProductSupport : MonoBehaviour
{
	
	/// <summary>
	/// Callback that receives a product item and answers true or false for a transaction.
	/// </summary>
	public delegate bool DoConfirmTransaction(InAppProductItem t);

	
	/// <summary>
	/// Static, so the product list is shared by every subclass and replaced as a whole by each
	/// InitIAP call.
	/// </summary>
	protected static List<InAppProductItem> _iapProduct = new List<InAppProductItem>();
	protected static DoConfirmTransaction _confirmTransaction;
	protected static string _confirmTransactionURL = string.Empty;
	protected static string _currencyType;
	protected static string _publicKey;

	/// <summary>
	/// The URL overload clears the confirmation delegate, while the delegate overload sets the URL
	/// to null, so only one confirmation route is set after either call.
	/// </summary>
	public static void InitIAP(string currencyType, IEnumerable<InAppProductItem> items, string confirmURL, string publicKey = "")
	{
		_publicKey = publicKey;
		_currencyType = currencyType;
		_confirmTransaction = null;
		_confirmTransactionURL = confirmURL;
		// Clearing before AddRange makes a second InitIAP replace the list instead of appending; a
		// null items argument makes AddRange throw after the list is already empty.
		_iapProduct.Clear();
		_iapProduct.AddRange(items);
	}

	public static void InitIAP(string currencyType, IEnumerable<InAppProductItem> items, DoConfirmTransaction doConfirm, string publicKey = "")
	{
		_publicKey = publicKey;
		_currencyType = currencyType;
		_confirmTransaction = doConfirm;
		_confirmTransactionURL = null;
		_iapProduct.Clear();
		_iapProduct.AddRange(items);
	}

	/// <summary>
	/// Returns the first match in list order, so with duplicate coin values the earliest item wins;
	/// null when nothing matches.
	/// </summary>
	public static InAppProductItem FindAppProductItemWithCoin(int virtualCoin)
	{
		foreach (InAppProductItem item in _iapProduct)
		{
			if (item.VirtualCoin == virtualCoin)
				return item;
		}
		return null;
	}

	public static InAppProductItem FindAppProductItemWithID(string id)
	{
		foreach (InAppProductItem item in _iapProduct)
		{
			if (item.ProductID == id)
				return item;
		}
		return null;
	}

	public static InAppProductItem FindAppProductItemWithPrice(float price)
	{
		foreach (InAppProductItem item in _iapProduct)
		{
			// Exact float equality: 0.99f matches only a stored Price holding the identical float
			// value.
			if (item.Price == price)
				return item;
		}
		return null;
	}

	/// <summary>
	/// IDs keep the list's order, so index i here matches item i of the product list.
	/// </summary>
	public static string[] GetProductItemIDs()
	{
		string[] ids = new string[_iapProduct.Count];
		for (int i = 0; i < ids.Length; ++i)
		{
			ids[i] = _iapProduct[i].ProductID;
		}
		return ids;
	}

	public abstract bool Charge(int amount, string detailID);
}
