/*
 * Sits in the HTTP client pipeline built by the base class and recovers from an expired bearer
 * token. When the service answers 401 Unauthorized, it fetches a new token with the tenant,
 * connection and credentials it was given, puts it on the same request and sends that request once
 * more, returning the second response whatever its status; other responses pass through unchanged.
 */
using Renraro.ContentStore;
using Renraro.Model;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

internal class ContentStoreUnauthorizedHandler : DelegatingHandler
{
    private readonly Guid _tenantId;
    private readonly ContentStoreApiConnection _connection;
    private readonly ContentStoreCredentials _credentials;
    public ContentStoreUnauthorizedHandler(Guid tenantId, ContentStoreApiConnection connection, ContentStoreCredentials credentials)
    {
        _tenantId = tenantId;
        _connection = connection;
        _credentials = credentials;
    }
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        HttpResponseMessage resultResponse = await base.SendAsync(request, cancellationToken);

        if (resultResponse.StatusCode == HttpStatusCode.Unauthorized)
        {
            string token = await ContentStoreApiBase.GetAccessToken(_tenantId, _connection, _credentials, cancellationToken);

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            resultResponse = await base.SendAsync(request, cancellationToken);
        }

        return resultResponse;
    }
}
