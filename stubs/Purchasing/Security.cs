// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): no key, no known receipt, so validation always throws.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }

		DateTime purchaseDate { get; }
	}

	public enum GooglePurchaseState
	{
		Purchased
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }

		public DateTime purchaseDate { get; private set; }

		public GooglePurchaseState purchaseState { get; private set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }

		public DateTime purchaseDate { get; private set; }

		public DateTime subscriptionExpirationDate { get; private set; }
	}

	public class AppleReceipt
	{
		public AppleInAppPurchaseReceipt[] inAppPurchaseReceipts { get; private set; }
	}

	/// <summary>
	/// Checks store receipts against the given keys. The stand-in cannot check a signature, so no
	/// receipt passes: without a key it says so, with one it treats the receipt as unknown.
	/// </summary>
	public class CrossPlatformValidator
	{
		private readonly byte[] _googlePublicKey;
		private readonly byte[] _appleRootCert;
		private readonly string _appBundleId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			_googlePublicKey = googlePublicKey;
			_appleRootCert = appleRootCert;
			_appBundleId = appBundleId;
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			if ((_googlePublicKey == null || _googlePublicKey.Length == 0) && (_appleRootCert == null || _appleRootCert.Length == 0))
			{
				throw new IAPSecurityException("No key to validate receipts with");
			}
			if (string.IsNullOrEmpty(unityIAPReceipt))
			{
				throw new IAPSecurityException("Empty receipt");
			}
			throw new IAPSecurityException("Unknown receipt for " + _appBundleId);
		}
	}

	public class AppleValidator
	{
		private readonly byte[] _appleRootCert;

		public AppleValidator(byte[] appleRootCertificate)
		{
			_appleRootCert = appleRootCertificate;
		}

		public AppleReceipt Validate(byte[] receiptData)
		{
			if (_appleRootCert == null || _appleRootCert.Length == 0)
			{
				throw new IAPSecurityException("No Apple root certificate to validate receipts with");
			}
			if (receiptData == null || receiptData.Length == 0)
			{
				throw new IAPSecurityException("Empty receipt");
			}
			throw new IAPSecurityException("Unknown receipt");
		}
	}
}
