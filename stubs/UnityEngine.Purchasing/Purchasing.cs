// Stand-in of Unity IAP (billing): it sets up the products it is given, answers every purchase
// as not paid and finds nothing to restore. Only a test may make purchases pay or set a price.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString = "";
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string pId) => all.Find(p => p.definition.id == pId);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController pController, IExtensionProvider pExtensions);
		void OnInitializeFailed(InitializationFailureReason pReason);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs pArgs);
		void OnPurchaseFailed(Product pProduct, PurchaseFailureReason pReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string pProductId);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> pCallback);
	}
	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(StandardPurchasingModule pModule) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string pId, ProductType pType)
		{
			var pProduct = new Product { definition = new ProductDefinition { id = pId, type = pType } };
			pProduct.metadata.localizedPriceString = UnityPurchasing.priceForTest;
			products.all.Add(pProduct);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>For tests only: purchases are paid.</summary>
		public static bool payForTest;
		/// <summary>For tests only: the price text of the products set up after it.</summary>
		public static string priceForTest = "";

		public static void Initialize(IStoreListener pListener, ConfigurationBuilder pBuilder)
		{
			// Here the listener hears OnInitialized at once, inside this call, and
			// OnInitializeFailed is never sent, while Unity IAP reports initialization later and
			// asynchronously.
			pListener.OnInitialized(new Store { listener = pListener, products = pBuilder.products }, new Store());
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(string pProductId)
			{
				Product pProduct = products.WithID(pProductId);
				// Both outcomes arrive inside this call, and the value ProcessPurchase returns is
				// ignored, while in Unity IAP a Pending result keeps the transaction open until it
				// is confirmed.
				if (payForTest && pProduct != null)
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = pProduct });
				else
					listener.OnPurchaseFailed(pProduct, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
			public void RestoreTransactions(Action<bool> pCallback) { pCallback(true); }
		}
	}
}
