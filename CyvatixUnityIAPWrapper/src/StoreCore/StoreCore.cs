/*
 * Declares what a store implementation offers and the data it reports back. IStore has four calls
 * and four events, and the events' arguments carry the outcome: a bool and error text for
 * connecting and restoring, a PurchaseResult with the Product for a purchase, and a Product array
 * for the catalogue. Product is a serializable record with public fields, so JsonUtility can fill
 * it, as Program does with ID, StoreId and ProductType. The event argument classes have private
 * setters, so a handler sees only the values given to their constructors.
 */
using System;

namespace Cyvatix.StoreCore
{
	public interface IStore
	{
		event EventHandler<ResultEventArgs> ConnectResult;
		event EventHandler<StorePurchaseResultArgs> Purchased;
		event EventHandler<ResultEventArgs> Restored;
		event EventHandler<StoreResponceProductsEventArgs> ProductsResponsed;

		void Connect();
		void PurchaseProduct(string productId);
		void RestorePurchases();
		void RequestProducts();
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public enum StoreType
	{
		GooglePlay,
		AppleAppStore,
		MacAppStore,
		WinRT,
	}

	public enum PurchaseResult
	{
		Fail,
		Complete,
		Deferred,
	}

	public enum StoreState
	{
		Initial,
		Connection,
		Purchase,
		Restore,
	}

	//Поля открыты, чтобы продукты можно было задать в ассете настроек.
	[Serializable]
	public class Product
	{
		public string ID;
		public string StoreId;
		public ProductType ProductType;
		public string Price;
		public string Title;
		public string Description;
		public bool IsBought;
	}

	public class ResultEventArgs : EventArgs
	{
		public bool Result { get; private set; }
		public string Error { get; private set; }

		public ResultEventArgs(bool result, string error)
		{
			Result = result;
			Error = error;
		}
	}

	public class StorePurchaseResultArgs : EventArgs
	{
		public PurchaseResult Result { get; private set; }
		public Product Product { get; private set; }
		public string Error { get; private set; }

		/// <summary>
		/// Stores a null Product, so a handler must check Product before using it on results built
		/// this way.
		/// </summary>
		public StorePurchaseResultArgs(PurchaseResult result, string error) : this(result, null, error)
		{
		}

		public StorePurchaseResultArgs(PurchaseResult result, Product product, string error)
		{
			Result = result;
			Product = product;
			Error = error;
		}
	}

	public class StoreResponceProductsEventArgs : EventArgs
	{
		public bool Result { get; private set; }
		public Product[] Products { get; private set; }

		public StoreResponceProductsEventArgs(bool result, Product[] products)
		{
			Result = result;
			Products = products;
		}
	}

	public static class StoreManager
	{
		//Время ожидания ответа магазина в секундах.
		public const int STORE_TIMEOUT = 30;
	}
}
