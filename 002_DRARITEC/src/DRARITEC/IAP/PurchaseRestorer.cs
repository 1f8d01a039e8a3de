using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace DRARITEC.IAP
{
    /// <summary>
    ///     Because restoring google play purchases is an async process and we cannot tell, when our validation process
    ///     will finish, we keep track of the pending validations and report once none are left.
    /// </summary>
    internal class PurchaseRestorer
    {
        public event Action<bool> RestoreFinsihed;
        private bool _success = true;
        private readonly List<string> _productsToRestore = new List<string>();

        /// <summary>
        /// This reports immediately when no validations are pending, so validations starting later
        /// produce a second report.
        /// </summary>
        public void OnTransactionsRestored(bool success)
        {
            if (!success)
            {
                _success = false;
            }

            FireRestoreFinishedIfNeeded();
        }

        public void PurchaseValidationStarted(IProduct product)
        {
            _productsToRestore.Add(product.Id);
        }

        public void PurchaseValidationFinished(IProduct product, bool success)
        {
            // Remove drops only one matching id, so a product whose validation started twice must
            // finish twice before the list empties.
            _productsToRestore.Remove(product.Id);
           
            if (!success)
            {
                _success = false;
            }

            FireRestoreFinishedIfNeeded();
        }

        private void FireRestoreFinishedIfNeeded()
        {
            if (_productsToRestore.Any())
            {
                return;
            }

            // This can fire several times during one restore, once each time the pending list
            // empties, and the success flag is never reset to true afterwards.
            RestoreFinsihed?.Invoke(_success);
        }
    }
}
