/*
 * Exposes listing, creation, update and deletion of users through the content store client, with
 * each request run via the inherited retry policy. Objects are built only by the static Create
 * factory, which awaits initialize with the tenant id and credentials before returning the
 * instance.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Renraro.Logging;
using Renraro.Model;
using Polly;
using File = System.IO.File;

namespace Renraro.ContentStore
{
    public class ContentStoreUserApi : ContentStoreApiBase
    {
        #region Constructors
        private ContentStoreUserApi(Serilog.ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// A null logger is replaced by one from LoggerFactory.Instance for this class;
        /// cancellationToken is used only by initialize, since the user methods take none.
        /// </summary>
        public static async Task<ContentStoreUserApi> Create(Guid? tenantId, ContentStoreCredentials credentials, Serilog.ILogger logger = null, System.Threading.CancellationToken cancellationToken = default)
        {
            var result = new ContentStoreUserApi(logger ?? LoggerFactory.Instance.CreateLogger<ContentStoreUserApi>());
            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion

        #region User
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<GetUser>> GetUsers()
        {
            // The lambda lets the policy start a fresh UsersAllAsync request on each attempt.
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.UsersAllAsync();
            });
        }

        public System.Threading.Tasks.Task<GetUser> CreateUser(User User)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.UsersPOSTAsync(User);
            });
        }

        /// <summary>
        /// UserId selects the user to replace and User carries the new data; both go to the client
        /// unchanged on every attempt.
        /// </summary>
        public System.Threading.Tasks.Task<GetUser> UpdateUser(Guid UserId, User User)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.UsersPUTAsync(UserId, User);
            });
        }

        public System.Threading.Tasks.Task DeleteUser(Guid UserId)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.UsersDELETEAsync(UserId);
            });
        }
        #endregion
    }
}
