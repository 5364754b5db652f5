using Pims.Api.Queries;

namespace Renraro.ClientAPI.Models.PQuery
{
    /// <summary>
    /// Class needed to wrap the request body into a model
    /// </summary>
    public class ApiPQueryString
    {
        /// <summary>
        /// Gets or sets the query input format.
        /// </summary>
        public InputType Type { get; set; }

        /// <summary>
        /// Gets or sets the string version of the query.
        /// </summary>
        public string Query { get; set; }
    }
}
