/*
 * Holds one in-app purchase entry: its store product id and what buying it grants (type, amount,
 * set). After LoadProduct it also holds the store's localized title, description and price.
 * GetIAPItem builds the fixed part. LoadProduct runs once the store returns the matching Product;
 * until then valid is false and FallbackPriceString returns "-".
 */
using UnityEngine;
using UnityEngine.Purchasing;
using RenleDex;

public class IAPItem
{
		public string productId;
		public TTIAPType iapType;
		public int value;
		public TTSetID setId;
		public ProductType productType;

		public Product product;

		public string title;
		public string text;
		public string currencySymbol;
		public string localizedPriceString;

		// base on price in local currency
		public decimal priceInLocalCurrency;

		public string amazonId;
    
		public IAPItem SetAmazonID(string anAmazonId)
		{
	        amazonId = anAmazonId;
			return this;
		}

		public bool valid
		{
			get {
				return product != null;
			}
		}

		public string FallbackPriceString()
		{
			if (product == null)
				return "-";
			
			// Joins the decimal price and ISO code with no separator, so 0.99 and USD give
			// "0.99USD".
			string priceString = priceInLocalCurrency.ToString() +  product.metadata.isoCurrencyCode;
			Debug.Log("Fallback price string: " + priceString);
			return priceString;
		}
	
		public static IAPItem GetIAPItem(string aProductId, TTIAPType iapType, ProductType aProductType, int val, TTSetID aSetId = TTSetID.TTSetIDNone)
		{
			IAPItem item = new IAPItem();
	
			item.productId = aProductId;
			item.productType = aProductType;
			item.iapType = iapType;
			item.value = val;
			item.setId = aSetId;

			return item;
		}

		public void LoadProduct(Product aProduct)
		{
			product = aProduct;
			title = product.metadata.localizedTitle;
			text = product.metadata.localizedDescription;
			currencySymbol =  product.metadata.isoCurrencyCode;

			localizedPriceString = product.metadata.localizedPriceString;
			priceInLocalCurrency  = product.metadata.localizedPrice;
		}
}
