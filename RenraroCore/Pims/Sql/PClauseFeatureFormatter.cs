using System.Globalization;
using Pims.Dal;

namespace Pims.Sql
{
    /// <summary>How a query names its features when written out.</summary>
    public class PClauseFeatureFormatter
    {
        private PClauseFeatureFormatter()
        {
        }

        /// <summary>The form queries are kept in: features by id, which stay valid when a feature is renamed.</summary>
        public static PClauseFeatureFormatter StorageFormat { get; } = new PClauseFeatureFormatter();

        public string Format(ICFeature feature) => feature.ID.ToString(CultureInfo.InvariantCulture);
    }
}
