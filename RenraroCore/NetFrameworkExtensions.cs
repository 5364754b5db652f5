#if NETFRAMEWORK
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;

/// <summary>
/// The instance members of .NET that .NET Framework lacks and the core calls, for its net48 build
/// (the Windows Forms parts under Mono). Each does what the .NET member does.
/// </summary>
internal static class NetFrameworkExtensions
{
    public static string[] Split(this string text, char separator, StringSplitOptions options)
    {
        return text.Split(new[] { separator }, options);
    }

    public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.TryGetValue(key, out TValue value) ? value : default;
    }

    public static Task<string> ReadAsStringAsync(this HttpContent content, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return content.ReadAsStringAsync();
    }

    public static HttpResponseMessage Send(this HttpClient client, HttpRequestMessage request)
    {
        return client.SendAsync(request).GetAwaiter().GetResult();
    }

    public static Stream ReadAsStream(this HttpContent content)
    {
        return content.ReadAsStreamAsync().GetAwaiter().GetResult();
    }

    public static Task<NpgsqlTransaction> BeginTransactionAsync(this NpgsqlConnection connection)
    {
        return Task.FromResult(connection.BeginTransaction());
    }
}
#endif
