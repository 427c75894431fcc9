/*
 * Wraps a single address string.
 */
using MagicGradients;

namespace CalmeVan.Model.Map
{
    public class MapAddressModel
    {
        public string Address { get; set; }
    }
}
