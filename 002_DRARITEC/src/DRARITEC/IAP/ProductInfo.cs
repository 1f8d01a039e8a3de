using UnityEngine.Purchasing;

namespace DRARITEC.IAP
{
    public class ProductInfo
    {
        /// <summary>
        /// Neither argument is checked; a null id reaches the product definition unchanged.
        /// </summary>
        public ProductInfo(string id, ProductType type)
        {
            Id = id;
            ProductType = type;
        }

        public string Id { get; set; }
        public ProductType ProductType { get; set; }

        /// <summary>
        /// Converts a product info to a product definition only using an id and a purchase type.
        /// </summary>
        /// <returns>The <see cref="ProductDefinition"/>.</returns>
        public ProductDefinition ToProductDefinition()
        {
            return new ProductDefinition(Id, GetUnityPurchasingType());
        }

        /// <summary>
        /// Converts our products types to the unity purchasing types.
        /// </summary>
        /// <returns>The unity purchasing type.</returns>
        private UnityEngine.Purchasing.ProductType GetUnityPurchasingType()
        {
            // Any type other than Consumable or NonConsumable falls through to Subscription, so a
            // newly added product type would silently map to Subscription.
            if (ProductType == ProductType.Consumable)
            {
                return UnityEngine.Purchasing.ProductType.Consumable;
            }
            else if (ProductType == ProductType.NonConsumable)
            {
                return UnityEngine.Purchasing.ProductType.NonConsumable;
            }
            else
            {
                return UnityEngine.Purchasing.ProductType.Subscription;
            }
        }
    }
}
