using System.Collections.Generic;
using Renraro.Model;
using Pims.Sql;

namespace Renraro.ClientAPI.Models.PQuery
{
    /// <summary>
    /// Represents an API model for defining a clause in complex PQuery API call.
    /// </summary>
    public class ApiPQueryClause
    {
        /// <summary>
        /// Gets or sets the feature identifier to which the clause applies.
        /// </summary>
        public string ClauseFeature { get; set; }

        /// <summary>
        /// Gets or sets the operator to be used in the clause.
        /// </summary>
        public Operator Operator { get; set; }

        /// <summary>
        /// Gets or sets the list of values that the clause is compared against.
        /// </summary>
        public List<object> Values { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQueryClause"/> class.
        /// </summary>
        public ApiPQueryClause()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQueryClause"/> class using a specific model.
        /// </summary>
        /// <param name="clause">The <see cref="PClause"/> clause.</param>
        public ApiPQueryClause(PClause clause)
        {
            // The clause's own values list is shared with the API model, not copied.
            this.ClauseFeature = clause.ToIdentifier();
            // EnumId holds the operator as an enum value, which the API exposes in place of the
            // operator object.
            this.Operator = clause.Operator.EnumId;
            this.Values = clause.Values;
        }
    }
}
