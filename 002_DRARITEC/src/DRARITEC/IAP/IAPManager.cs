/*
 * Runs in-app purchasing as one persistent Unity component. It configures Unity IAP from a list of
 * ProductInfo, wraps each store product in a ProductWrapper, and checks every purchase with a
 * remote server before confirming it to the store and raising events. Init must run first, and the
 * store then calls back into OnInitialized; only after that can LaunchPurchase and
 * RestorePurchases be used. A purchase goes through LaunchPurchase, a server ping, the store UI,
 * ProcessPurchase, server validation, a storage update, PurchaseSucceeded and then confirmation.
 * While a restore runs, the _restorer field is set, which makes RestoreInProgress true and
 * silences per-product failure events until OnTransactionsRestored clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace DRARITEC.IAP
{
	internal class IAPManager : MonoBehaviour, IStoreListener, IIAPManager
	{
		/// <summary>
		/// PlayerPrefs key set to 1 after the first successful restore.
		/// </summary>
		private const string FirstRestore = "first_restore";
		private static IAPManager _instance;
		private IStoreController _storeController;
		private IAppleExtensions _appleExtensions;
		private PurchaseValidator _validator;
		private PurchaseRestorer _restorer;
		/// <summary>
		/// Keyed by product id and filled by CreateProducts, so it is null until Init runs; lookups
		/// go through GetProductWrapperById.
		/// </summary>
		private Dictionary<string, ProductWrapper> _products;
		private bool _restoreOnFirstRun;
		private IPurchaseStorage _storage;
		private ITimeProvider _timeProvider;
		public event Action InitSucceeded;
		public event Action InitFailed;
		public event Action<IProduct> PurchaseSucceeded;
		public event Action<IProduct> PurchaseFailed;
		public event Action<IProduct> PurchaseCanceled;
		public event Action RestoreSucceeded;
		public event Action RestoreFailed;

		#region IStoreListener

		void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("[IAP] IAP initialized successfully");
			// The controller and the Apple extensions are kept for later purchase, confirmation
			// and restore calls.
			_storeController = controller;
			_appleExtensions = extensions.GetExtension<IAppleExtensions>();
			_appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
			// Links each store product to the wrapper with the same id. Store products with no
			// matching ProductInfo are only logged and cannot be reached through GetProducts.
			foreach (var product in controller.products.all)
			{
				var definition = GetProductWrapperById(product.definition.id);
				if (definition != null)
				{
					definition.Product = product;
				}
				else
				{
					Debug.LogError("[IAP] Product definition not found for product \"" + product.definition.id + "\"");
				}
			}
			_storage.SyncPurchaseState();
			// Inited is set before InitSucceeded fires, so handlers may already call
			// LaunchPurchase or RestorePurchases.
			Inited = true;
			if (InitSucceeded != null)
			{
				InitSucceeded();
			}
			// Runs last because revalidation reads each wrapper's store Product, which the loop
			// above has just attached.
			RevalidateProductsIfNeeded();
		}

		void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("Billing failed to initialize!");
			// Only these three reasons get an extra log line; any other reason leads straight to
			// InitFailed.
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown:
					Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
					break;
				case InitializationFailureReason.PurchasingUnavailable:
					Debug.Log("Billing disabled!");
					break;
				case InitializationFailureReason.NoProductsAvailable:
					Debug.Log("No products available for purchase!");
					break;
			}
			if (InitFailed != null)
			{
				InitFailed();
			}
		}

		PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
		{
			var product = args.purchasedProduct;
			var productId = product.definition.id;
			Debug.Log("[IAP] Process purchase: " + productId + ". Has receipt: " + product.hasReceipt + ". Available to purchase: " + product.availableToPurchase);
			var wrapper = GetProductWrapperById(productId);
			// A product unknown to this manager is confirmed at once and finished as Complete,
			// without validation or events, and PurchaseInProgress is left as it is.
			if (wrapper == null)
			{
				Debug.Log("[IAP] Unknown product: " + productId);
				_storeController.ConfirmPendingPurchase(product);
				return PurchaseProcessingResult.Complete;
			}
            // During a restore, the restorer is told when each validation starts and finishes, so
            // it can track them.
            if (_restorer != null)
            {
                _restorer.PurchaseValidationStarted(wrapper);
            }
			// Validation is asynchronous, and the purchase stays pending in the store until the
			// callback below confirms it.
			_validator.ValidatePurchase(wrapper, delegate(bool success)
			{
				if (!success)
				{
                    // A failure raises PurchaseFailed only outside a restore. The transaction is
                    // not confirmed and stays pending.
                    if (_restorer == null && PurchaseFailed != null)
                    {
                        PurchaseFailed(wrapper);
                    }
				}
				else
				{
					// Storage is told of the purchase before any listener hears of it.
					_storage.ProductPurchased(wrapper);
					try
					{
						if (PurchaseSucceeded != null)
						{
							Debug.Log("[IAP] Notify purchase succeeded: " + wrapper.Id);
							PurchaseSucceeded(wrapper);
						}
						else
						{
							Debug.LogError("[IAP] ********* PurchaseSucceeded callback not set!!! ********* " + wrapper.Id);
						}
					}
					catch (Exception ex)
					{
						// If a handler throws, the callback returns before ConfirmPendingPurchase.
						// The transaction then stays pending, and neither PurchaseInProgress nor
						// the restorer is updated.
						Debug.LogError("[IAP] Exception in client code: " + ex);
						return;
					}
					_storeController.ConfirmPendingPurchase(wrapper.Product);
					// Consumables are reported as consumed only after confirmation.
					if (wrapper.ProductType == ProductType.Consumable)
					{
						_storage.ProductConsumed(wrapper);
					}
				}
				// Cleared on both outcomes, including for purchases the store delivers without a
				// LaunchPurchase call.
				PurchaseInProgress = false;
                if (_restorer != null)
                {
                    _restorer.PurchaseValidationFinished(wrapper, success);
                }
			});
			// Pending tells Unity IAP to wait for the ConfirmPendingPurchase call made in the
			// validation callback.
			return PurchaseProcessingResult.Pending;
		}

		void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.Log("[IAP] Purchase failed: " + product.definition.id + ". Reason: " + failureReason);
			var productWrapper = GetProductWrapperById(product.definition.id);
			// Cleared before the unknown-product check, so the flag does not stay set after any
			// store failure.
			PurchaseInProgress = false;
			if (productWrapper == null)
			{
				Debug.LogError("[IAP] Unknown product: " + product.definition.id);
				return;
			}
			// A user cancel raises PurchaseCanceled; every other reason raises PurchaseFailed.
			switch (failureReason)
			{
				case PurchaseFailureReason.UserCancelled:
					if (PurchaseCanceled != null)
					{
						PurchaseCanceled(productWrapper);
					}
					break;
				default:
                    if (PurchaseFailed != null)
                    {
                        PurchaseFailed(productWrapper);
                    }
					break;
			}
		}

		#endregion

		#region IIAPManager

		public bool Inited { get; private set; }

        public bool PurchaseInProgress { get; private set; }

        /// <summary>
        /// A restore counts as running exactly while a restorer object exists, and
        /// OnTransactionsRestored sets it back to null.
        /// </summary>
        public bool RestoreInProgress
        {
            get { return _restorer != null; }
        }

		/// <summary>
		/// Created lazily on first access as a new GameObject. PurchaseValidator also uses this
		/// instance to host its coroutines.
		/// </summary>
		public static IIAPManager Instance
		{
			get
            {
				if (_instance == null)
				{
					var gameObject = new GameObject("IAPManager");
					_instance = gameObject.AddComponent<IAPManager>();
				}
				return _instance;
			}
		}

		public void Awake()
		{
			// Keeps the manager alive across scene loads, so its coroutines and store callbacks
			// survive scene changes.
			DontDestroyOnLoad(this);
		}

		/// <summary>
		/// Инициализирует IAP систему.
		/// </summary>
		/// <param name="validationAppId"> id приложения, с которым сервер будет проверять транзакцию. </param>
		/// <param name="restoreOnFirstRun"> Если истина, то все транзакции будут востановлены после первого запуска приложения. </param>
		/// <param name="productInfos"> массив данных о продуктах. </param>
		/// <exception cref="ArgumentException"> Вызывается, если в массиве productInfos присутствуют два продукта с одинаковым id. </exception>
		public void Init(string validationAppId, bool restoreOnFirstRun, ITimeProvider timeProvider, params ProductInfo[] productInfos)
		{
			_restoreOnFirstRun = restoreOnFirstRun;
			_validator = new PurchaseValidator(validationAppId);
			_timeProvider = timeProvider;
            // Storage must exist before CreateProducts, which hands it the wrappers and the
            // _timeProvider assigned just above.
            _storage = new AndroidPurchaseStorage();
			// A duplicate id throws here, before UnityPurchasing.Initialize, so the store is not
			// contacted in that case.
			CreateProducts(productInfos);
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);
			// The Microsoft store uses mock billing in debug builds only.
			builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = Debug.isDebugBuild;
			// The Google Play public key is passed as the base64 form of the GooglePlayTangle
			// bytes.
			var tangleData = Convert.ToBase64String(GooglePlayTangle.Data());
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(tangleData);
			builder.AddProducts(productInfos.Select(p => p.ToProductDefinition()));
			// Initialization is asynchronous, and the result arrives in OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}

		private void CreateProducts(ProductInfo[] productInfos)
		{
			Debug.Log("[IAP] Creating products...");
			_products = new Dictionary<string, ProductWrapper>();
			foreach (var productInfo in productInfos)
			{
				var wrapper = new ProductWrapper(productInfo);
				// Dictionary.Add throws ArgumentException when two ProductInfo entries share an
				// id.
				_products.Add(wrapper.Id, wrapper);
			}
			_storage.Init(_timeProvider, _products.Values);
			var builder = new System.Text.StringBuilder();
			foreach (var kvp in _products)
			{
				builder.AppendLine("Id: " + kvp.Value.Id + ". Purchased: " + kvp.Value.IsPurchased);
			}
			Debug.Log("[IAP] Products: " + Environment.NewLine + builder);
		}

		/// <summary>
		/// Starts purchasing process the product.
		/// </summary>
		/// <param name="product">product. Have to be returned from GetProducts().</param>
		/// <exception cref="IAPException">Если не вызван Init.</exception>
		/// <exception cref="IAPException">Если идет транзакция.</exception>
		/// <exception cref="IAPException">Если товар уже приобретен.</exception>
		public void LaunchPurchase(IProduct product)
		{
			Debug.Log("[IAP] Starting purchase product " + product);
			// Each failed precondition throws IAPException. The cast below throws
			// InvalidCastException for a product that did not come from GetProducts.
			if (!Inited)
			{
				throw new IAPException("IAP is not initialized");
			}
			if (PurchaseInProgress)
			{
				throw new IAPException("Purchase already in progress");
			}
			if (!product.CanBePurchased)
			{
				throw new IAPException("Product can't be purchased");
			}
			var wrapper = (ProductWrapper)product;
			// Set before the asynchronous ping, so a second call made while the ping runs throws.
			PurchaseInProgress = true;
			Debug.Log("[IAP] Initiating purchase for " + wrapper.Id + "...");
            // The server is pinged before the store UI opens, so no purchase starts while
            // validation is unreachable; a failed ping clears the flag and raises PurchaseFailed.
            _validator.Ping(delegate(bool success)
			{
				if (!success)
				{
					PurchaseInProgress = false;
					if (PurchaseFailed != null)
					{
						PurchaseFailed(wrapper);
					}
				}
				else
				{
					_storeController.InitiatePurchase(wrapper.Product);
				}
			});
		}

		/// <summary>
		/// Restores transactions.
		/// </summary>
		/// <exception cref="IAPException">Если не вызван Init.</exception>
		/// <exception cref="IAPException">Если идет транзакция.</exception>
		public void RestorePurchases()
		{
			if (!Inited)
			{
				throw new IAPException("IAP is not initialized");
			}
			if (this.RestoreInProgress)
			{
				throw new IAPException("Restore already in progress");
			}
			Debug.Log("[IAP] Restoring purchases...");
			// A new restorer is made for each restore. Its RestoreFinsihed event goes to
			// OnTransactionsRestored, which unsubscribes and drops it.
			_restorer = new PurchaseRestorer();
			_restorer.RestoreFinsihed += OnTransactionsRestored;
			// Restoring goes through the Apple extensions, and restored transactions then reach
			// ProcessPurchase while the restorer is set.
			_appleExtensions.RestoreTransactions(_restorer.OnTransactionsRestored);
		}

		/// <summary>
		/// Все доступные товары.
		/// </summary>
		public IEnumerable<IProduct> GetProducts()
		{
			// Returns a lazy view over the dictionary values rather than a copy.
			return _products.Values.Cast<IProduct>();
		}

		private void RevalidateProductsIfNeeded()
		{
			Debug.Log("[IAP] Revalidating products");
			foreach (var kvp in _products)
			{
				var wrapper = kvp.Value;
				// Example: a product with a store receipt that storage marks as not purchased is
				// validated again. A product without a receipt, or one already purchased, is
				// skipped.
				if (!wrapper.Product.hasReceipt || wrapper.IsPurchased)
				{
					Debug.Log("[IAP] Skip revalidating product " + wrapper.Id);
					continue;
				}
				Debug.Log("[IAP] Revalidating product " + wrapper.Id);
				_validator.ValidatePurchase(wrapper, delegate(bool success)
				{
					// A failed revalidation is dropped silently, with no event and no
					// confirmation.
					if (!success)
					{
						return;
					}
					// From here the steps match the success path in ProcessPurchase, including
					// returning unconfirmed if a handler throws.
					_storage.ProductPurchased(wrapper);
					try
					{
						if (PurchaseSucceeded != null)
						{
							Debug.Log("[IAP] Notify purchase succeeded: " + wrapper.Id);
							PurchaseSucceeded(wrapper);
						}
						else
						{
							Debug.LogError("[IAP] ********* PurchaseSucceeded callback not set!!! ********* " + wrapper.Id);
						}
					}
					catch (Exception ex)
					{
						Debug.LogError("[IAP] Exception in client code: " + ex);
						return;
					}
					_storeController.ConfirmPendingPurchase(wrapper.Product);
					if (wrapper.ProductType == ProductType.Consumable)
					{
						_storage.ProductConsumed(wrapper);
					}
				});
			}
		}

		private ProductWrapper GetProductWrapperById(string id)
		{
			ProductWrapper productWrapper;
			// Returns null for an unknown id instead of throwing.
			return !_products.TryGetValue(id, out productWrapper) ? null : productWrapper;
		}

		private void OnDeferred(Product item)
		{
			// Deferred purchases are only logged; no event fires and PurchaseInProgress stays set.
			Debug.Log("[IAP] Purchase deferred: " + item.definition.id);
		}

		private void OnTransactionsRestored(bool success)
		{
            // Unsubscribing and clearing the restorer first ends RestoreInProgress before
            // listeners run, so a handler may start another restore.
            _restorer.RestoreFinsihed -= OnTransactionsRestored;
            _restorer = null;
            if (success)
            {
                // The first_restore flag is written only on success and saved immediately.
                PlayerPrefs.SetInt(FirstRestore, 1);
                PlayerPrefs.Save();
                Debug.Log("[IAP] Transactions restored successfully");
                if (RestoreSucceeded != null)
                {
                    RestoreSucceeded();
                }
            }
            else
            {
                Debug.Log("[IAP] Restore transactions failed");
                if (RestoreFailed != null)
                {
                    RestoreFailed();
                }
            }
		}

		#endregion
	}
}
