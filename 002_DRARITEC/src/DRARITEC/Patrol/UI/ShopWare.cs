/*
 * Plain data for one shop item: what is sold, how many, its price and currency, its star count and
 * the texture used to draw it.
 */
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.UI
{
    public class ShopWare
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string ID { get; set; }

        public int Quantity { get; set; }

        public int Price { get; set; }

        public CurrencyType CurrencyType { get; set; }

        public bool IsCollectable { get; set; }

        public int Stars { get; set; }

        public string TextureName { get; set; }
    }
}
