// Billing stand-in for Unity IAP: no store is reached and nothing is paid. Products come from the
// builder, with prices from store-prices.csv beside this file; every purchase the player starts
// fails as unpaid. Only a test's own call to StandInStore.CompletePurchase completes one, with a
// receipt that this stand-in's validator accepts for the bundle id it was issued for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public class IDs : Dictionary<string, string>
	{
		/// <summary>
		/// Takes one store name where Unity IAP's IDs.Add accepts several; entries are keyed by
		/// store name, so AddProduct can look up the Google Play id.
		/// </summary>
		public new void Add(string id, string store) { this[store] = id; }
	}
	public class ProductDefinition { public string id, storeSpecificId; public ProductType type; }
	public class ProductMetadata { public string localizedPriceString, isoCurrencyCode; }
	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
		public string receipt;
		public bool hasReceipt { get { return receipt != null; } }
	}
	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}
	public class PurchaseEventArgs { public Product purchasedProduct; }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}
	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific = storeIDs != null && storeIDs.TryGetValue(GooglePlay.Name, out string s) ? s : id;
			definitions.Add(new ProductDefinition { id = id, storeSpecificId = specific, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore store = new StandInStore(listener, builder);
			StandInStore.Current = store;
			// OnInitialized runs before Initialize returns and there is no failure path; Unity IAP
			// answers asynchronously and may call OnInitializeFailed instead.
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The stand-in store: answers unpaid unless a test completes a purchase itself.</summary>
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public static StandInStore Current;
		internal static readonly HashSet<string> issued = new HashSet<string>();
		readonly IStoreListener listener;
		public ProductCollection products { get; } = new ProductCollection();

		internal StandInStore(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			Dictionary<string, string[]> prices = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "store-prices.csv"))
				.Skip(1).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToDictionary(c => c[0], c => c);
			foreach (ProductDefinition d in builder.definitions)
			{
				bool known = prices.TryGetValue(d.storeSpecificId, out string[] p);
				products.all.Add(new Product
				{
					definition = d,
					availableToPurchase = known,
					metadata = new ProductMetadata { localizedPriceString = known ? p[1] : "", isoCurrencyCode = known ? p[2] : "" }
				});
			}
		}
		public void InitiatePurchase(Product product)
		{
			Console.WriteLine("Store: purchase of " + product.definition.storeSpecificId + " not paid");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
		/// <summary>For tests only: completes a purchase as if it had been paid.</summary>
		public PurchaseProcessingResult CompletePurchase(string productId)
		{
			Product product = products.WithID(productId);
			string transaction = Guid.NewGuid().ToString("N");
			product.receipt = string.Join("|", "GooglePlay", Application.bundleIdentifier, product.definition.storeSpecificId, transaction);
			issued.Add(product.receipt);
			return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		/// <summary>
		/// Reports success at once and restores nothing, where Unity IAP asks the App Store and
		/// passes each restored purchase to ProcessPurchase.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) { callback(true); }
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception { public IAPSecurityException(string m) : base(m) { } }
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}
	public enum GooglePurchaseState { Purchased, Cancelled, Refunded }
	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; set; }
		public DateTime purchaseDate { get; set; }
		public string transactionID { get; set; }
		public GooglePurchaseState purchaseState { get; set; }
		public string purchaseToken { get; set; }
	}
	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; set; }
		public DateTime purchaseDate { get; set; }
		public string transactionID { get; set; }
		public string originalTransactionIdentifier { get; set; }
		public DateTime subscriptionExpirationDate { get; set; }
		public DateTime cancellationDate { get; set; }
		public int quantity { get; set; }
	}

	/// <summary>Accepts only receipts that the stand-in store issued for this bundle id.</summary>
	public class CrossPlatformValidator
	{
		readonly string bundleId;
		/// <summary>
		/// The key arguments are ignored: Unity IAP's validator checks receipt signatures against
		/// them, while this one checks only the set of issued receipts and the bundle id.
		/// </summary>
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId) { bundleId = appBundleId; }
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			string[] parts = (unityIAPReceipt ?? "").Split('|');
			if (!StandInStore.issued.Contains(unityIAPReceipt ?? "") || parts.Length != 4 || parts[1] != bundleId)
				throw new IAPSecurityException("receipt not issued by this store for " + bundleId);
			// purchaseDate is the moment of validation, not the purchase time that a real receipt
			// carries.
			return new IPurchaseReceipt[] { new GooglePlayReceipt { productID = parts[2], transactionID = parts[3], purchaseDate = DateTime.UtcNow, purchaseState = GooglePurchaseState.Purchased, purchaseToken = parts[3] } };
		}
	}

	// Key classes that the store's obfuscator generates: placeholders here, never a key.
	public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
	public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
	public static class UnityChannelTangle { public static byte[] Data() { return new byte[0]; } }
}
