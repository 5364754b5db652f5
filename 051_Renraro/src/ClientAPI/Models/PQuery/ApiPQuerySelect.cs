using Renraro.Model;
using Pims.Api.Queries;

namespace Renraro.ClientAPI.Models.PQuery
{
    /// <summary>
    /// Represents an API class that models pquery select syntax.
    /// </summary>
    public class ApiPQuerySelect
    {
        /// <summary>
        /// Gets or sets the feature to be selected.
        /// </summary>
        public string Feature { get; set; }

        /// <summary>
        /// Gets or sets the wild feature.
        /// </summary>
        public WildCardType? WildCard { get; set; }

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        public string View { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQuerySelect"/> class.
        /// </summary>
        public ApiPQuerySelect()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQuerySelect"/> class.
        /// </summary>
        /// <param name="select">The <see cref="PXmlSelectFeature"/> object.</param>
        public ApiPQuerySelect(PXmlSelectFeature select)
        {
            // For a wildcard only WildCard and View are set and Feature stays null; any wildcard
            // name other than "**" or "*" leaves WildCard null too.
            if (select.IsWildCard)
            {
                if (select.Name == "**")
                {
                    this.WildCard = WildCardType.All;
                }
                else if (select.Name == "*")
                {
                    this.WildCard = WildCardType.AllNonRemote;
                }
                this.View = select.View;
                return;
            }

            // A non-wildcard select keeps no view.
            this.Feature = select.Feature?.Name;
        }
    }
}
