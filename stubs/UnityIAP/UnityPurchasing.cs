// Stand-in for Unity IAP: a store that initializes with the game's products and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		UserCancelled,
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			if (!products.Exists(p => p.definition.id == id))
				products.Add(new Product(id));
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class UnityPurchasing
	{
		/// <summary>Answers at once: OnInitialized with exactly the products the builder holds.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener, new ProductCollection(builder.products.ToArray()));
			Debug.Log("Unity IAP: store initialized with " + builder.products.Count + " products");
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The store: every purchase fails unpaid (PaymentDeclined) unless a test has called
	/// ApprovePurchasesForTests(true); restoring finds nothing. Answers come at once.
	/// </summary>
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool approvePurchases;

		readonly IStoreListener listener;

		internal StandInStore(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		/// <summary>For tests only: true makes later purchases go through ProcessPurchase.</summary>
		public static void ApprovePurchasesForTests(bool approve)
		{
			approvePurchases = approve;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (approvePurchases)
			{
				Debug.Log("Unity IAP: purchase of " + product.definition.id + " approved for a test");
				listener.ProcessPurchase(new PurchaseEventArgs(product));
				return;
			}
			Debug.Log("Unity IAP: purchase of " + product.definition.id + " not paid");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		/// <summary>The restore runs and finds no purchase: true, and no product is delivered.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Unity IAP: restore found no purchases");
			if (callback != null)
				callback(true);
		}
	}
}
