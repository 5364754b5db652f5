/*
 * Exposes web endpoints that list, create, update and delete content store users by passing each
 * request through to a user API client. Every action first runs the content store license check,
 * then builds a fresh client for that request, so no client or other state is shared between
 * calls. Results returned by the client are copied field by field into ApiContentStoreUser objects
 * for the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.ContentStore;
using Renraro.Lib.Exceptions;
using Renraro.Web.Handlers;
using NSwag.Annotations;

namespace Renraro.ClientAPI.Controllers
{
    [SkipModelStateValidation]
    public class ContentStoreUsersController : ContentStoresBaseController
    {
        /// <summary>
        /// Gets all the users in the content store.
        /// </summary>
        [HttpGet]
        [Route("content-stores/users")]
        [SwaggerResponse(HttpStatusCode.OK, typeof (IEnumerable<ApiContentStoreUser>))]
        public async Task<HttpResponseMessage> GetContentStoreUsers()
        {
            // The license check comes before the client is built, so a request that fails it never
            // reaches the user service.
            throwIfContentStoreLicenseIsInvalid();

            var userApiClient = await createUserApiClient();
            // Select is lazy, so this six-field projection runs only when the response body is
            // serialized, not here.
            var result = (await userApiClient.GetUsers()).Select(u => new ApiContentStoreUser(u.Id, u.FirstName, u.LastName, u.Email, u.Enabled, u.Organization));
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Creates a content store user
        /// </summary>
        [HttpPost]
        [Route("content-stores/users")]
        [SwaggerResponse(HttpStatusCode.OK, typeof (ApiContentStoreUser))]
        public async Task<HttpResponseMessage> CreateContentStoreUser(ApiContentStoreUser user)
        {
            throwIfContentStoreLicenseIsInvalid();

            var userApiClient = await createUserApiClient();
            // The response is built from the user the service returns rather than from the request
            // body, so values the service assigns, such as the Id, reach the caller.
            var createdUser = await userApiClient.CreateUser(user.ToContentStoreModel());
            return Request.CreateResponse(HttpStatusCode.OK, new ApiContentStoreUser(createdUser.Id, createdUser.FirstName, createdUser.LastName, createdUser.Email, createdUser.Enabled, createdUser.Organization));
        }

        /// <summary>
        /// Updates an existing content store user
        /// </summary>
        [HttpPut]
        [Route("content-stores/users")]
        [SwaggerResponse(HttpStatusCode.OK, typeof (ApiContentStoreUser))]
        public async Task<HttpResponseMessage> UpdateContentStoreUser(ApiContentStoreUser user)
        {
            // Id is nullable because the same model is used for creation. Checking it first is
            // what lets user.Id.Value below run without throwing.
            ArgumentValidation.ThrowIfNull(user.Id, "Id");
            throwIfContentStoreLicenseIsInvalid();

            var userApiClient = await createUserApiClient();
            var updatedUser = await userApiClient.UpdateUser(user.Id.Value, user.ToContentStoreModel());
            return Request.CreateResponse(HttpStatusCode.OK, new ApiContentStoreUser(updatedUser.Id, updatedUser.FirstName, updatedUser.LastName, updatedUser.Email, updatedUser.Enabled, updatedUser.Organization));
        }

        /// <summary>
        /// Deletes an existing content store user
        /// </summary>
        [HttpDelete]
        [Route("content-stores/users/{userId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof (ApiContentStoreUser))]
        public async Task<HttpResponseMessage> DeleteContentStoreUser(Guid userId)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(userId, nameof (userId));
            throwIfContentStoreLicenseIsInvalid();

            var userApiClient = await createUserApiClient();
            await userApiClient.DeleteUser(userId);
            // On success the reply carries only the status code and has no body.
            return Request.CreateResponse(HttpStatusCode.OK);
        }
    }
}
