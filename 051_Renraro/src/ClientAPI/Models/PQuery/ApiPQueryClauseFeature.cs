using Renraro.ClientAPI.Models.Features;

namespace Renraro.ClientAPI.Models.PQuery
{
    /// <summary>
    /// Represents an API model for a PQuery clause feature.
    /// </summary>
    public class ApiPQueryClauseFeature
    {
        /// <summary>
        /// Gets or sets the feature associated with this clause.
        /// </summary>
        public ApiFeature Feature { get; set; }
    }
}
