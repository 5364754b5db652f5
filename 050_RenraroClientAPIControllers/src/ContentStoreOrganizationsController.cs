/*
 * Serves ASP.NET Web API endpoints that list, read, create, update and delete content-store
 * organizations through remote API clients obtained from the base controller. Apart from delete,
 * each action checks the license, sets the culture, fetches every content store, and then joins
 * the organization's per-store settings onto those stores so that store names come from the store
 * list. Single-organization responses also carry a category tree per store. That tree is built
 * from a hierarchically ordered query of the store's category feature. Query results are cached by
 * feature id for the duration of one request.
 */
using NSwag.Annotations;
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.ContentStore;
using Renraro.ContentStore.Sync;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Lib.Exceptions;
using Renraro.Web.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Xml.Linq;

namespace Renraro.ClientAPI.Controllers
{
    [SwaggerResponse(HttpStatusCode.BadRequest, typeof(Pims.Web.APIServices.ProblemDetails))]
    [SwaggerResponse(HttpStatusCode.ServiceUnavailable, typeof(Pims.Web.APIServices.ProblemDetails))]
    [SkipModelStateValidation]
    public class ContentStoreOrganizationsController: ContentStoresBaseController
    {
        [Route("content-stores/organizations")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(IEnumerable<ApiContentStoreOrganization>))]
        [HttpGet]
        public async Task<HttpResponseMessage> GetContentStoreOrganizations([FromUri] string uiLanguage)
        {
            // The license check comes before culture setup and client creation, so no remote call
            // is made when it throws.
            throwIfContentStoreLicenseIsInvalid();

            InitializeCulture(uiLanguage);

            ContentStoreOrganizationApi contentStoreOrganizationApiClient = await createOrganizationsApiClient();
            ContentStoreApi contentStoreApiClient = await createContentStoresApiClient();

            // The store list is fetched once and reused for every organization, rather than
            // queried per organization.
            var allContentStores = await contentStoreApiClient.GetAll();
            IEnumerable<GetOrganization> organizations = await contentStoreOrganizationApiClient.GetOrganizations();

            List<ApiContentStoreOrganization> apiOrganizations = new();

            foreach (GetOrganization organization in organizations)
            {
                // The list endpoint uses the basic overload, so it needs no session info and runs
                // no category queries.
                apiOrganizations.Add(addContentStoreInformation(allContentStores, organization));
            }

            return Request.CreateResponse(HttpStatusCode.OK, apiOrganizations);
        }

        [Route("content-stores/organizations/{organizationId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreOrganizationExtended))]
        [HttpGet]
        public async Task<HttpResponseMessage> GetContentStoreOrganization(Guid organizationId, [FromUri] string uiLanguage)
        {
            throwIfContentStoreLicenseIsInvalid();

            InitializeCulture(uiLanguage);
            // The session info is used only for category lookups in the extended overload.
            Pims.ISesInfo sesInfo = CreateSesInfo();

            ContentStoreOrganizationApi contentStoreOrganizationApiClient = await createOrganizationsApiClient();
            ContentStoreApi contentStoreApiClient = await createContentStoresApiClient();

            var allContentStores = await contentStoreApiClient.GetAll();
            GetOrganization organization = await contentStoreOrganizationApiClient.GetOrganization(organizationId);
            var apiOrganization = addContentStoreInformation(uiLanguage, sesInfo, allContentStores, organization);

            return Request.CreateResponse(HttpStatusCode.OK, apiOrganization);
        }


        [Route("content-stores/organizations")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreOrganizationExtended))]
        [HttpPost]
        public async Task<HttpResponseMessage> CreateContentStoreOrganization(ApiContentStoreOrganizationExtended organization, [FromUri] string uiLanguage)
        {
            // The null check runs before the license check, so a missing body is reported even
            // when the license is invalid.
            ArgumentValidation.ThrowIfNull(organization, nameof(organization));

            throwIfContentStoreLicenseIsInvalid();

            InitializeCulture(uiLanguage);
            Pims.ISesInfo sesInfo = CreateSesInfo();

            ContentStoreApi contentStoreApiClient = await createContentStoresApiClient();

            var allContentStores = await contentStoreApiClient.GetAll();
            ContentStoreOrganizationApi contentStoreOrganizationApiClient = await createOrganizationsApiClient();
            // The response is built from what the remote API returns, not from the request body,
            // so it reflects any server-side changes.
            var createdOrganization = await contentStoreOrganizationApiClient.CreateOrganization(organization.ToContentStoreModel());
            var apiOrganization = addContentStoreInformation(uiLanguage, sesInfo, allContentStores, createdOrganization);

            return Request.CreateResponse(HttpStatusCode.OK, apiOrganization);
        }


