using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace Renraro.Lib.Http
{
	/// <summary>
	/// The product's HTTP client factory: every client shares one connection pool; extra handlers
	/// (e.g. re-login on 401) are chained in the given order in front of it.
	/// </summary>
	public sealed class PHttpClientFactory : IHttpClientFactory
	{
		public static readonly PHttpClientFactory Instance = new PHttpClientFactory();

#if NETFRAMEWORK
		private readonly HttpClientHandler _sharedHandler = new HttpClientHandler();
		private readonly HttpClientHandler _credentialsHandler = new HttpClientHandler { Credentials = CredentialCache.DefaultCredentials };
#else
		private readonly SocketsHttpHandler _sharedHandler = new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(5) };
		private readonly SocketsHttpHandler _credentialsHandler = new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(5), Credentials = CredentialCache.DefaultCredentials };
#endif

		private PHttpClientFactory()
		{
		}

		public HttpClient CreateClient(Uri baseAddress, TimeSpan? timeout = null, bool useDefaultCredentials = false, IEnumerable<DelegatingHandler> handlers = null)
		{
			HttpMessageHandler handler = useDefaultCredentials ? _credentialsHandler : _sharedHandler;
			if (handlers != null)
			{
				List<DelegatingHandler> list = new List<DelegatingHandler>(handlers);
				for (int i = list.Count - 1; i >= 0; i--)
				{
					list[i].InnerHandler = handler;
					handler = list[i];
				}
			}

			HttpClient client = new HttpClient(handler, disposeHandler: false);
			if (baseAddress != null && baseAddress.IsAbsoluteUri)
				client.BaseAddress = baseAddress;
			if (timeout.HasValue)
				client.Timeout = timeout.Value;
			return client;
		}
	}
}
