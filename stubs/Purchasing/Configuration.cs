// Stand-in for Unity IAP (UnityEngine.Purchasing): the purchasing module and the configuration builder.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule _instance;

		public static StandardPurchasingModule Instance()
		{
			if (_instance == null)
			{
				_instance = new StandardPurchasingModule();
			}
			return _instance;
		}
	}

	public interface IStoreConfiguration
	{
	}

	public interface IMicrosoftConfiguration : IStoreConfiguration
	{
		bool useMockBillingSystem { get; set; }
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IAppleConfiguration : IStoreConfiguration
	{
		/// <summary>
		/// The app receipt as Base64; empty on this device, which has no App Store receipt.
		/// </summary>
		string appReceipt { get; }
	}

	/// <summary>
	/// Collects the products to sell and the per-store settings handed to UnityPurchasing.Initialize.
	/// </summary>
	public class ConfigurationBuilder
	{
		private readonly StoreConfiguration _configuration = new StoreConfiguration();
		private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

		private ConfigurationBuilder(IPurchasingModule module)
		{
			this.module = module;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder(module);
		}

		public IPurchasingModule module { get; private set; }

		public IEnumerable<ProductDefinition> products
		{
			get { return _products; }
		}

		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> definitions)
		{
			foreach (var definition in definitions)
			{
				// A second definition with the same id replaces the first, as a catalogue keyed by id would.
				_products.RemoveAll(p => p.id == definition.id);
				_products.Add(definition);
			}
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)_configuration;
		}

		private class StoreConfiguration : IMicrosoftConfiguration, IGooglePlayConfiguration, IAppleConfiguration
		{
			public bool useMockBillingSystem { get; set; }

			public string PublicKey { get; private set; }

			public void SetPublicKey(string key)
			{
				PublicKey = key;
			}

			public string appReceipt
			{
				get { return string.Empty; }
			}
		}
	}
}
