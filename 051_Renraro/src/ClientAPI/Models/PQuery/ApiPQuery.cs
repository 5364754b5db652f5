/*
 * Converts a session query object into a flat API shape and back, restricted to the simple query
 * form. The constructor first refreshes the query's features from the session, then checks it
 * against every setting the simple form cannot carry, throwing ArgumentException on the first one
 * found, and only then copies type, selects, languages, the single from feature and the where
 * clauses. ToModel rebuilds a new simple-form PXmlQuery from these properties, turning wildcard
 * enums back into their "**" and "*" names. The checks must run before copying, because the copy
 * casts every where element to PClause and reads the single from feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ClientAPI.Models.Features;
using Renraro.Localization;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Sql;

namespace Renraro.ClientAPI.Models.PQuery
{
    /// <summary>
    /// Represents an API class that models pquery syntax.
    /// </summary>
    public class ApiPQuery
    {
        /// <summary>
        /// Gets or sets the query input format.
        /// </summary>
        public InputType InputType { get; set; }

        /// <summary>
        /// Gets or sets the list of features to be selected.
        /// </summary>
        public List<ApiPQuerySelect> Selects { get; set; }

        /// <summary>
        /// Gets or sets the list of languages.
        /// </summary>
        public List<string> Languages { get; set; }

        /// <summary>
        /// Gets or sets the feature from which data is loaded.
        /// </summary>
        public ApiFeature From { get; set; }

        /// <summary>
        /// Gets or sets the list of clauses included in the 'where' part of the query.
        /// </summary>
        public List<ApiPQueryClause> Where { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQuery"/> class.
        /// </summary>
        public ApiPQuery()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQuery"/> class with a given query and session information.
        /// </summary>
        /// <param name="query">The query to be executed.</param>
        /// <param name="sesInfo">The session information.</param>
        public ApiPQuery(PXmlQuery query, ISesInfo sesInfo)
        {
            // Runs before validation, so the checks and the later conversion of the from feature
            // see the query as updated for this session's cache and user.
            query.UpdateFeatures(sesInfo.Cache, sesInfo.CommonUserInfo);
            validateToSimpleMode(query, sesInfo);

            this.InputType = query.Type;
            this.Selects = new List<ApiPQuerySelect>();
            foreach (var select in query.Select)
            {
                this.Selects.Add(new ApiPQuerySelect(select));
            }
            // Read after validation on purpose: if the query named no languages, validation has
            // already set the user's data language, so this list is never empty for a query that
            // passes the checks.
            this.Languages = query.Select.Languages.ToList();
            this.From = ApiFeature.FromCFeature(query.From.SingleFeature, sesInfo);
            // The cast cannot fail here, because validation rejects any where element whose type
            // is not a plain clause.
            this.Where = query.Where.Select((clause) => new ApiPQueryClause((PClause)clause))
                .ToList();
        }

        /// <summary>
        /// Generates model query instance from API query.
        /// </summary>
        /// <returns>The <see cref="PXmlQuery"/> instance.</returns>
        public PXmlQuery ToModel()
        {
            // A new query is built rather than reused, and its form is fixed to simple, matching
            // what the constructor accepts.
            PXmlQuery apiQuery = new PXmlQuery(
                    QueryForm.Simple
                );
            apiQuery.Select.Languages = this.Languages.ToArray();
            foreach (var select in Selects)
            {
                string wildcard = null;
                if (select.WildCard.HasValue)
                {
                    // Maps back to the names the select constructor reads: All becomes "**" and
                    // any other wildcard value becomes "*", so AllNonRemote comes back as "*".
                    wildcard = select.WildCard.Value == WildCardType.All
                        ? "**"
                        : "*";
                }
                else
                {
                    // Without a wildcard, the feature name itself is passed as the select name.
                    wildcard = select.Feature;
                }
                apiQuery.Select.Add(new PXmlSelectFeature(wildcard, select.View));
            }
            // Only the from feature's name is carried over; its other API details are not used to
            // rebuild the query.
            apiQuery.From.Add(new PXmlFromFeature(this.From.Name));
            // Each clause is added as a plain clause, which matches the flat where list
            // allowed in simple mode.
            foreach (var clause in Where)
            {
                // Values are passed as given, with no check of their count against the operator.
                apiQuery.Where.Add(new PClause(clause.ClauseFeature, clause.Operator, clause.Values));
            }

            return apiQuery;
        }

        private static void validateToSimpleMode(PXmlQuery query, ISesInfo sesInfo)
        {
            // Each check below rejects a query setting that the API shape has no property for, so
            // a query that passes loses nothing when converted.
            if (query.QueryForm != QueryForm.Simple)
                throw new ArgumentException(LOC.TEXT(LOC.ID.SIMPLE_QUERY_MODE_ONLY));

            if (!query.IsValid)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_NOT_VALID));

            if (query.Select.AlternativeLanguagesTo?.Any() == true)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.AlternativeLanguagesTo)));
            if (query.Select.Usability != FeatureUsability.None)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.Usability)));
            if (query.Select.Index != 0)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.Index)));
            // The accepted value -1 is the only MaxCount allowed; any other value, positive or
            // zero, is rejected.
            if (query.Select.MaxCount != -1)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.MaxCount)));
            if (query.Select.Views.Any())
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.Views)));
            if (query.Select.SelectOptions != SelectOption.None)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.SelectOptions)));
            if (!string.IsNullOrEmpty(query.Select.ExportFormat))
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.ExportFormat)));
            if (!string.IsNullOrEmpty(query.Select.TargetLanguage))
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.TargetLanguage)));
            if (!string.IsNullOrEmpty(query.Select.TimeZone))
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.TimeZone)));
            if (query.Select.RemoteExecution != RemoteExecution.ExternalRemoteOrUseLocal)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.RemoteExecution)));
            if (query.Select.RTFAsHTML_Styling != HTMLCSSStyling.None)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.RTFAsHTML_Styling)));
            if (query.Select.RTFOutput != RtfOutputType.PlainTextOnly)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.RTFOutput)));
            if (query.Select.CommandTimeout != null)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.Select.CommandTimeout)));

            // The view name is compared ignoring case, so "config" and "CONFIG" are rejected too;
            // selects with no view pass.
            if (query.Select.Any(s => s.View?.Equals("Config", StringComparison.InvariantCultureIgnoreCase) == true))
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_CONFIG_VIEW_NOT_SUPPORTED));

            foreach (var select in query.Select)
            {
                // Counts all column sources of one select together; for example, one group plus
                // one config choice gives 2 and is rejected, while one group alone passes.
                if (select.Groups.Count + select.ConfigChoices.Count + select.CustomViewItems.Count > 1)
                {
                    throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_ONLY_ONE_COLUMN_PER_VIEW, select.View));
                }
            }

            // Guarantees the single from feature read by the constructor.
            if (query.From.Count() > 1)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_ONLY_ONE_FROM_FEATURE));

            // A repository is allowed only when it is absent or is the default one.
            if (query.From.HasRepository && query.From.Repository != Repository.Default)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_FROM_W_REPOSITORY_NOT_SUPPORTED));

            // A valid context item id is rejected.
            if (query.From.ContextItemId.IsValid)
                throw new ArgumentException();

            if (query.From.InContextOf != null)
                throw new ArgumentException(LOC.TEXT(LOC.ID.QUERY_PARAMETER_NOT_SUPPORTED, nameof(query.From.InContextOf)));
            // This check is what makes the PClause cast in the constructor hold.
            if (query.Where.Any(w => w.ElementType != PClauseElementType.Clause))
                throw new ArgumentException($"Only simple Clauses in the Wheare are supported in simple mode");
            if (query.Having.Any())
                throw new ArgumentException($"Having is not supported in Simple-mode");
            if (query.OrderBy.Any())
                throw new ArgumentException($"Order is not supported in Simple-mode");
            // Unlike the checks above, this step changes the query, filling in the user's data
            // language when no languages are given.
            if (!query.Select.Languages.Any())
            {
                query.Select.Languages = new[] { sesInfo.CommonUserInfo.DataLanguage };
            }

        }
    }
}
