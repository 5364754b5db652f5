/*
 * Exposes HTTP endpoints that list, read, create, update and delete the item configurations of a
 * content store, addressed by store id and, where needed, item id. Each action validates its
 * arguments first, then runs the license check, and only then touches the store. Reads and deletes
 * go through an API client from createItemConfigurationsApiClient. Creates and updates go through
 * a ContentStoreSyncHelper built from session info and content store credentials. Results are
 * returned with status 200, and the class attributes document 400 and 503 problem responses.
 */
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.ContentStore;
using Renraro.ContentStore.Sync;
using Renraro.Lib.Exceptions;
using Pims.Web.APIServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using NSwag.Annotations;
using Renraro.Logic.ContentStores;

namespace Renraro.ClientAPI.Controllers
{
    /// <summary>
    /// Model state validation is skipped for this controller, so each action checks its own
    /// arguments explicitly with ArgumentValidation.
    /// </summary>
    [Renraro.Web.Handlers.SkipModelStateValidation]
    [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ProblemDetails))]
    [SwaggerResponse(HttpStatusCode.ServiceUnavailable, typeof(ProblemDetails))]
    public class ContentStoreItemsController : ContentStoresBaseController
    {
        [HttpGet]
        [Route("content-stores/{contentStoreId}/items")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(IEnumerable<ApiContentStoreItem>))]
        public async Task<HttpResponseMessage> GetContentStoreItems(Guid contentStoreId, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));
            
            // The license check runs after argument validation but before the client is created,
            // so a failed check stops the request before the store is contacted.
            throwIfContentStoreLicenseIsInvalid();

            var client = await createItemConfigurationsApiClient();

            // Each configuration is paired with the route's store id, because the item model is
            // built from both. ToList materializes the sequence so the response serializes a fixed
            // list.
            var content = (await client.GetItemConfigurations(contentStoreId, cancellationToken)).Select(i => new ApiContentStoreItem(contentStoreId, i)).ToList();

            return Request.CreateResponse(HttpStatusCode.OK, content);
        }

        [HttpGet]
        [Route("content-stores/{contentStoreId}/items/{itemId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreItem))]
        public async Task<HttpResponseMessage> GetContentStoreItem(Guid contentStoreId, Guid itemId, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));
            ArgumentValidation.ThrowIfNullOrEmpty(itemId, nameof(itemId));

            throwIfContentStoreLicenseIsInvalid();
            
            var client = await createItemConfigurationsApiClient();

            GetItemConfiguration config = await client.GetItemConfiguration(contentStoreId, itemId, cancellationToken);
            
            // The single configuration is wrapped the same way as in the list action, with the
            // store id taken from the route.
            ApiContentStoreItem content = new ApiContentStoreItem(contentStoreId, config);

            return Request.CreateResponse(HttpStatusCode.OK, content);
        }

        [HttpPost]
        [Route("content-stores/{contentStoreId}/items")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreItem))]
        public async Task<HttpResponseMessage> CreateContentStoreItem(Guid contentStoreId, ApiContentStoreItem item, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));
            ArgumentValidation.ThrowIfNull(item, nameof(item));

            throwIfContentStoreLicenseIsInvalid();

            // Unlike reads and deletes, creation goes through the sync helper, which is built anew
            // for each request from session info and store credentials.
            ContentStoreSyncHelper helper = new ContentStoreSyncHelper(CreateSesInfo(), getContentStoreCredentials());

            ItemConfiguration config = item.ToModel();
            
            // The helper returns the id of the newly created configuration.
            Guid id = await helper.CreateItemConfiguration(contentStoreId, config, cancellationToken);

            // The new id is written back onto the request body, so the caller receives its own
            // item with the id filled in. The other fields are echoed as sent and are not re-read
            // from the store.
            item.Id = id;
            return Request.CreateResponse(HttpStatusCode.OK, item);
        }

        [HttpPut]
        [Route("content-stores/{contentStoreId}/items/{itemId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreItem))]
        public async Task<HttpResponseMessage> UpdateContentStoreItem(Guid contentStoreId, Guid itemId, ApiContentStoreItem item, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));
            ArgumentValidation.ThrowIfNullOrEmpty(itemId, nameof(itemId));
            ArgumentValidation.ThrowIfNull(item, nameof(item));

            throwIfContentStoreLicenseIsInvalid();
         
            ContentStoreSyncHelper helper = new ContentStoreSyncHelper(CreateSesInfo(), getContentStoreCredentials());

            ItemConfiguration config = item.ToModel();
            
            await helper.UpdateItemConfiguration(contentStoreId, itemId, config, cancellationToken);

            // The response echoes the request body unchanged. The route's itemId is not copied
            // onto it, so its Id is whatever the client sent.
            return Request.CreateResponse(HttpStatusCode.OK, item);
        }

        [HttpDelete]
        [Route("content-stores/{contentStoreId}/items/{itemId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        public async Task<HttpResponseMessage> DeleteContentStoreItem(Guid contentStoreId, Guid itemId, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));
            ArgumentValidation.ThrowIfNullOrEmpty(itemId, nameof(itemId));

            throwIfContentStoreLicenseIsInvalid();
            
            var client = await createItemConfigurationsApiClient();

            await client.DeleteItemConfiguration(contentStoreId, itemId, cancellationToken);

            // Delete returns 200 with no body, matching the void response type declared for this
            // action.
            return Request.CreateResponse(HttpStatusCode.OK);
        }
        
    }
}
