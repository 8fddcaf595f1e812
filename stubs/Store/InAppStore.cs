// Stand-in for the billing store: nothing can be bought here, so no product is unlocked and no purchase ever
// succeeds. (Tests alone may mark a product bought, by reflection on m_PurchasedProducts.)
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store: products bought and purchase events.
/// </summary>
public class InAppStore
{
	private static InAppStore m_Instance;

	/// <summary>
	/// Raised with the product identifier when a purchase succeeds.
	/// </summary>
	public Action<string> m_PurchaseSucceeded;

	private HashSet<string> m_PurchasedProducts = new HashSet<string>();

	public static InAppStore Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new InAppStore();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// The country of the store account: here, the country of this machine's culture; empty when it names none.
	/// </summary>
	public string StoreCountry
	{
		get
		{
			string culture = System.Globalization.CultureInfo.CurrentCulture.Name;
			int dash = culture.LastIndexOf('-');
			return dash >= 0 ? culture.Substring(dash + 1) : string.Empty;
		}
	}

	public void InitStore(string publicKey)
	{
		Debug.Log("InAppStore (stand-in): store opened, nothing is bought");
	}

	/// <summary>
	/// Asks to buy the product: the purchase is refused and nothing is bought.
	/// </summary>
	public void PurchaseProduct(string productId)
	{
		Debug.Log("InAppStore (stand-in): purchase of " + productId + " refused, nothing is bought");
	}

	/// <summary>
	/// Whether the product has been bought.
	/// </summary>
	public bool IsProductUnlocked(string productId)
	{
		return m_PurchasedProducts.Contains(productId);
	}
}
