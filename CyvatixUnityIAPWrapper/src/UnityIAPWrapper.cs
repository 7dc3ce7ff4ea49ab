/*
 * Adapts Unity IAP to the IStore interface: each public request is queued as a coroutine on
 * m_coroutineQueue, and each routine checks the connection, starts a store operation and then
 * polls once per second until a Unity IAP callback or the timeout settles it. The single field
 * m_currentState marks which operation is pending; the callbacks and the three Process helpers act
 * only when it matches, raise the matching event and reset it to Initial, which ends the polling
 * loop. Connect has to succeed before purchases, restores or product requests, which otherwise
 * report failure at once.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Purchasing;
using Cyvatix.Core;
using Cyvatix.Tools;
using Cyvatix.StoreCore;
using Product = Cyvatix.StoreCore.Product;

namespace Cyvatix.UnityIAPWrapper
{
	public class UnityIAPWrapper : IStore, IStoreListener
	{
		/// <summary>
		/// Set only in OnInitialized; together with m_storeExtensionProvider it decides
		/// IsConnected.
		/// </summary>
		private IStoreController m_storeController;
		private IExtensionProvider m_storeExtensionProvider;
		
		private CoroutineQueue m_coroutineQueue = new CoroutineQueue();
		/// <summary>
		/// Shared by every routine and callback, so it names the one operation whose result is
		/// still awaited.
		/// </summary>
		private StoreState m_currentState = StoreState.Initial;
		
		private bool IsConnected => m_storeController != null && m_storeExtensionProvider != null;

		public event EventHandler<ResultEventArgs> ConnectResult;
		public event EventHandler<StorePurchaseResultArgs> Purchased;
		public event EventHandler<ResultEventArgs> Restored;
		public event EventHandler<StoreResponceProductsEventArgs> ProductsResponsed;

		public UnityIAPSettings Settings { get; private set; }
		public Product[] Products { get; private set; }

		/// <summary>
		/// Rejects a null settings asset; Products starts as the configured list and is replaced
		/// later by RequestProducts with store data.
		/// </summary>
		public UnityIAPWrapper(UnityIAPSettings settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings", "Параметр 'settings' равен 'null'.");
			}
			
			Settings = settings;
			Products = Settings.Products;
		}
		
		#region IStore
		/// <summary>
		/// The IStore calls only queue work; their results arrive later through the four events.
		/// </summary>
		public void Connect()
		{
			m_coroutineQueue.Enqueue(ConnectionRoutine());
		}
		
		public void PurchaseProduct(string productId)
		{
			m_coroutineQueue.Enqueue(PurchaseProductRoutine(productId));
		}
		
		public void RestorePurchases()
		{
			m_coroutineQueue.Enqueue(RestorePurchasesRoutine());
		}
		
		public void RequestProducts()
		{
			m_coroutineQueue.Enqueue(RequestProductsRoutine());
		}
		#endregion
		
		#region Converters
		//Преобразование информации о продукте из типа UnityEngine.Purchasing.Product в тип Cyvatix.StoreCore.Product
		private Product ConvertProduct(UnityEngine.Purchasing.Product product)
		{
			// Copies identifiers, localized metadata and receipt state; IsBought is true whenever
			// the store holds a receipt for the product.
			return new Product()
			{
				ID = product.definition.id,
				StoreId = product.definition.storeSpecificId,
				ProductType = ConvertProductType(product.definition.type),
				Price = product.metadata.localizedPriceString,
				Title = product.metadata.localizedTitle,
				Description = product.metadata.localizedDescription,
				IsBought = product.hasReceipt
			};
		}
		
		//Преобразование типа продукта из типа Cyvatix.StoreCore.ProductType в тип UnityEngine.Purchasing.ProductType
		private UnityEngine.Purchasing.ProductType ConvertProductType(Cyvatix.StoreCore.ProductType type)
		{
			// Values outside the three listed cases fall back to Consumable, as in the reverse
			// conversion below.
			switch (type)
			{
				case Cyvatix.StoreCore.ProductType.Consumable:                return UnityEngine.Purchasing.ProductType.Consumable;
				case Cyvatix.StoreCore.ProductType.NonConsumable:             return UnityEngine.Purchasing.ProductType.NonConsumable;
				case Cyvatix.StoreCore.ProductType.Subscription:              return UnityEngine.Purchasing.ProductType.Subscription;
				default: return UnityEngine.Purchasing.ProductType.Consumable;
			}
		}
		
		//Преобразование типа продукта из типа UnityEngine.Purchasing.ProductType в тип Cyvatix.StoreCore.ProductType
		private Cyvatix.StoreCore.ProductType ConvertProductType(UnityEngine.Purchasing.ProductType type)
		{
			switch (type)
			{
				case UnityEngine.Purchasing.ProductType.Consumable:    return Cyvatix.StoreCore.ProductType.Consumable;
				case UnityEngine.Purchasing.ProductType.NonConsumable: return Cyvatix.StoreCore.ProductType.NonConsumable;
				case UnityEngine.Purchasing.ProductType.Subscription:  return Cyvatix.StoreCore.ProductType.Subscription;
				default: return Cyvatix.StoreCore.ProductType.Consumable;
			}
		}
		
		//Преобразование типа магазина из типа Cyvatix.StoreCore.StoreType в строку с идентификатором типа
		private string ConvertStoreType(Cyvatix.StoreCore.StoreType type)
		{
			// The returned string keys the store-specific ID inside the IDs given to AddProduct;
			// unlisted store types fall back to GooglePlay.
			switch (type)
			{
				case Cyvatix.StoreCore.StoreType.GooglePlay:           return "GooglePlay";
				case Cyvatix.StoreCore.StoreType.AppleAppStore:        return "AppleAppStore";
				case Cyvatix.StoreCore.StoreType.MacAppStore:          return "MacAppStore";
				case Cyvatix.StoreCore.StoreType.WinRT:                return "WinRT";
				default: return "GooglePlay";
			}
		}
		#endregion
		
		#region Routines
		private IEnumerator ConnectionRoutine()
		{
			// A repeated Connect after success reports success at once without initializing Unity
			// IAP again.
			if (IsConnected)
			{
				ResultEventArgs args = new ResultEventArgs(true, "");
				ConnectResult.SafeInvoke(this, args);
				yield break;
			}
			
			// Set before Initialize so that ConnectProcess, reached from OnInitialized or
			// OnInitializeFailed, accepts the result.
			m_currentState = StoreState.Connection;
			
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);

			//Конфигурирование для GooglePlay. Обязательно при подключении к нему.
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(Settings.AppSignature);

			//Конфигурирование для Microsoft. Обязательно при подключении к нему.
			builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;

			// Every configured product is registered under its ID, with its StoreId bound to the
			// one store in Settings; for example AppleAppStore binds StoreId to the key
			// "AppleAppStore".
			for (int i = 0; i < Settings.Products.Length; i++)
			{
				Product product = Settings.Products[i];
				builder.AddProduct(product.ID, ConvertProductType(product.ProductType), new IDs { { product.StoreId, ConvertStoreType(Settings.StoreType) } });
			}
			
			// Initialization finishes asynchronously through OnInitialized or OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
			
			int seconds = 0;
			// With a timeout of 3, checks run at about 0, 1, 2 and 3 seconds and the fourth
			// reports "Timeout"; ConnectProcess then resets the state, so the loop exits after the
			// next wait.
			while (m_currentState == StoreState.Connection)
			{				
				// Ends the wait as soon as both store objects have been stored.
				if (IsConnected)
				{
					break;
				}
				
				if (seconds >= Cyvatix.StoreCore.StoreManager.STORE_TIMEOUT)
				{
					ConnectProcess(false, "Timeout");
				}
				seconds++;
				yield return new WaitForSeconds(1f);
			}
		}
		
		private IEnumerator PurchaseProductRoutine(string productId)
		{
			if (!IsConnected) 
			{
				Debug.LogError("Подключение не было выполнено.");
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(PurchaseResult.Fail, "");
				Purchased.SafeInvoke(this, args);
				yield break;
			}
			
			// Looks the product up by its own ID, not its store-specific ID.
			UnityEngine.Purchasing.Product product = m_storeController.products.WithID(productId);
            if (product == null)
            {
				Debug.LogError(string.Format("Продукт с идентификатором {0} не найден.", productId));
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(PurchaseResult.Fail, "");
				Purchased.SafeInvoke(this, args);
				yield break;
            }

			// A product that already has a receipt is reported as Complete with its data instead
			// of being bought again.
			if (product.hasReceipt)
			{
				Debug.LogWarning(string.Format("Продукт с идентификатором {0} уже куплен.", productId));
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(PurchaseResult.Complete, ConvertProduct(product), "");
				Purchased.SafeInvoke(this, args);
				yield break;
			}

			if (!product.availableToPurchase)
			{
				Debug.LogError(string.Format("Продукт с идентификатором {0} не доступен для покупки.", productId));
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(PurchaseResult.Fail, "");
				Purchased.SafeInvoke(this, args);
				yield break;
			}
			
			// Set before InitiatePurchase so that callbacks raised for this purchase find the
			// Purchase state and are accepted.
			m_currentState = StoreState.Purchase;
			m_storeController.InitiatePurchase(product);
			
			int i = 0;
			// Same one-second polling as connect; it ends when ProcessPurchase, OnPurchaseFailed,
			// PurchaseDeferred or the timeout calls PurchaseProcess, so a deferred purchase ends
			// this wait with Deferred.
			while (m_currentState == StoreState.Purchase)
			{
				if (i >= Cyvatix.StoreCore.StoreManager.STORE_TIMEOUT)
				{
					PurchaseProcess(PurchaseResult.Fail, null, "Timeout");
				}
				i++;
				yield return new WaitForSeconds(1f);
			}
		}
		
		private IEnumerator RestorePurchasesRoutine()
		{
			if (!IsConnected) 
			{
				Debug.LogError("Подключение не было выполнено.");
				ResultEventArgs args = new ResultEventArgs(false, "");
				Restored.SafeInvoke(this, args);
				yield break;
			}
			
			m_currentState = StoreState.Restore;

			// Only iPhone and macOS players call the Apple restore, whose result comes back
			// through RestoreTransactions.
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
			{
				m_storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(RestoreTransactions);
				
				int i = 0;
				while (m_currentState == StoreState.Restore)
				{
					if (i >= Cyvatix.StoreCore.StoreManager.STORE_TIMEOUT)
					{
						RestoringProcess(false, "Timeout");
					}
					i++;
					yield return new WaitForSeconds(1f);
				}
			}
			else
			{
				Debug.Log("Платформа не поддерживает восстановление покупок.");
				// Other platforms report success at once; the state is Restore here, so the event
				// is raised.
				RestoringProcess(true);
			}
		}
		
		private IEnumerator RequestProductsRoutine()
		{
			if (!IsConnected) 
			{
				Debug.LogError("Подключение не было выполнено.");
				StoreResponceProductsEventArgs args = new StoreResponceProductsEventArgs(false, null);
				ProductsResponsed.SafeInvoke(this, args);
				yield break;
			}

			// The result array is index-aligned with Settings.Products; an entry stays null when
			// the controller has no product with that ID.
			Product[] products = new Product[Settings.Products.Length];
			for (int i = 0; i < Settings.Products.Length; i++)
			{
				UnityEngine.Purchasing.Product product = m_storeController.products.WithID(Settings.Products[i].ID);
				if (product != null)
                {
					products[i] = ConvertProduct(product);
				}
			}
			
			// Replaces the configured list, so later readers of Products see store prices and
			// titles.
			Products = products;
			StoreResponceProductsEventArgs args2 = new StoreResponceProductsEventArgs(true, products);
			ProductsResponsed.SafeInvoke(this, args2);
			yield break;
		}
		#endregion
		
		#region Callbacks
		private void RestoreTransactions(bool transactionResult)
		{
			RestoringProcess(transactionResult, "");
		}
		
		/// <summary>
		/// Registered through the Apple extensions in OnInitialized; it has effect only while a
		/// purchase is pending.
		/// </summary>
		private void PurchaseDeferred(UnityEngine.Purchasing.Product product)
		{
			PurchaseProcess(PurchaseResult.Deferred, null, "Product Deferred");
		}

		/// <summary>
		/// Returning Complete tells Unity IAP the transaction is finished. When no purchase is
		/// pending, as for a transaction delivered at startup or by a restore, Purchased is raised
		/// directly so the result still reaches listeners.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs eventArgs)
		{
			Product product = ConvertProduct(eventArgs.purchasedProduct);

			if (m_currentState == StoreState.Purchase)
			{
				PurchaseProcess(PurchaseResult.Complete, product);
			}
			else
			{
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(PurchaseResult.Complete, product, "");
				Purchased.SafeInvoke(this, args);
			}
			
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Fails the pending purchase with the reason name, or raises Purchased directly when no
		/// purchase is waiting.
		/// </summary>
		public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason purchaseFailureReason)
		{
			Debug.LogError(string.Format("Ошибка покупки. Продукт: '{0}', Причина: {1}", product.definition.storeSpecificId, purchaseFailureReason));
			
			if (m_currentState == StoreState.Purchase)
			{
				PurchaseProcess(PurchaseResult.Fail, null, purchaseFailureReason.ToString());
			}
			else
			{
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(PurchaseResult.Fail, purchaseFailureReason.ToString());
				Purchased.SafeInvoke(this, args);
			}
		}

		/// <summary>
		/// Storing both objects makes IsConnected true; if the connect routine has already timed
		/// out, ConnectProcess raises nothing but the connection stays usable.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			m_storeController = controller;
			m_storeExtensionProvider = extensions;
			m_storeExtensionProvider.GetExtension<IAppleExtensions>().RegisterPurchaseDeferredListener(PurchaseDeferred);

			ConnectProcess(true);
		}
		
		/// <summary>
		/// Three known reasons get a specific log line; every reason then reaches ConnectResult as
		/// its enum name.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogError("Подключение не выполнено.");
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown: 		{ Debug.LogError("Приложение неправильно загружено на соответствующей консоли издателя."); }break;
				case InitializationFailureReason.PurchasingUnavailable: { Debug.LogError("Покупки выключены в настройках устройства."); }break;
				case InitializationFailureReason.NoProductsAvailable: { Debug.LogError("Нет доступных продуктов для покупки."); }break;
			}

			ConnectProcess(false, error.ToString());
		}
		#endregion
		
		
		#region Private routines
		/// <summary>
		/// Raises ConnectResult only while a connection is pending, so a second result for the same
		/// attempt is dropped; the reset to Initial ends the polling loop.
		/// </summary>
		private void ConnectProcess(bool connectionResult, string errorMessage = "")
		{
			if (m_currentState == StoreState.Connection)
			{
				ResultEventArgs args = new ResultEventArgs(connectionResult, errorMessage);
				ConnectResult.SafeInvoke(this, args);
				m_currentState = StoreState.Initial;
			}
		}
		
		/// <summary>
		/// Same guard for purchases: the first of callback or timeout wins and later results are
		/// ignored.
		/// </summary>
		private void PurchaseProcess(PurchaseResult result, Product product = null, string errorMessage = "")
		{
			if (m_currentState == StoreState.Purchase)
			{
				StorePurchaseResultArgs args = new StorePurchaseResultArgs(result, product, errorMessage);
				Purchased.SafeInvoke(this, args);
				m_currentState = StoreState.Initial;
			}
		}
		
		/// <summary>
		/// Same guard for restores, fed by the Apple callback, the timeout or the
		/// unsupported-platform path.
		/// </summary>
		private void RestoringProcess(bool restoringResult, string errorMessage = "")
		{
			if (m_currentState == StoreState.Restore)
			{
				ResultEventArgs args = new ResultEventArgs(restoringResult, errorMessage);
				Restored.SafeInvoke(this, args);
				m_currentState = StoreState.Initial;
			}
		}
		#endregion
	}
}
