/*
 * Real and virtual amounts, now and before; real_product_is is the product id that gets recorded.
 */
namespace Offers
{
    public class ProductInfo
    {
        public string real_product_is;
        public string real_product_was;
        public int virtual_product_is;
        public int virtual_product_was;
        public int virtual_gain_percents;
        public int virtual_gain_more_percents;
    }
}
