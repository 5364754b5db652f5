using Pims.Dal;

namespace Pims.Api
{
    /// <summary>The base feature a query result is read in the context of (its From feature).</summary>
    public class PTableContext
    {
        public PTableContext(ICFeature feature)
        {
            Feature = feature;
        }

        public ICFeature Feature { get; }
    }
}
