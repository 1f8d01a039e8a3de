// Stand-in for Unity IAP (UnityEngine.Purchasing): the store itself, which answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		UserCancelled,
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);

		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);

		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// The stand-in store knows exactly the configured products and answers at once: the listener
		/// gets OnInitialized before this returns, or OnInitializeFailed when nothing was configured.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (var definition in builder.products)
			{
				var metadata = new ProductMetadata(definition.id, string.Empty, "0.00", "USD", 0m);
				products.Add(new Product(definition, metadata));
			}

			if (products.Count == 0)
			{
				Debug.Log("[Store stand-in] No products configured");
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}

			var store = new StoreStandIn.Store(listener, products);
			StoreStandIn.Current = store;
			Debug.Log("[Store stand-in] Initialized with " + products.Count + " products");
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The device's store account, which has not paid for anything: every purchase fails, a restore
	/// finds nothing. Only a test may complete a purchase, through CompleteNextPurchaseForTest.
	/// </summary>
	public static class StoreStandIn
	{
		private static readonly Queue<string> _testReceipts = new Queue<string>();
		private static int _transactionCount;

		internal static Store Current { get; set; }

		/// <summary>
		/// For tests only: the next purchase the game starts succeeds in the store and reaches
		/// ProcessPurchase with this receipt (a plain one when null). Receipt validation is not affected.
		/// </summary>
		public static void CompleteNextPurchaseForTest(string receipt = null)
		{
			_testReceipts.Enqueue(receipt);
		}

		/// <summary>
		/// Ids of the purchases handed to ProcessPurchase and not yet confirmed.
		/// </summary>
		public static IEnumerable<string> PendingPurchases
		{
			get { return Current == null ? new string[0] : Current.Pending.ToArray(); }
		}

		public static void Reset()
		{
			_testReceipts.Clear();
			_transactionCount = 0;
			Current = null;
		}

		internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener _listener;
			internal readonly List<string> Pending = new List<string>();

			public Store(IStoreListener listener, List<Product> products)
			{
				_listener = listener;
				this.products = new ProductCollection(products);
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product)
			{
				var known = product == null ? null : products.WithID(product.definition.id);
				if (known == null)
				{
					Debug.Log("[Store stand-in] Purchase of an unknown product");
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}

				if (Pending.Contains(known.definition.id))
				{
					_listener.OnPurchaseFailed(known, PurchaseFailureReason.ExistingPurchasePending);
					return;
				}

				if (_testReceipts.Count == 0)
				{
					Debug.Log("[Store stand-in] Purchase of " + known.definition.id + " not paid");
					_listener.OnPurchaseFailed(known, PurchaseFailureReason.PaymentDeclined);
					return;
				}

				var transactionId = "standin-" + (++_transactionCount);
				var receipt = _testReceipts.Dequeue();
				known.transactionID = transactionId;
				known.receipt = receipt ?? "{\"Store\":\"StandIn\",\"TransactionID\":\"" + transactionId + "\",\"Payload\":\"\"}";
				Debug.Log("[Store stand-in] Purchase of " + known.definition.id + " completed for a test");
				Pending.Add(known.definition.id);
				if (_listener.ProcessPurchase(new PurchaseEventArgs(known)) == PurchaseProcessingResult.Complete)
				{
					Pending.Remove(known.definition.id);
				}
			}

			public void ConfirmPendingPurchase(Product product)
			{
				if (product != null)
				{
					Pending.Remove(product.definition.id);
				}
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(object)this;
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				// Nothing was ever bought on this account, so the restore succeeds with nothing to replay.
				Debug.Log("[Store stand-in] Restore: no transactions");
				callback(true);
			}

			public void RegisterPurchaseDeferredListener(Action<Product> callback)
			{
				// The stand-in never defers a purchase.
			}
		}
	}
}
