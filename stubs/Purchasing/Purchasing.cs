// Stands in for Unity IAP (UnityEngine.Purchasing), the billing store. Nothing is charged: every
// purchase fails as unpaid unless a test's own call (StoreHost.ApproveNextPurchase) approved it;
// an approved one gets a receipt in Unity's Google Play form. Prices come from StoreHost's table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	/// <summary>Host and test side of the billing stand-in.</summary>
	public static class StoreHost
	{
		static readonly Dictionary<string, (decimal price, string currency)> prices = new Dictionary<string, (decimal, string)>();
		static bool approved;

		/// <summary>Sets the price and ISO currency a product shows (none by default).</summary>
		public static void SetPrice(string _id, decimal _price, string _currency) { prices[_id] = (_price, _currency); }

		/// <summary>Lets the next InitiatePurchase be paid; internal, visible to the tests only.</summary>
		internal static void ApproveNextPurchase() { approved = true; }

		internal static bool TakeApproval() { bool a = approved; approved = false; return a; }

		internal static ProductMetadata Metadata(string _id)
		{
			// A product with no price set gets an empty price string and 0. In Unity IAP these
			// values come from the store.
			if (!prices.TryGetValue(_id, out var p)) return new ProductMetadata(string.Empty, 0m, string.Empty);
			return new ProductMetadata(p.price.ToString("0.00", CultureInfo.InvariantCulture) + " " + p.currency, p.price, p.currency);
		}
	}

	public enum ProductType { Consumable }
	public enum FakeStoreUIMode { StandardUser }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }

	public interface IStoreConfiguration { }
	public interface IMicrosoftConfiguration : IStoreConfiguration { bool useMockBillingSystem { get; set; } }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

	public class ProductDefinition
	{
		public string id { get; }
		internal ProductDefinition(string _id) { id = _id; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }
		public decimal localizedPrice { get; }
		public string isoCurrencyCode { get; }
		internal ProductMetadata(string _priceString, decimal _price, string _currency)
		{
			localizedPriceString = _priceString; localizedPrice = _price; isoCurrencyCode = _currency;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get { return StoreHost.Metadata(definition.id); } }
		/// <summary>
		/// Always true here; in Unity IAP it reflects what the store reports for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt { get; internal set; }
		internal Product(ProductDefinition _definition) { definition = _definition; }
	}

	public class ProductCollection
	{
		public Product[] all { get; }
		internal ProductCollection(Product[] _all) { all = _all; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product _product) { purchasedProduct = _product; }
	}

	public class StandardPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		readonly Store store = new Store();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)store; }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}

		internal Store Build(IStoreListener listener)
		{
			var all = new Product[products.Count];
			for (int i = 0; i < all.Length; i++) all[i] = new Product(products[i]);
			store.listener = listener;
			store.products = new ProductCollection(all);
			return store;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = builder.Build(listener);
			// OnInitialized is called at once, inside Initialize; Unity IAP initializes
			// asynchronously and calls it later.
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions, IMicrosoftConfiguration, IGooglePlayConfiguration
	{
		internal IStoreListener listener;
		public ProductCollection products { get; internal set; }
		public bool useMockBillingSystem { get; set; }

		/// <summary>
		/// Ignores the key, which Unity IAP keeps for Google Play purchase signature checks.
		/// </summary>
		public void SetPublicKey(string key) { }
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		/// <summary>No purchase is ever deferred.</summary>
		public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

		public void InitiatePurchase(Product product)
		{
			if (!StoreHost.TakeApproval())
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			string token = Guid.NewGuid().ToString("N");
			string json = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", "GPA." + token.Substring(0, 20) },
				{ "productId", product.definition.id },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
				{ "purchaseToken", token } });
			// The signature is a plain SHA-256 hash of the json rather than an RSA signature as
			// Google Play gives, so a real signature check rejects it.
			string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
			string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", signature } });
			product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "Store", "GooglePlay" }, { "TransactionID", token }, { "Payload", payload } });
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
