// Stand-in for the Unity IAP billing service: products come back as configured, and every purchase is declined unless a test's own call switches payments on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		PaymentDeclined,
		Unknown,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata
	{
		/// <summary>
		/// These strings are always empty here, whereas Unity IAP fills price, title and
		/// description from the store.
		/// </summary>
		public string localizedPriceString { get; } = "";
		public string localizedTitle { get; } = "";
		public string localizedDescription { get; } = "";
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool hasReceipt { get; internal set; }
		public bool availableToPurchase => true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_Products = new List<Product>();

		public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (var store in stores)
			{
				m_Ids[store] = id;
			}
		}

		public IEnumerator GetEnumerator() => m_Ids.GetEnumerator();
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IMicrosoftConfiguration : IStoreConfiguration
	{
		bool useMockBillingSystem { get; set; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration, IMicrosoftConfiguration
	{
		internal readonly ProductCollection m_Products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public T Configure<T>() where T : IStoreConfiguration => (T)(object)this;

		public void SetPublicKey(string key)
		{
		}

		public bool useMockBillingSystem { get; set; }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Takes the first store ID given, whatever the store, or the product id when none is
			// given. Unity IAP picks the ID listed for the active store.
			string storeId = storeIDs.Cast<KeyValuePair<string, string>>().Select(p => p.Value).FirstOrDefault() ?? id;
			m_Products.m_Products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Off: every purchase is declined. Only a test's own call switches it on.
		/// </summary>
		public static bool TestPaymentsAccepted { get; set; }

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener m_Listener;
			internal Action<Product> m_DeferredListener;

			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product)
			{
				if (!TestPaymentsAccepted)
				{
					m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.hasReceipt = true;
				// The return value of ProcessPurchase is ignored, so Pending leaves nothing open.
				// Unity IAP keeps a pending transaction until it is confirmed.
				m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

			/// <summary>
			/// Always reports success at once, whereas Unity IAP asks Apple's store and answers
			/// later.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback) => callback(true);

			public void RegisterPurchaseDeferredListener(Action<Product> callback) => m_DeferredListener = callback;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.m_Products.m_Products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new Store { m_Listener = listener, products = builder.m_Products };
			listener.OnInitialized(store, store);
		}
	}
}
