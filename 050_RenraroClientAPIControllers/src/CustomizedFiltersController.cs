/*
 * Serves the named queries stored as items of one feature as a tree of filters, and saves a filter
 * sent by the client back as such an item. The read path runs an item query for the feature, turns
 * each readable row into a CustomizedFilter, nests children under parents, then sorts the tree.
 * The write path builds a PXmlQuery from the filter and wraps it in a NamedQuery. It then loads or
 * creates the row with the filter's item id, stores the name and query XML in the row's base
 * value, persists the table and returns the filter rebuilt from the saved row.
 */
using Renraro.ClientAPI.Models.API;
using Renraro.ClientAPI.Models.CustomizedFilters;
using Renraro.ClientAPI.Models.Serialization.SerializationHandlers;
using Renraro.Dal.StandardQueries;
using Renraro.DBEngine.Model;
using Renraro.Model;
using Renraro.Api;
using Renraro.Model.DSL;
using Renraro.Util.PPath;
using Renraro.Web.Handlers;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Pims.Dal.NamedQuery;
using Pims.Sql;
using Pims.Web.Authentication;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Web.Http.Description;
using Renraro.Lib.Exceptions;
using Renraro.Attributes;
using Renraro.Authentication.Session;

using NSwag.Annotations;
using System.Web.Http;
using System.Net;
using Renraro.Localization;
using Renraro.Model.SupplierPortal;

