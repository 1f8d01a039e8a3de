/*
 * In-app purchase contract: Init receives a validation app id, a restore-on-first-run flag, a time
 * provider and the product infos. Events report init, purchase success, failure or cancel, and
 * restore outcomes. Flags show whether init is done and whether a purchase or restore is running.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.IAP
{
	public interface IIAPManager
	{
		event Action InitSucceeded;
		event Action InitFailed;
		event Action<IProduct> PurchaseSucceeded;
		event Action<IProduct> PurchaseFailed;
		event Action<IProduct> PurchaseCanceled;
		event Action RestoreSucceeded;
		event Action RestoreFailed;

		bool Inited { get; }
		bool PurchaseInProgress { get; }
		bool RestoreInProgress { get; }

		void Init(string validationAppId, bool restoreOnFirstRun, ITimeProvider timeProvider, params ProductInfo[] productInfos);
		IEnumerable<IProduct> GetProducts();
		void LaunchPurchase(IProduct product);
		void RestorePurchases();
	}
}
