using Renraro.Publication;

namespace Pims.Api.Reporting.Publications
{
    /// <summary>What one run of a publication works on.</summary>
    public class PublicationContext
    {
        public PublicationContext(int catalogItemId, int dataBaseTypeId, ISesInfo sesInfo, StructuredPXmlSuperQueryFinder superQueryFinder, PublicationSettings settings)
        {
            CatalogItemId = catalogItemId;
            DataBaseTypeId = dataBaseTypeId;
            SesInfo = sesInfo;
            SuperQueryFinder = superQueryFinder;
            Settings = settings;
        }

        public int CatalogItemId { get; }
        public int DataBaseTypeId { get; }
        public ISesInfo SesInfo { get; }
        public StructuredPXmlSuperQueryFinder SuperQueryFinder { get; }
        public PublicationSettings Settings { get; }
    }
}
