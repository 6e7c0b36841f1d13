/*
 * Declares the game's purchasable products to Unity IAP and keeps one IAPItem per product id for
 * lookup. InitProducts builds the ConfigurationBuilder once, registering each item under its id
 * for the Apple and Google Play stores and under its Amazon id. After the store initializes,
 * ProductsLoaded copies each returned Product's store data into the matching item. Lookups return
 * null for unknown ids.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;
using RenleDex;

public class ProductListBuilder
{
        /// <summary>
        /// Null until InitProducts creates it; AddProduct is only called after that.
        /// </summary>
        ConfigurationBuilder builder;

        Dictionary<string,IAPItem> iapItems = new Dictionary<string, IAPItem>(10);

		public ProductListBuilder()
		{
		}

		/// <summary>
		/// A null array does nothing, and products whose id was never registered are skipped.
		/// </summary>
		public void ProductsLoaded(Product[] products)
		{
			if (products == null)
				return;

			foreach (Product product in products)
			{
				IAPItem item = GetIAPItem(product.definition.id);
				if (item != null)
				{
					item.LoadProduct(product);
				}
			}
		}

		public IAPItem GetIAPItem(string itemId)
		{
			if ((iapItems == null) || !iapItems.ContainsKey(itemId))
				return null;
			
			return iapItems[itemId];
		}
 
		/// <summary>
		/// Linear scan that returns the first single-set unlock whose set id matches, or null.
		/// </summary>
		public IAPItem GetIAPItemForSet(TTSet forSet)
 		{
 			foreach (IAPItem iap in iapItems.Values)
 			{
 				if ((iap.iapType == TTIAPType.UnlockOneSet) && (iap.setId == forSet.setID))
 					return iap;
 			}
 			return null;
 		}
    
		public ConfigurationBuilder InitProducts()
		{
			// Repeat calls return the same builder without adding the products again.
			if (builder == null)
			{
				builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				// The int is the grant amount: for finite helmet packs (20, 50, 150) it is the
				// number of helmets added per purchase, and one-off unlocks use 1.
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPHelmetSmall, TTIAPType.FiniteHelmet, ProductType.Consumable, 20).SetAmazonID((IAPS_Amazon.kIAPHelmetSmall)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPHelmetMedium, TTIAPType.FiniteHelmet, ProductType.Consumable, 50).SetAmazonID((IAPS_Amazon.kIAPHelmetMedium)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPHelmetLarge, TTIAPType.FiniteHelmet, ProductType.Consumable, 150).SetAmazonID((IAPS_Amazon.kIAPHelmetLarge)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPHelmetInfinite, TTIAPType.InfiniteHelmet, ProductType.NonConsumable, 1).SetAmazonID((IAPS_Amazon.kIAPHelmetInfinite)), null);

				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPUnlockAllSets, TTIAPType.UnlockAllSets, ProductType.NonConsumable, 1).SetAmazonID((IAPS_Amazon.kIAPUnlockAllSets)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPUnlockFitnessRoom, TTIAPType.UnlockOneSet, ProductType.NonConsumable, 1, TTSetID.TTSetIDFitnessRoom).SetAmazonID((IAPS_Amazon.kIAPUnlockFitnessRoom)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPUnlockGameRoom, TTIAPType.UnlockOneSet, ProductType.NonConsumable, 1, TTSetID.TTSetIDGameRoom).SetAmazonID((IAPS_Amazon.kIAPUnlockGameRoom)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPUnlockGarage, TTIAPType.UnlockOneSet, ProductType.NonConsumable, 1, TTSetID.TTSetIDGarage).SetAmazonID((IAPS_Amazon.kIAPUnlockGarage)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPUnlockLivingRoom, TTIAPType.UnlockOneSet, ProductType.NonConsumable, 1, TTSetID.TTSetIDLivingRoom).SetAmazonID((IAPS_Amazon.kIAPUnlockLivingRoom)), null);

				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPNoAds, TTIAPType.NoAds, ProductType.NonConsumable, 1).SetAmazonID((IAPS_Amazon.kIAPNoAds)), null);
				AddProduct(IAPItem.GetIAPItem(IAPS.kIAPSpecialPack, TTIAPType.ChristmasPack, ProductType.NonConsumable, 30), null);
			}

			return builder;
		}

        void AddProduct(IAPItem item, string googlePlayId = null)
        {
	        iapItems[item.productId] = item;
	        // A repeated productId overwrites the earlier dictionary entry. The Google Play id
	        // falls back to productId when none is given, as every call here does.
	        builder.AddProduct(item.productId, item.productType, new IDs{{item.productId, AppleAppStore.Name},{googlePlayId??item.productId, GooglePlay.Name}, {item.amazonId, AmazonApps.Name}});
        }
}
