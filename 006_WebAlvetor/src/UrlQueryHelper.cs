/// <summary>
/// Splits a URL at its first '?' into the path before it and the query after, empty when absent.
/// </summary>
internal static class UrlQueryHelper
{
	public static string GetQueryPart(string url)
	{
		if (url.IndexOf('?') == -1)
		{
			return string.Empty;
		}
		return url.Substring(url.IndexOf('?') + 1);
	}

	public static string GetPathPart(string url)
	{
		if (url.IndexOf('?') == -1)
		{
			return url;
		}
		return url.Substring(0, url.IndexOf('?'));
	}
}