        [Route("content-stores/organizations")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreOrganizationExtended))]
        [HttpPut]
        public async Task<HttpResponseMessage> UpdateContentStoreOrganization(ApiContentStoreOrganizationExtended organization, [FromUri] string uiLanguage)
        {
            ArgumentValidation.ThrowIfNull(organization, nameof(organization));

            throwIfContentStoreLicenseIsInvalid();

            InitializeCulture(uiLanguage);
            Pims.ISesInfo sesInfo = CreateSesInfo();

            ContentStoreApi contentStoreApiClient = await createContentStoresApiClient();

            var allContentStores = await contentStoreApiClient.GetAll();
            ContentStoreOrganizationApi contentStoreOrganizationApiClient = await createOrganizationsApiClient();
            // Id is nullable, and .Value throws InvalidOperationException when it is unset, before
            // any update request is sent.
            var createdOrganization = await contentStoreOrganizationApiClient.UpdateOrganization(organization.Id.Value, organization.ToContentStoreModel());
            var apiOrganization = addContentStoreInformation(uiLanguage, sesInfo, allContentStores, createdOrganization);

            return Request.CreateResponse(HttpStatusCode.OK, apiOrganization);
        }


        [Route("content-stores/organizations/{organizationId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [HttpDelete]
        public async Task<HttpResponseMessage> DeleteContentStoreOrganization(Guid organizationId)
        {
            // No culture or session is set up here because the response has no body.
            ArgumentValidation.ThrowIfNullOrEmpty(organizationId, nameof(organizationId));

            throwIfContentStoreLicenseIsInvalid();

            ContentStoreOrganizationApi contentStoreOrganizationApiClient = await createOrganizationsApiClient();       

            await contentStoreOrganizationApiClient.DeleteOrganization(organizationId);

            // The response carries only a status code, matching the void Swagger type.
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Output order follows allContentStores, and names come from it as well. Stores the
        /// organization lists that are absent from allContentStores are dropped. For example, all =
        /// A,B,C and organization = C,A,D gives A then C, with access and collection flags taken
        /// from the organization. A null ContentStores gives an empty list.
        /// </summary>
        private ApiContentStoreOrganization addContentStoreInformation(IEnumerable<GetContentStoreBase> allContentStores, GetOrganization organization)
        {
            List<ApiOrganizationContentStore> apiContentStores = new();

            foreach(var contentStore in allContentStores)
            {
                // This lookup scans the organization's stores once for each known store.
                var oldContentStore = organization.ContentStores?.FirstOrDefault(cs => cs.Id == contentStore.Id);
                if (oldContentStore != null)
                {
                    apiContentStores.Add(new ApiOrganizationContentStore(contentStore.Id, contentStore.Name,
                                                      oldContentStore.CategoryAccess, oldContentStore.EnableCollections));
                }
            }

            return new ApiContentStoreOrganization(organization.Id, organization.Name, apiContentStores);
        }

        private ApiContentStoreOrganizationExtended addContentStoreInformation(string uiLanguage, Pims.ISesInfo sesInfo, IEnumerable<GetContentStoreBase> allContentStores, GetOrganization organization)
        {
            List<ApiOrganizationContentStoreExtended> apiContentStores = new();
            // The cache is keyed by category feature id, so stores sharing a feature trigger one
            // query per call. It lives only for this call.
            Dictionary<int, IPTable> categoriesTableCache = new();

            foreach (var contentStore in allContentStores)
            {

                var oldContentStore = organization.ContentStores?.FirstOrDefault(cs => cs.Id == contentStore.Id);
                if (oldContentStore != null)
                {
                    // A null table means the store has no usable category feature, and its
                    // category list comes back empty.
                    IPTable categoriesTable = getCategoriesTable(sesInfo, contentStore, uiLanguage, categoriesTableCache);

                    var contentStoreCategories = getContentStoreCategoryActiveStatuses(categoriesTable, oldContentStore, uiLanguage);

                    apiContentStores.Add(new ApiOrganizationContentStoreExtended(contentStore.Id, contentStore.Name,
                                                      oldContentStore.CategoryAccess, contentStoreCategories, oldContentStore.EnableCollections));
                }
            }

            return new ApiContentStoreOrganizationExtended(organization.Id, organization.Name, apiContentStores);
        }

        /// <summary>
        /// Builds a category forest from rows in table order. Rows with ParentID 0 become roots,
        /// and any other row is attached to a parent seen earlier. For rows (1, parent 0), (2,
        /// parent 1), (3, parent 9), the result is root 1 with child 2. Row 3 is dropped, and so is
        /// any descendant of it. A repeated ItemID makes Dictionary.Add throw.
        /// </summary>
        internal static List<ApiContentStoreCategoryActiveStatus> getContentStoreCategoryActiveStatuses(IPTable categoriesTable, OrganizationContentStore? organizationContentStore, string uiLanguage)
        {
            if(categoriesTable == null)
            {
                return new List<ApiContentStoreCategoryActiveStatus>();
            }

            List<ApiContentStoreCategoryActiveStatus> categories = new();
            Dictionary<int, ApiContentStoreCategoryActiveStatus> categoriesById = new();

            foreach(PRow categoryRow in categoriesTable.Rows)
            {
                // The name is the first single value for uiLanguage in the current row version.
                // When no such value exists, the name is null.
                var itemNameObject = categoryRow.GetFeatureValue(PRowVersion.Current).GetSingles(uiLanguage).FirstOrDefault();
                string itemName = itemNameObject?.Default.ToString();
                // A category is active only when the organization's list for this store contains
                // its ItemID. A null store or null category list makes every category inactive.
                var categoryInfo = new ApiContentStoreCategoryActiveStatus(categoryRow.ItemID, itemName, categoryRow.Brand,
                                                                           organizationContentStore?.Categories?.Any(c => c == categoryRow.ItemID) ?? false);
                
                if(categoryRow.ParentID == 0)
                {
                    categories.Add(categoryInfo);
                    categoriesById.Add(categoryInfo.Id, categoryInfo);
                }
                else if (categoriesById.TryGetValue(categoryRow.ParentID, out var parentCategoryInfo))
                {
                    // The child is added to the parent object already placed in the tree. It is
                    // also registered so that its own children can find it later.
                    parentCategoryInfo.Categories.Add(categoryInfo);
                    categoriesById.Add(categoryInfo.Id, categoryInfo);
                }
            }

            return categories;
        }

        /// <summary>
        /// Returns null when the store has no category feature or when that feature is not a
        /// select-values feature. Otherwise it returns the feature's rows, querying at most once
        /// per feature id per cache.
        /// </summary>
        private IPTable getCategoriesTable(Pims.ISesInfo sesInfo, GetContentStoreBase contentStore, string uiLanguage, Dictionary<int, IPTable> categoriesTableCache)
        {
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            ArgumentValidation.ThrowIfNull(contentStore, nameof(contentStore));

            if (!contentStore.CategoryFeatureId.HasValue)
            {
                return null;
            }

            var categoryFeature = contentStore.CategoryFeatureId.HasValue ? sesInfo.Cache.Features.GetByID(contentStore.CategoryFeatureId.Value) : null;
            // An unknown feature id and a feature without selectable values are treated the same
            // way: no categories.
            if (categoryFeature is null || !categoryFeature.SelectValues)
            {
                return null;
            }

            // The cache key ignores uiLanguage, which is safe here only because one request passes
            // a single language to every lookup.
            if(!categoriesTableCache.TryGetValue(contentStore.CategoryFeatureId.Value, out IPTable categoriesTable))
            {
                // Include language for category names.
                XElement queryXml = new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages", uiLanguage),
                        new XElement("Feature", new XAttribute("id", "Value"))
                    ),
                    new XElement("From", new XAttribute("id", contentStore.CategoryFeatureId),
                        new XAttribute("repository", Repository.Master)),
                    new XElement("Order", new XAttribute("mode", "Hierarchical")));

                // The query selects the Value feature from the category feature in the master
                // repository, in hierarchical order. That order lets the tree builder see parents
                // before their children.
                categoriesTable = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(queryXml));
                // The table is stored even when the query returns no rows, so the same feature is
                // not queried again.
                categoriesTableCache.Add(contentStore.CategoryFeatureId.Value, categoriesTable);
            }

            return categoriesTable;
        }
    }
}
