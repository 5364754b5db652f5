/*
 * Holds a feature id with two flags; the empty constructor leaves the id at 0 and both flags
 * false, and the other constructor sets all three.
 */
namespace Renraro.Model
{
    public class ContentStoreFeature
    {
        public int FeatureId { get; set; }
        public bool Expose { get; set; }
        public bool SearchFacet { get; set; }
        
        public ContentStoreFeature() { }

        public ContentStoreFeature(int featureId, bool expose, bool searchFacet)
        {
            FeatureId = featureId;
            Expose = expose;
            SearchFacet = searchFacet;
        }
    }
}
