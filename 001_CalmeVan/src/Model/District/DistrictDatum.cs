/*
 * A district entry: an id and a name, both strings.
 */
namespace CalmeVan.Model.District
{
    public class DistrictDatum
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
