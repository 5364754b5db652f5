/*
 * Wraps create, read, update and delete calls for organizations on the content store client. Each
 * call runs through the retry policy inherited from ContentStoreApiBase. Instances come only from
 * the static Create factory. Create awaits initialize with the tenant id and credentials before
 * returning the object, so setup finishes before any organization call.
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
    public class ContentStoreOrganizationApi : ContentStoreApiBase
    {
        #region Constructors
        /// <summary>
        /// Private, so no instance can exist without passing through Create and its initialize
        /// step.
        /// </summary>
        private ContentStoreOrganizationApi(Serilog.ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// A null logger falls back to one created for this class from LoggerFactory.Instance; the
        /// token reaches only initialize, as the organization methods take none.
        /// </summary>
        public static async Task<ContentStoreOrganizationApi> Create(Guid? tenantId, ContentStoreCredentials credentials, Serilog.ILogger logger = null, System.Threading.CancellationToken cancellationToken = default)
        {
            var result = new ContentStoreOrganizationApi(logger ?? LoggerFactory.Instance.CreateLogger<ContentStoreOrganizationApi>());
            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion

        #region Organization
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<GetOrganization>> GetOrganizations()
        {
            // The client call is wrapped in a lambda so the policy can invoke it again on each
            // attempt, instead of awaiting one task that has already started.
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.OrganizationsAllAsync();
            });
        }

        public System.Threading.Tasks.Task<GetOrganization> GetOrganization(Guid organizationId)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.OrganizationsGETAsync(organizationId);
            });
        }

        public System.Threading.Tasks.Task<GetOrganization> CreateOrganization(Organization organization)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.OrganizationsPOSTAsync(organization);
            });
        }

        public System.Threading.Tasks.Task<GetOrganization> UpdateOrganization(Guid organizationId, Organization organization)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.OrganizationsPUTAsync(organizationId, organization);
            });
        }

        public System.Threading.Tasks.Task DeleteOrganization(Guid organizationId)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.OrganizationsDELETEAsync(organizationId);
            });
        }
        #endregion
    }
}
