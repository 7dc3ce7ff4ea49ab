/*
 * Tests the Unity IAP wrapper, run over EngineHost frames. Store builds the settings from a json
 * product list, wraps them and records every event into lists held by the test. Each test then
 * calls the wrapper and runs one second of frames so that the asynchronous answers arrive.
 * Payments are declined unless UnityPurchasing.TestPaymentsAccepted is set, and EngineTest resets
 * it to false for each test.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvatix.StoreCore;
using Cyvatix.UnityIAPWrapper;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	public class StoreTests : EngineTest
	{
		const string kTwoProducts = @"[
			{ ""ID"": ""gems"", ""StoreId"": ""com.game.gems"", ""ProductType"": ""Consumable"" },
			{ ""ID"": ""no_ads"", ""StoreId"": ""com.game.no_ads"", ""ProductType"": ""NonConsumable"" } ]";

		/// <summary>
		/// xUnit creates a new instance of the class for each test, so these lists start empty
		/// every time.
		/// </summary>
		readonly List<ResultEventArgs> connected = new List<ResultEventArgs>();
		readonly List<StorePurchaseResultArgs> purchased = new List<StorePurchaseResultArgs>();
		readonly List<ResultEventArgs> restored = new List<ResultEventArgs>();
		readonly List<StoreResponceProductsEventArgs> responsed = new List<StoreResponceProductsEventArgs>();

		UnityIAPWrapper Store(string products = kTwoProducts)
		{
			var settings = ScriptableObject.CreateInstance<UnityIAPSettings>();
			// The products array is wrapped into the settings' serialized m_products field.
			JsonUtility.FromJsonOverwrite(@"{ ""m_products"": " + products + " }", settings);
			var store = new UnityIAPWrapper(settings);
			store.ConnectResult += (sender, e) => connected.Add(e);
			store.Purchased += (sender, e) => purchased.Add(e);
			store.Restored += (sender, e) => restored.Add(e);
			store.ProductsResponsed += (sender, e) => responsed.Add(e);
			return store;
		}

		[Fact]
		public void ConnectThenRequestProductsGivesBothProductsConverted()
		{
			var store = Store();
			store.Connect();
			store.RequestProducts();
			EngineHost.Run(1);

			Assert.True(connected.Single().Result);
			var products = responsed.Single().Products;
			Assert.Equal(new[] { "gems", "no_ads" }, products.Select(p => p.ID));
			Assert.Equal("com.game.no_ads", products[1].StoreId);
			Assert.Equal(Cyvatix.StoreCore.ProductType.NonConsumable, products[1].ProductType);
			Assert.False(products[1].IsBought);
		}

		[Fact]
		public void UnpaidPurchaseFails()
		{
			var store = Store();
			store.Connect();
			store.PurchaseProduct("no_ads");
			EngineHost.Run(1);

			Assert.Equal(PurchaseResult.Fail, purchased.Single().Result);
			Assert.Equal("PaymentDeclined", purchased.Single().Error);
		}

		[Fact]
		public void PaidPurchaseCompletesAndABoughtProductCompletesAgain()
		{
			UnityPurchasing.TestPaymentsAccepted = true;
			var store = Store();
			store.Connect();
			store.PurchaseProduct("no_ads");
			store.PurchaseProduct("no_ads");
			EngineHost.Run(1);

			Assert.Equal(2, purchased.Count);
			Assert.All(purchased, e => Assert.Equal(PurchaseResult.Complete, e.Result));
			Assert.All(purchased, e => Assert.True(e.Product.ID == "no_ads" && e.Product.IsBought));
		}

		[Fact]
		public void CallsBeforeConnectAndAnUnknownProductFail()
		{
			var store = Store();
			store.PurchaseProduct("no_ads");
			store.RestorePurchases();
			store.RequestProducts();
			store.Connect();
			store.PurchaseProduct("gold");
			EngineHost.Run(1);

			// Before Connect, the purchase, the restore and the product request all fail; after
			// it, the unknown id "gold" fails too, which gives two failed purchases in call order.
			Assert.Equal(new[] { PurchaseResult.Fail, PurchaseResult.Fail }, purchased.Select(e => e.Result));
			Assert.False(restored.Single().Result);
			Assert.False(responsed.Single().Result);
		}

		[Fact]
		public void RestoreAnswersOnDesktopAndThroughAppleExtensions()
		{
			var store = Store();
			store.Connect();
			store.RestorePurchases();
			EngineHost.Run(1);
			Application.platform = RuntimePlatform.IPhonePlayer;
			store.RestorePurchases();
			EngineHost.Run(1);

			Assert.Equal(new[] { true, true }, restored.Select(e => e.Result));
		}

		[Fact]
		public void SettingsWithNoProductFailToConnect()
		{
			Store("[]").Connect();
			EngineHost.Run(1);

			Assert.False(connected.Single().Result);
			Assert.Equal("NoProductsAvailable", connected.Single().Error);
		}
	}
}
