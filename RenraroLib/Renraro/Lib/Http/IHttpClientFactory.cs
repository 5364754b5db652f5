using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Renraro.Lib.Http
{
	/// <summary>
	/// Creates HTTP clients for a base address.
	/// </summary>
	public interface IHttpClientFactory
	{
		HttpClient CreateClient(Uri baseAddress, TimeSpan? timeout = null, bool useDefaultCredentials = false, IEnumerable<DelegatingHandler> handlers = null);
	}
}