namespace Renraro.ClientAPI.Controllers
{
    [SkipModelStateValidation]
    public class CustomizedFiltersController : BaseController
    {
        /// <summary>
        /// Returns only the top-level filters; children travel nested inside them. The language is
        /// put on the session first because getcustomizedFilters reads it from there for the
        /// query's languages attribute and for sorting by value.
        /// </summary>
        [HttpGet]
        [RenraroJwtAuthentication()]
        [Route("customizedFilters/{featureId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<CustomizedFilter>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public HttpResponseMessage GetCustomizedFilter(int featureId, [FromUri] string language)
        {
            InitializeCulture(language);

            var sesInfo = CreateSesInfo();
            sesInfo.CommonUserInfo.DataLanguage = language;

            var customFilters = getcustomizedFilters(sesInfo, featureId);

            return Request.CreateResponse(HttpStatusCode.OK, customFilters.Filters);
        }

        /// <summary>
        /// Builds the filter tree for a feature from every item of that feature the caller may
        /// read.
        /// </summary>
        private CustomizedFilters getcustomizedFilters(ISesInfo sesInfo, int featureId)
        {
            RenraroApi api = new RenraroApi(sesInfo);

            // The language is XML-escaped because it sits inside a single-quoted attribute; a
            // value containing a quote or angle bracket would otherwise break the query text.
            string query =
$@"<Query>
   <Select languages='{System.Security.SecurityElement.Escape(sesInfo.CommonUserInfo.DataLanguage)}'> 
      <Feature id='*' />
   </Select>
   <From id='{featureId}' />
</Query>
";

            PTable namedQueriesTable = api.ExecuteQuery(query, SecurityHandling.InheritedWorkflowPermits);
            CustomizedFilters rootFilters = new CustomizedFilters() { FeatureId = featureId };
            CustomizedFilters noParentFilters = new CustomizedFilters() { FeatureId = featureId };

            foreach (PRow namedQueryRow in namedQueriesTable.Rows)
            {
                // Rows without read access are dropped entirely, so their children can only attach
                // if their parent is otherwise found.
                if (!namedQueryRow.PermitsOnRow.HasAccess(Permits.Read))
                {
                    continue;
                }

                var schemaNamedQuery = NamedQuery.CreateFromPRow(namedQueryRow);

                CustomizedFilter filter = CustomizedFilter.CreateFrom(schemaNamedQuery, namedQueryRow, sesInfo);

                // A ParentID of 0 marks a top-level filter.
                if (namedQueryRow.ParentID == 0)
                {
                    rootFilters.Filters.Add(filter);
                }
                else
                {
                    // The parent may not have been seen yet because rows can arrive in any order,
                    // so unmatched children are held back for a second pass.
                    CustomizedFilter parentRow = rootFilters.FindFilter(namedQueryRow.ParentID);
                    if (parentRow != null)
                    {
                        parentRow.Children.Add(filter);
                    }
                    else
                    {
                        noParentFilters.Filters.Add(filter);
                    }
                }

            }

            // The second pass looks only in the tree built so far; a held-back filter whose parent
            // is still not found is not added anywhere and is left out of the result.
            foreach (var filter in noParentFilters.Filters)
            {
                var parentFilter = rootFilters.FindFilter(filter.Row.ParentID);
                if (parentFilter != null)
                {
                    parentFilter.Children.Add(filter);
                }
            }

            var feature = sesInfo.Cache.Features.GetByID(featureId);
            // Features that allow ordering keep their stored item order; others are sorted by
            // their value in the session's data language.
            if (feature.CanOrderItems)
            {
                rootFilters.SortFiltersByOrder(new PViewOrdering());
            }
            else
            {
                rootFilters.SortFiltersByValue(new PViewOrdering(), sesInfo.CommonUserInfo.DataLanguage);
            }

            return rootFilters;
        }

        /// <summary>
        /// Creates or updates a filter, depending on whether an item with the filter's ItemId
        /// already exists for the feature.
        /// </summary>
        [HttpPost]
        [RenraroJwtAuthentication()]
        [Route("customizedFilters/{featureId}/update")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(CustomizedFilter))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public HttpResponseMessage CreateCustomizedFilter(int featureId, [FromBody] CustomizedFilter filter, [FromUri] string language)
        {
            InitializeCulture(language);
            // The null check runs before any session or query work.
            if (filter == null)
            {
                throw new ArgumentException(LOC.TEXT(LOC.ID.PORTAL_CANNOT_BE_NULL_OR_EMPTY, nameof(filter)));
            }

            var sesInfo = CreateSesInfo();
            NamedQuery namedQuery = createNamedQuery(filter);
            CustomizedFilter savedNamedQuery = saveNamedQuery(namedQuery, sesInfo, featureId);

            return Request.CreateResponse(HttpStatusCode.OK, savedNamedQuery);


        }

        /// <summary>
        /// Persists a named query as an item of the feature and returns it as a filter read back
        /// from the saved row.
        /// </summary>
        private CustomizedFilter saveNamedQuery(NamedQuery namedQuery, ISesInfo sesInfo, int featureId)
        {
            if (!namedQuery.CanSave)
            {
                throw new Exception(LOC.TEXT(LOC.ID.E_FAULTY_NAMED_QUERY, namedQuery.DisplayName));
            }
            // The table holds at most the row with this id, so FindByID returns null when the item
            // does not exist yet.
            PTable table = createPTable(sesInfo, featureId, namedQuery.PersistanceItemID);

            PRow row = table.FindByID(namedQuery.PersistanceItemID);

            if (row == null)
            {
                try
                {
                    var featureCustomQuery = new Pims.Api.Feature(sesInfo.Cache.Features.GetCFeatureByNameOrId(featureId.ToString()), null);

                    // EndUpdate sits in finally so the table leaves update mode even when
                    // AddNewRow throws.
                    table.BeginUpdate();
                    row = table.AddNewRow(namedQuery.PersistanceItemID, 0, null, SupplierItemStatus.Available, null, featureCustomQuery,
                            null, ItemBrand.Default, 0, Username, Username, false, 0, Permits.DefaultForNewRow, Permits.DefaultForNewRow,
                            Permits.DefaultForNewRow, 0, 0, ApplyDefaultValues.Yes);
                }
                finally
                {
                    table.EndUpdate();
                }
            }

            // The base feature value must be a single value, since its String holds the query name
            // and its Text holds the query XML.
            var row_base_value = row.GetValue(row.FeatureBase) as ValueSingle;
            if (row_base_value == null)
            {
                throw new Exception(LOC.TEXT(LOC.ID.E_NAMED_QUERY_WITHOUT_BASE_VALUE, namedQuery.PersistanceItemID));
            }

            row_base_value.String = namedQuery.QueryName;

            // Feature references are brought into storage format before serialising, so the stored
            // XML uses that same format.
            namedQuery.Query.UpdateFeatures(sesInfo.Cache, sesInfo.CommonUserInfo, PClauseFeatureFormatter.StorageFormat);
            string text = namedQuery.Query.ToXml(PClauseFeatureFormatter.StorageFormat);
            
            row_base_value.Text = text;

            row.SetValue(row_base_value);
            
            sesInfo.DAL.Table.Update(table, (IDbTransaction)null, ApplyDefaultValues.Yes, EnforceFilteredValues.No); 

            // Rebuilding from the saved row makes the response reflect what was stored, not what
            // was sent.
            return CustomizedFilter.CreateFrom(NamedQuery.CreateFromPRow(row), row, sesInfo);
        }

        private NamedQuery createNamedQuery(CustomizedFilter filter)
        {
            // Maps the client filter's selected features, where clauses and having clauses onto a
            // new grouping query, keyed by the filter's ItemId and caption.
            var query = new PXmlQuery(QueryForm.Group);

            filter.Features.ForEach(f => query.Select.Add(new PXmlSelectFeature(f.Id)));
            filter.Where.ForEach(c => query.Where.Add(new PClause(c.Id, c.Operator, c.Values)));
            filter.Having.ForEach(c => query.Having.Add(new PClause(c.Id, c.Operator, c.Values)));

            return new NamedQuery(filter.Caption, query, filter.ItemId);
        }

        /// <summary>
        /// Runs the same feature query as the read path, but limited to the item with the given id,
        /// so the result table holds that row or none.
        /// </summary>
        private PTable createPTable(ISesInfo sesInfo, int featureId, int sourceRowItemId)
        {
            RenraroApi api = new RenraroApi(sesInfo);

            string query =
$@"<Query>
   <Select languages='{System.Security.SecurityElement.Escape(sesInfo.CommonUserInfo.DataLanguage)}'>
      <Feature id='*' />
   </Select>
   <From id='{featureId}' />
   <Where>
     <Clause id='id' operator='=' value='{sourceRowItemId}'></Clause>
   </Where>
</Query>
";

            PTable changeTable = api.ExecuteQuery(query, SecurityHandling.InheritedWorkflowPermits);

            return changeTable;
        }
    }
}
