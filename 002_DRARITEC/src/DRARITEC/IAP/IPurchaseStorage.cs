/*
 * Internal purchase-state store: Init takes a time provider and the wrapped products, and other
 * calls report purchases, consumptions and state syncs.
 */
using System.Collections.Generic;

namespace DRARITEC.IAP
{
	internal interface IPurchaseStorage
	{
		void Init(ITimeProvider timeProvider, IEnumerable<ProductWrapper> products);
		void SyncPurchaseState();
		void ProductPurchased(ProductWrapper product);
		void ProductConsumed(ProductWrapper product);
	}
}
