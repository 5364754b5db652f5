/*
 * WebClient subclass that fetches a document from a file or HTTP URI and writes it through
 * replacement filters, with an encoding preamble first for remote content. The constructor applies
 * the cache policy, the user agent, optional credentials and extra header lines taken from a
 * settings bag. GetWebRequest and GetWebResponse share cookie state: cookies from each response
 * are held as pending and merged into the container on the next request or response.
 * DownloadDocument takes the encoding from a response header or from byte detection. It adds a
 * MarkupFilter only when a marker string appears near the start of the content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using WebAlvetor.ImageGlue.Internal;

internal sealed class CookieAwareWebClient : WebClient {
	private CookieContainer cookieContainer = null;

	/// <summary>
	/// Cookies from the most recent HTTP response that are not yet merged into cookieContainer.
	/// </summary>
	private CookieCollection pendingCookies = null;

	private WebResponse lastResponse = null;

	private PropertyBag settings = default;

	/// <summary>
	/// Cleared when a supplied header line starts with a certain prefix; after that a container is
	/// created only to hold pending response cookies.
	/// </summary>
	private bool useCookies = true;

	public CookieAwareWebClient(PropertyBag a, string b, string e) {
		settings = a;
		// Sticky settings bypass the cache; otherwise the default cache policy applies.
		if (settings.IsSticky()) {
			CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
		} else {
			CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
		}
		base.Proxy = null;
		if (b != null) {
			base.Headers.Add(HttpRequestHeader.UserAgent, b);
		}
		string userName = settings.Title();
		if (!string.IsNullOrEmpty(userName)) {
			string password = settings.Description();
			// Credentials are set only when both the user name and the password are non-empty.
			if (!string.IsNullOrEmpty(password)) {
				base.Credentials = new NetworkCredential(userName, password);
			}
		}
		useCookies = true;
		if (!string.IsNullOrEmpty(e)) {
			string[] array = e.Split(new string[1]
			{
				ManifestStrings.ResolveString(-42045813)
			}, StringSplitOptions.RemoveEmptyEntries);
			string[] array2 = array;
			foreach (string text in array2) {
				base.Headers.Add(text);
				if (useCookies && text.StartsWith(ManifestStrings.ResolveString(-42024994), StringComparison.OrdinalIgnoreCase)) {
					useCookies = false;
				}
			}
		}
	}

	public WebResponse GetLastResponse() {
		return lastResponse;
	}

	public Uri GetResponseUri() {
		return lastResponse.ResponseUri;
	}

	protected override WebRequest GetWebRequest(Uri a) {
		WebRequest webRequest = base.GetWebRequest(a);
		if (webRequest is HttpWebRequest httpWebRequest) {
			// The container is created lazily, only when cookies are enabled or response cookies
			// are waiting.
			if (cookieContainer == null && (useCookies || pendingCookies != null)) {
				cookieContainer = new CookieContainer();
			}
			if (pendingCookies != null) {
				cookieContainer.Add(pendingCookies);
				pendingCookies = null;
			}
			if (cookieContainer != null) {
				httpWebRequest.CookieContainer = cookieContainer;
			}
		}
		return webRequest;
	}

	protected override WebResponse GetWebResponse(WebRequest a) {
		lastResponse = base.GetWebResponse(a);
		if (lastResponse is HttpWebResponse httpWebResponse) {
			// Cookies from an earlier response that no request has consumed yet are merged now, so
			// the assignment below does not overwrite them.
			if (pendingCookies != null) {
				if (cookieContainer == null) {
					cookieContainer = new CookieContainer();
				}
				cookieContainer.Add(pendingCookies);
			}
			pendingCookies = httpWebResponse.Cookies;
		}
		return lastResponse;
	}

	public static bool IsMalformedHeaderBlock(string a) {
		if (a == null) {
			return false;
		}
		// Returns true unless the string is made only of CR LF pairs: null and empty give false,
		// CR LF CR LF gives false, and any odd length gives true.
		if (a.Length % 2 != 0) {
			return true;
		}
		for (int i = 0; i < a.Length; i += 2) {
			if (a[i] != '\r' || a[i + 1] != '\n') {
				return true;
			}
		}
		return false;
	}

	private Encoding GetResponseEncoding() {
		string text = base.ResponseHeaders.Get(ManifestStrings.ResolveString(-42025944));
		if (string.IsNullOrEmpty(text)) {
			return null;
		}
		string[] array = text.Replace(ManifestStrings.ResolveString(-42056028), string.Empty).Split(new char[1]
		{
			'='
		}, StringSplitOptions.RemoveEmptyEntries);
		// Splitting on '=' must give exactly two parts, so "a=b" yields the encoding name b, while
		// "a=b=c" or a value without '=' yields null; an unknown name also yields null.
		if (array.Length != 2) {
			return null;
		}
		try {
			return Encoding.GetEncoding(array[1]);
		} catch (ArgumentException) {
			return null;
		}
	}

	private static bool ContainsMarker(byte[] a, Encoding b) {
		return a.Length != 0 && BytesDecoder.DecodeText(a, 1024, b).IndexOf(ManifestStrings.ResolveString(-42025921), StringComparison.OrdinalIgnoreCase) >= 0;
	}

	public void DownloadDocument(string a, FileStream b, IEnumerable<ByteRangeLocatorBase> c) {
		BinaryWriter binaryWriter = new BinaryWriter(b);
		byte[] array;
		Encoding encoding;
		Uri uri = new Uri(a);
		// Local files get no preamble; remote content gets the preamble of its chosen encoding
		// written before the bytes.
		if (uri.IsFile) {
			array = File.ReadAllBytes(uri.LocalPath);
			encoding = DetectEncoding(array);
		} else {
			array = DownloadBytes(a);
			encoding = (GetResponseEncoding() ?? DetectEncoding(array));
			binaryWriter.Write(encoding.GetPreamble());
		}
		List<ByteRangeLocatorBase> list = new List<ByteRangeLocatorBase>();
		if (ContainsMarker(array, encoding)) {
			// For remote content the filter uses the final response URI. Extra locators are added
			// only when the marker is found; otherwise the list stays empty.
			ByteRangeLocatorBase item = new MarkupFilter((uri.IsFile ? uri.AbsoluteUri : GetResponseUri().AbsoluteUri));
			list.Add(item);
			if (c != null) {
				list.AddRange(c);
			}
		}
		ReplacementWriter.WriteWithReplacements(binaryWriter, array, list, encoding);
		binaryWriter.Flush();
	}

	private static bool HasPreamble(byte[] a, Encoding b) {
		byte[] preamble = b.GetPreamble();
		if (preamble.Length == 0 || a.Length < preamble.Length) {
			return false;
		}
		for (int i = 0; i < preamble.Length; i++) {
			if (a[i] != preamble[i]) {
				return false;
			}
		}
		return true;
	}

	private static Encoding DetectEncoding(byte[] a) {
		Encoding encoding = null;
		if (a.Length != 0) {
			// Byte order marks are checked first. For a leading 255, UTF-32 little-endian is
			// tested before UTF-16 because its mark begins with the same two bytes.
			switch (a[0]) {
			case 239:
				if (HasPreamble(a, Encoding.UTF8)) {
					return Encoding.UTF8;
				}
				break;
			case 255:
				if (HasPreamble(a, Encoding.UTF32)) {
					return Encoding.UTF32;
				}
				if (HasPreamble(a, Encoding.Unicode)) {
					return Encoding.Unicode;
				}
				break;
			case 254:
				if (HasPreamble(a, Encoding.BigEndianUnicode)) {
					return Encoding.BigEndianUnicode;
				}
				break;
			case 0:
				encoding = new UTF32Encoding(bigEndian: true, byteOrderMark: true);
				if (HasPreamble(a, encoding)) {
					return encoding;
				}
				break;
			}
		}
		// Without a recognized mark, the decode of each encoding with a limit of 1024 is searched
		// for the marker. UTF-8 is the final default.
		if (BytesDecoder.DecodeText(a, 1024, Encoding.UTF8).IndexOf(ManifestStrings.ResolveString(-42025921), StringComparison.OrdinalIgnoreCase) >= 0) {
			return Encoding.UTF8;
		}
		if (BytesDecoder.DecodeText(a, 1024, Encoding.Unicode).IndexOf(ManifestStrings.ResolveString(-42025921), StringComparison.OrdinalIgnoreCase) >= 0) {
			return Encoding.Unicode;
		}
		if (BytesDecoder.DecodeText(a, 1024, Encoding.BigEndianUnicode).IndexOf(ManifestStrings.ResolveString(-42025921), StringComparison.OrdinalIgnoreCase) >= 0) {
			return Encoding.BigEndianUnicode;
		}
		if (BytesDecoder.DecodeText(a, 1024, Encoding.UTF32).IndexOf(ManifestStrings.ResolveString(-42025921), StringComparison.OrdinalIgnoreCase) >= 0) {
			return Encoding.UTF32;
		}
		if (encoding == null) {
			encoding = new UTF32Encoding(bigEndian: true, byteOrderMark: true);
		}
		if (BytesDecoder.DecodeText(a, 1024, encoding).IndexOf(ManifestStrings.ResolveString(-42025921), StringComparison.OrdinalIgnoreCase) >= 0) {
			return encoding;
		}
		return Encoding.UTF8;
	}

	private byte[] DownloadBytes(string a) {
		// The HTTP method comes from the settings' Priority value. POST sends the URL's query part
		// as a UTF-8 body to its path part, and any other value throws.
		switch ((HttpMethod)settings.Priority()) {
		case HttpMethod.Get:
			return DownloadData(a);
		case HttpMethod.Post:
			base.Headers[HttpRequestHeader.ContentType] = ManifestStrings.ResolveString(-42025973);
			return UploadData(UrlQueryHelper.GetPathPart(a), Encoding.UTF8.GetBytes(UrlQueryHelper.GetQueryPart(a)));
		default:
			throw IGException.Create(ManifestStrings.ResolveString(-42025885));
		}
	}
}
