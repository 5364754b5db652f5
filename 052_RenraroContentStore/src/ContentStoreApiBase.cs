/*
 * Supplies the shared setup for every content store API wrapper: a logger, a retry policy and an
 * authenticated generated client. A derived class calls the protected constructor, which builds
 * the retry policy, and then awaits initialize, which fetches a client-credentials bearer token
 * and attaches it to an HTTP client whose pipeline includes the 401 handler. GetAccessToken is
 * static so that handler can also use it to refresh the token, and it carries its own jittered
 * retry policy, separate from the instance one.
 */
using Duende.IdentityModel.Client;
using Renraro.Lib.Exceptions;
using Renraro.Lib.Http;
using Renraro.Model;
using Polly;
using Polly.Contrib.WaitAndRetry;
using Polly.Retry;
using Serilog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using ILogger = Serilog.ILogger;

namespace Renraro.ContentStore
{
    public class ContentStoreApiBase
    {
        protected ContentStoreClient contentStoreSyncClient { get; private set; }

        /// <summary>
        /// Decides which HTTP status codes count as temporary, for ApiException status codes and
        /// for token responses alike; for example 503 returns true, while 500 or 401 return false
        /// and are not retried.
        /// </summary>
        protected static bool IsTransient(HttpStatusCode status)
        {
            switch (status)
            {
                case HttpStatusCode.RequestTimeout: // 408
                case (HttpStatusCode)429: // TooManyRequests
                case HttpStatusCode.BadGateway: // 502
                case HttpStatusCode.ServiceUnavailable: // 503
                case HttpStatusCode.GatewayTimeout: // 504
                    return true;
                default:
                    return false;
            }
        }
        protected ContentStoreApiBase(ILogger logger)
        {
            ArgumentValidation.ThrowIfNull(logger, nameof(logger));

            Logger = logger;

            // Retries up to three times after the first try, waiting 2^attempt seconds: 2, 4, then
            // 8 seconds, so a call gets four attempts and about 14 seconds of waiting. A
            // TaskCanceledException is retried only when its token was not cancelled, which
            // separates an HTTP timeout from a caller's cancellation.
            retryPolicy = Policy.Handle<HttpRequestException>()
                .Or<TaskCanceledException>(ex => !ex.CancellationToken.IsCancellationRequested)
                .Or<TransientHttpRequestException>()
                .Or<ApiException>(ex => IsTransient((HttpStatusCode)ex.StatusCode))
                .WaitAndRetryAsync(3, attempt => TimeSpan.FromSeconds(Math.Pow(2, attempt)),
                    (exception, delay, attempt, context) =>
                    {
                        // Polly calls this before each wait, so every retry is logged as a warning
                        // with its attempt number and delay.
                        Logger?.Warning(exception, "ContentStoreApi call failed (attempt {Attempt}), retrying in {Delay}.", attempt, delay);

                        return Task.CompletedTask;
                    });
        }
        protected ILogger Logger { get; }
        public AsyncRetryPolicy retryPolicy { get; }
        /// <summary>
        /// The order matters: the handler is built before the client so that it sits in the
        /// pipeline, and the token is fetched before the generated client is created, so the first
        /// request already carries a bearer header.
        /// </summary>
        protected async Task initialize(Guid? tenantId, ContentStoreCredentials credentials, CancellationToken cancellationToken = default)
        {
            ArgumentValidation.ThrowIfNull(tenantId, nameof(tenantId));
            ArgumentValidation.ThrowIfNull(credentials, nameof(credentials));

            ContentStoreApiConnection connection = new ContentStoreApiConnection(credentials.ConnectionString);

            ContentStoreUnauthorizedHandler authErrorHandler = new ContentStoreUnauthorizedHandler(tenantId.Value, connection, credentials);
            HttpClient httpClient = PHttpClientFactory.Instance.CreateClient(new Uri(connection.ContentStoreSyncAddress ?? ""), null, false, new List<DelegatingHandler> { authErrorHandler });

            string token = await GetAccessToken(tenantId.Value, connection, credentials, cancellationToken);

            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            contentStoreSyncClient = new ContentStoreClient(connection.ContentStoreSyncAddress, httpClient);
        }
        internal static Task<string> GetAccessToken(Guid tenantId, ContentStoreApiConnection connection, ContentStoreCredentials credentials, CancellationToken cancellationToken)
        {
            return Policy.Handle<HttpRequestException>()
                .Or<TaskCanceledException>(ex => !ex.CancellationToken.IsCancellationRequested)
                .Or<TransientHttpRequestException>()
                .Or<ApiException>(ex => IsTransient((HttpStatusCode)ex.StatusCode))
                .WaitAndRetryAsync(Backoff.DecorrelatedJitterBackoffV2(TimeSpan.FromSeconds(5), 3))
                .ExecuteAsync(async () =>
                {
                    ClientCredentialsTokenRequest request = new ClientCredentialsTokenRequest
                    {
                        RequestUri = new Uri($"{connection.ContentStoreIdpAddress}/realms/{tenantId}/protocol/openid-connect/token"),
                        ClientId = credentials.ClientId ?? "",
                        ClientSecret = credentials.ClientSecret ?? "",
                        Scope = connection.Scope ?? ""
                    };

                    TokenResponse tokenResponse = await PHttpClientFactory.Instance.CreateClient(request.RequestUri).RequestClientCredentialsTokenAsync(request, cancellationToken);

                    // A transport failure is rethrown with its original stack so the policy sees
                    // an HttpRequestException and retries it; TransientHttpRequestException does
                    // the same for 408, 429 and 502 to 504. Any other error becomes an
                    // UnauthorizedAccessException, which the policy does not handle, so it fails
                    // at once.
                    if (tokenResponse.Exception is HttpRequestException httpException)
                    {
                        ExceptionDispatchInfo.Capture(httpException).Throw();
                    }
                    if (IsTransient(tokenResponse.HttpStatusCode))
                    {
                        throw new TransientHttpRequestException(tokenResponse.HttpStatusCode);
                    }
                    if (tokenResponse.IsError)
                    {
                        string error = getErrorMessage(tokenResponse);
                        throw new UnauthorizedAccessException("Could not get access token from Content Store identity provider. " + error,
                            tokenResponse.Exception?.InnerException != null ? tokenResponse.Exception?.InnerException : tokenResponse.Exception);
                    }

                    string accessToken = tokenResponse.AccessToken;

                    ArgumentValidation.ThrowIfNullOrWhitespace(accessToken, nameof(accessToken));
                    return accessToken;
                });
        }
        /// <summary>
        /// Tries the error, error_description and errormessage fields of the response in that order
        /// and falls back to the library's Error text; a null response yields an empty string.
        /// </summary>
        internal static string getErrorMessage(TokenResponse tokenResponse)
        {
            if (tokenResponse == null)
            {
                return string.Empty;
            }

            return tokenResponse.TryGet("error") ?? tokenResponse.TryGet("error_description") ?? tokenResponse.TryGet("errormessage") ?? tokenResponse.Error;
        }
    }
}
