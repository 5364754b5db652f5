using Pims.Dal;

namespace Pims.Api.Queries
{
    /// <summary>The From of a query as run: its one base feature (null for a query over several).</summary>
    public class PXmlQueryFrom
    {
        public PXmlQueryFrom(ICFeature singleFeature)
        {
            SingleFeature = singleFeature;
        }

        public ICFeature SingleFeature { get; }
    }
}
