// Stand-in for Unity IAP (UnityEngine.Purchasing): the product catalogue types the store hands out.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}

		public string id { get; private set; }

		public string storeSpecificId { get; private set; }

		public ProductType type { get; private set; }
	}

	/// <summary>
	/// What the store says about a product; the stand-in store has no price list, so prices are zero.
	/// </summary>
	public class ProductMetadata
	{
		public ProductMetadata(string title, string description, string priceString, string currencyCode, decimal price)
		{
			localizedTitle = title;
			localizedDescription = description;
			localizedPriceString = priceString;
			isoCurrencyCode = currencyCode;
			localizedPrice = price;
		}

		public string localizedTitle { get; private set; }

		public string localizedDescription { get; private set; }

		public string localizedPriceString { get; private set; }

		public string isoCurrencyCode { get; private set; }

		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; private set; }

		/// <summary>
		/// Null until the store has completed a purchase of this product in this session.
		/// </summary>
		public string receipt { get; internal set; }

		public string transactionID { get; internal set; }

		public bool hasReceipt
		{
			get { return !string.IsNullOrEmpty(receipt); }
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> _products;

		internal ProductCollection(List<Product> products)
		{
			_products = products;
		}

		public Product[] all
		{
			get { return _products.ToArray(); }
		}

		internal Product WithID(string id)
		{
			return _products.Find(p => p.definition.id == id);
		}
	}
}
