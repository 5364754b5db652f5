/*
 * Post-processes one downloaded page that is stored in the explorer's Visited map. It picks an
 * encoding, decodes the bytes, optionally inserts a saved-from marker and fills in the explorer's
 * title if that is empty. For complete-page saves and fetches it also rewrites each matched tag
 * reference, pointing it at a local folder named after the title or at an absolute URL, and
 * reports http targets back to the explorer. The text is then re-encoded and stored back.
 * CurrentURI must be set before Parse, and Visited is locked on its SyncRoot around each read and
 * write.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal
{
	internal sealed class HtmlParser
	{
		private WebFile _file;
		public Uri CurrentURI;
		private Uri _baseURI;
		private UrlExplorer _explorer;
		public string ContentEncoding = "";

		public HtmlParser(UrlExplorer explorer)
		{
			_explorer = explorer;
		}

		public void Parse()
		{
			// GetLeftPart(Path) drops the query and fragment; this is the starting base for
			// relative references, and a base tag may replace it during rewriting.
			_baseURI = new Uri(CurrentURI.GetLeftPart(UriPartial.Path));
			
			lock (((System.Collections.ICollection)_explorer.Visited).SyncRoot)
			{
				_explorer.Visited.TryGetValue(CurrentURI.AbsoluteUri, out _file);
			}

			if (_file != null)
			{
				// Empty responses are left untouched in the map.
				if (_file.ResponseBytes.Length > 0)
				{
					_file.DetectedEncoding = DetectEncoding(_file.ResponseBytes);
					string htmlText = _file.DetectedEncoding.GetString(_file.ResponseBytes);

					if (_explorer.AddWebMark)
						htmlText = AddWebMark(htmlText);

					if (_explorer.Title.Length == 0)
						_explorer.Title = HtmlRegex.Title.Match(htmlText).Groups["Title"].ToString().Trim();

					if (_explorer.Action == UrlExplorer.ActionType.SaveToCompleteWebPage || _explorer.Action == UrlExplorer.ActionType.Fetch)
						htmlText = HtmlRegex.Tags.Replace(htmlText, new System.Text.RegularExpressions.MatchEvaluator(MatchEvaluatorHandler));

					// Re-encoding with the detected encoding keeps the stored bytes in the charset
					// the page was read in.
					_file.ResponseBytes = _file.DetectedEncoding.GetBytes(htmlText);

					lock (((System.Collections.ICollection)_explorer.Visited).SyncRoot)
					{
						_explorer.Visited[CurrentURI.AbsoluteUri] = _file;
					}
				}
			}
		}

		private string MatchEvaluatorHandler(System.Text.RegularExpressions.Match match)
		{
			string result = match.ToString();
			string thisElem = match.Groups["Elem"].ToString();
			string attrValue = match.Groups["Href"].ToString();

			if (thisElem.Equals("base", System.StringComparison.OrdinalIgnoreCase))
			{
				// A base tag changes resolution for every later match in document order, and the
				// tag itself is removed from the output.
				_baseURI = new System.Uri(_baseURI, attrValue);
				return "";
			}

			string thisFilename = System.IO.Path.GetFileName(attrValue);

			// if the elem is a link, we only save embedded page elements, such as css files.
			if (thisElem.Equals("link", System.StringComparison.OrdinalIgnoreCase))
				thisFilename = HtmlRegex.Rel.IsMatch(result) ? thisFilename : "";

			if (thisFilename.Length > 0)
			{
				// The local path is the title with Filename matches turned into underscores, then
				// _files/, then the file name; for example, title T and style.css give
				// T_files/style.css.
				thisFilename = HtmlRegex.Filename.Replace(_explorer.Title, "_") + "_files/" + thisFilename;

				if (_explorer.Action != UrlExplorer.ActionType.Fetch)
				{
					if (thisElem.Equals("url", System.StringComparison.OrdinalIgnoreCase))
					{
						// Inside a stylesheet, url() keeps only the bare file name; in other
						// content it points into the _files folder.
						if (_file.ContentType.IndexOf("css", System.StringComparison.OrdinalIgnoreCase) != -1)
							result = HtmlRegex.Tags.Replace(result, "${Elem}(" + System.IO.Path.GetFileName(attrValue) + ")");
						else
							result = HtmlRegex.Tags.Replace(result, "${Elem}(" + thisFilename + ")");
					}
					else if (thisElem.Equals("@import", System.StringComparison.OrdinalIgnoreCase))
					{
						result = HtmlRegex.Tags.Replace(result, "${Elem} url(" + thisFilename + ")");
					}
					else
					{
						result = HtmlRegex.Link.Replace(result, "${Prefix}" + thisFilename + "${Suffix}");
					}

				}

				// A reference that cannot form a URI keeps the rewrite already applied and is not
				// reported.
				try
				{
					System.Uri absUri = new System.Uri(_baseURI, attrValue);
					if (_explorer.Action == UrlExplorer.ActionType.Fetch)
						result = result.Replace(attrValue, absUri.AbsoluteUri);

					// Only http targets reach the explorer, along with the local name decoded from
					// numeric character references and the page's download attempt count.
					if (absUri.Scheme.Equals("http"))
						_explorer.GotAHREF(absUri, ConvertNCR(thisFilename), _file.DownloadAttempts);
				}
				catch (System.UriFormatException)
				{
				}
			}

			return result;
		}

		private System.Text.Encoding DetectEncoding(byte[] responseBytes)
		{
			if (_explorer.ForcedEncoding != null)
				return _explorer.ForcedEncoding;

			// Precedence: ContentEncoding charset, then response content-type charset, then meta
			// charset in the body, then Windows-1252.
			System.Text.Encoding encoding =
				CharsetToEncoding(HtmlRegex.ContentEncodingCharset.Match(ContentEncoding).Groups["Charset"].ToString().ToLowerInvariant())
			?? CharsetToEncoding(HtmlRegex.ContentTypeCharset.Match(_file.ContentType).Groups["Charset"].ToString().ToLowerInvariant())
			?? CharsetToEncoding(HtmlRegex.MetaCharset.Match(System.Text.Encoding.Default.GetString(responseBytes)).Groups["Charset"].ToString().ToLowerInvariant())
			?? System.Text.Encoding.GetEncoding("Windows-1252");

			return encoding;
		}
		private System.Text.Encoding CharsetToEncoding(string charset)
		{
			// An empty or unrecognized charset gives null, so the ?? chain moves on to the next
			// source.
			if (charset == "") return null;
			try
			{
				return System.Text.Encoding.GetEncoding(charset);
			}
			catch (System.ArgumentException)
			{
				return null;
			}
		}
		private string AddWebMark(string plainText)
		{
			string url = CurrentURI.AbsoluteUri;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(System.Environment.NewLine);
			sb.Append("<!-- saved from url=(");
			// The length is zero-padded to four digits, so a 23-character URL writes (0023).
			sb.Append(string.Format("{0:0000}", url.Length));
			sb.Append(")");
			sb.Append(url);
			sb.Append(" -->");
			sb.Append(System.Environment.NewLine);
			// Only the first Doctype match is replaced, and the marker is placed between its
			// Doctype and Html groups.
			return HtmlRegex.Doctype.Replace(plainText,
				"${Doctype}" + sb + "${Html}", 1);
		}
		internal static string ConvertNCR(string str)
		{
			const string S1 = "&#";
			const int S1Len = 2;
			int numlen = str.Length;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			int start = 0;

			// Strings with no &# are returned as they are, without building a copy.
			if (str.IndexOf(S1, System.StringComparison.Ordinal) == -1)
				return str;

			while (start < numlen)
			{
				int loc = str.IndexOf(S1, start, System.StringComparison.Ordinal);
				if (loc == -1)
				{
					sb.Append(str.Substring(start));
					break;
				}

				sb.Append(str.Substring(start, loc - start));
				// start now marks the closing semicolon; if there is none, the rest of the string
				// is copied unchanged.
				start = str.IndexOf(";", loc, System.StringComparison.Ordinal);
				if (start == -1)
				{
					sb.Append(str.Substring(loc));
					break;
				}

				string codestr = str.Substring(loc + S1Len, start - (loc + S1Len));
				try
				{
					int fromBase = 10; // assume decimal

					// A leading x switches to hexadecimal, so &#65; and &#x41; both give A.
					if (codestr.Trim()[0] == 'x')
					{
						fromBase = 16;
						codestr = codestr.Substring(1);
					}

					sb.Append((char)System.Convert.ToInt32(codestr, fromBase));
				}
				catch (System.FormatException) // very unlikely a half-baked NCR will occur
				{
					sb.Append('?'); // if there is any problems, just throw in a ?
				}

				// Steps past the semicolon before searching for the next reference.
				start++;
			}

			return sb.ToString();
		}
	}
}
