// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: Initialize reports
// OnInitialized with the products the builder was given, and every purchase ends in
// OnPurchaseFailed(PaymentDeclined): the store answers unpaid. Only a test may make the next
// purchase go through, by setting UnityPurchasing.ApproveNextPurchaseForTest. Restoring finds
// nothing. The answers come at once, within the call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		StandardPurchasingModule() { }
		public static StandardPurchasingModule Instance() => instance;
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	/// <summary>Store-specific identifiers of one product: { id, store name } pairs.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		// store name -> identifier in that store
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) byStore[store] = id;
		}

		internal string For(string store) => store != null && byStore.TryGetValue(store, out string id) ? id : null;

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }
		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, storeIDs?.For(CurrentStore()) ?? id, type));
			return this;
		}

		/// <summary>The store of this device: Apple's on iPhone and Mac; on others no store-specific
		/// identifier is given, so the general one is used.</summary>
		static string CurrentStore() =>
			Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
				? AppleAppStore.Name : null;
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }

		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public bool availableToPurchase => true;

		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(IEnumerable<Product> products) { all = products.ToList(); }

		/// <summary>The product with this general identifier; null when there is none.</summary>
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
		internal bool Contains(Product product) => all.Contains(product);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		/// <summary>For tests only (nothing in the game or the host sets it): the next InitiatePurchase
		/// is approved and reported to ProcessPurchase instead of failing. It is cleared by that
		/// purchase and by Engine.Reset.</summary>
		public static bool ApproveNextPurchaseForTest;

		static UnityPurchasing()
		{
			Engine.OnReset += () => ApproveNextPurchaseForTest = false;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products.Select(d => new Product(d)));
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }

			public Store(IStoreListener listener, IEnumerable<Product> products)
			{
				this.listener = listener;
				this.products = new ProductCollection(products);
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null || !products.Contains(product))
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (ApproveNextPurchaseForTest)
				{
					ApproveNextPurchaseForTest = false;
					listener.ProcessPurchase(new PurchaseEventArgs(product));
					return;
				}
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

			public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
		}
	}
}
