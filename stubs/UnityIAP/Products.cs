// Stand-in for Unity IAP: the products, their definitions and store metadata.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public class Product
	{
		internal Product(string id)
		{
			definition = new ProductDefinition(id);
			metadata = new ProductMetadata(id);
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase
		{
			// Always true in this stub, whereas Unity IAP reports whether the store offered the
			// product.
			get { return true; }
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }

		public string storeSpecificId
		{
			// The general id here; in Unity IAP it is the id given for the current store.
			get { return id; }
		}
	}

	/// <summary>A plain price of 0.99 US dollars; title and description are the product id.</summary>
	public class ProductMetadata
	{
		internal ProductMetadata(string id)
		{
			localizedTitle = id;
			localizedDescription = id;
		}

		public string localizedPriceString
		{
			get { return "$0.99"; }
		}

		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }

		public string isoCurrencyCode
		{
			get { return "USD"; }
		}

		public decimal localizedPrice
		{
			get { return 0.99m; }
		}
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product WithID(string id)
		{
			return Array.Find(products, p => p.definition.id == id);
		}

		public Product[] all
		{
			get { return products; }
		}
	}

	/// <summary>A product's id in each store.</summary>
	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> idsByStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				idsByStore[store] = id;
		}

		public IEnumerator GetEnumerator()
		{
			return idsByStore.GetEnumerator();
		}
	}

	public class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class AmazonApps
	{
		public const string Name = "AmazonAppStore";
	}
}
