// Stand-in for Unity IAP (UnityEngine.Purchasing): initialises, on a later frame as a store answers, with
// the products the builder registered, each priced by its registration order ($0.99, $1.99, ...), no network. Every purchase
// answers unpaid (OnPurchaseFailed, PaymentDeclined) and receipts are empty. Only test code can set
// the internal UnityPurchasing.Paid switch; then purchases go through ProcessPurchase with a
// receipt, and restores replay the non-consumables bought while it was on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Initialize hands the builder's products, in registration order, to Answer, which prices them
	/// and wraps them in one Store that serves as the controller and as both the Apple and Google
	/// Play extensions. InitiatePurchase, RestoreTransactions and Owned all read the static Paid
	/// and Bought, so a test must set Paid before it buys anything.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { UserCancelled, PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		internal string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? AppleAppStore.Name : GooglePlay.Name;
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly StandardPurchasingModule module;
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder(StandardPurchasingModule module) { this.module = module; }
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(module); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific;
			if (storeIDs == null || !storeIDs.byStore.TryGetValue(module.store, out specific)) specific = id;
			// Re-adding an id moves it to the end of the list, and that changes its price. For
			// example, adding a, then b, then a again prices b at $0.99 and a at $1.99.
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, specific, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; internal set; }
		public string localizedPriceString { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}
	public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
	public interface IExtensionProvider { T GetExtension<T>(); }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
	public interface IGooglePlayStoreExtensions { Dictionary<string, string> GetProductJSONDictionary(); }

	public static class UnityPurchasing
	{
		/// <summary>Test-only switch: purchases succeed while it is on. Off for the game, the start and every setting.</summary>
		internal static bool Paid;
		/// <summary>Receipts of products bought while Paid was on, by product id: the store account, kept for restores.</summary>
		internal static readonly Dictionary<string, string> Bought = new Dictionary<string, string>();
		static int transactions;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { Engine.Later(0, () => Answer(listener, builder)); }
		static void Answer(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
			var products = builder.products.Select((d, i) => new Product
			{
				definition = d, availableToPurchase = true,
				metadata = new ProductMetadata { localizedPrice = 0.99m + i, isoCurrencyCode = "USD", localizedPriceString = (0.99m + i).ToString("$0.00", CultureInfo.InvariantCulture) },
				receipt = Owned(d),
			}).ToArray();
			var store = new Store(listener, builder.module.store, products);
			listener.OnInitialized(store, store);
		}
		static string Owned(ProductDefinition d) { string r; return Paid && d.type != ProductType.Consumable && Bought.TryGetValue(d.id, out r) ? r : null; }

		class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
		{
			readonly IStoreListener listener;
			readonly string store;
			public ProductCollection products { get; private set; }
			public Store(IStoreListener listener, string store, Product[] all) { this.listener = listener; this.store = store; products = new ProductCollection { all = all }; }

			public void InitiatePurchase(Product product)
			{
				if (!Paid) { Debug.Log("IAP: " + product.definition.id + " not paid"); listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				// The receipt has the Store, TransactionID and Payload fields of a Unity IAP
				// receipt, but its payload is the fixed text test, not a store's signed receipt.
				product.receipt = Bought[product.definition.id] = "{\"Store\":\"" + store + "\",\"TransactionID\":\"T" + (++transactions) + "-" + product.definition.id + "\",\"Payload\":\"test\"}";
				// The returned result is ignored, so a Pending answer is neither held nor
				// delivered again. Unity IAP, by contrast, keeps a pending purchase until
				// ConfirmPendingPurchase is called.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() { return this is T ? (T)(object)this : default(T); }

			public void RestoreTransactions(Action<bool> callback)
			{
				foreach (var p in products.all)
				{
					var r = Owned(p.definition);
					if (r == null) continue;
					p.receipt = r;
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
				}
				if (callback != null) callback(true);
			}

			public Dictionary<string, string> GetProductJSONDictionary()
			{
				return products.all.ToDictionary(p => p.definition.storeSpecificId, p => "{\"productId\":\"" + p.definition.storeSpecificId + "\",\"type\":\"" + (p.definition.type == ProductType.Subscription ? "subs" : "inapp") + "\",\"price\":\"" + p.metadata.localizedPriceString + "\",\"price_currency_code\":\"" + p.metadata.isoCurrencyCode + "\"}");
			}
		}
	}
}
