using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Rewrites a downloaded html page and queues its supporting files
/// </summary>
internal sealed class PageRewriter
{
    /// <summary>
    /// Snapshot based on current url
    /// </summary>
    private DownloadEntry snapshot;

    /// <summary>
    /// charset hint used when detecting the encoding
    /// </summary>
    public string charsetHint = string.Empty;

    public Uri PageUri;

    /// <summary>
    /// baseUri
    /// </summary>
    private Uri baseUri;

    /// <summary>
    /// downloader that owns the page
    /// </summary>
    private Downloader downloader;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="archiver"></param>
    public PageRewriter(Downloader archiver)
    {
        this.downloader = archiver;
    }

    /// <summary>
    /// based on current url get snapshot and html file
    /// </summary>
    public void RewritePage()
    {
        // The base is the page address cut at the path, so any query or fragment is dropped before
        // relative links are resolved; a base element met later during the rewrite replaces it.
        this.baseUri = new Uri(this.PageUri.GetLeftPart(UriPartial.Path));

        // The download table is shared with other workers, so reading it goes through the
        // collection's sync root.
        lock (((System.Collections.ICollection)this.downloader.abll).SyncRoot)
        {
            this.downloader.abll.TryGetValue(this.PageUri.AbsoluteUri, out this.snapshot);
        }

        // A missing entry or an empty body leaves the stored snapshot untouched.
        if (this.snapshot != null && this.snapshot.wjc.Length != 0)
        {
            // determine encoding
            this.snapshot.wjd = this.DetectEncoding(this.snapshot.wjc);

            // read html. Using encoding as determined above
            string html = this.snapshot.wjd.GetString(this.snapshot.wjc);

            // The footer is added before the title lookup and the link rewrite, and it records the
            // length of the raw bytes, not of the decoded text.
            if (this.downloader.GetKeepAlive())
            {
                // append a footer with the page length and url
                html = this.AppendSourceFooter(html, this.snapshot.wjc.Length);
            }

            // The document name is filled from the page only when no name was set, so a caller's
            // name always wins.
            if (this.downloader.GetFileName().Length == 0)
            {
                // here is where HTML title would replace the
                // image document name
                this.downloader.SetFileName(Patterns.aahr.Match(html).Groups[StringTable.adwg(1990485599)].ToString().Trim());
            }

            // Links are rewritten only in these two modes; in other modes the page is re-encoded
            // unchanged.
            if (this.downloader.ablo == Downloader.DownloadStatus.FILESANDREWRITE ||
                this.downloader.ablo == Downloader.DownloadStatus.BASEONLY)
            {
                // clean-up html
                html = Patterns.aahn.Replace(html, this.RewriteLink);
            }

            // store the rewritten html
            this.snapshot.wjc = this.snapshot.wjd.GetBytes(html);

            // The snapshot is written back under the same lock, which replaces whatever entry is
            // stored under this address.
            lock (((System.Collections.ICollection)this.downloader.abll).SyncRoot)
            {
                this.downloader.abll[this.PageUri.AbsoluteUri] = this.snapshot;
            }
        }
    }

    /// <summary>
    /// custom MatchEvaluator delegate
    /// </summary>
    /// <param name="match">RegEx result</param>
    /// <returns></returns>
    private string RewriteLink(Match match)
    {
        // The whole matched text is kept so that only the link part inside it is replaced and the
        // rest of the tag survives.
        string resultBeforeClean = match.ToString();

        string result = match.Groups[StringTable.adwg(1990210784)].ToString();
        string fullName = match.Groups[StringTable.adwg(1990210795)].ToString();

        // A base element updates the resolving base for every later link and is removed from the
        // output, since an empty string replaces it.
        if (result.Equals(StringTable.adwg(1990210814), StringComparison.OrdinalIgnoreCase))
        {
            this.baseUri = new Uri(this.baseUri, fullName);
            return string.Empty;
        }

        // remove path and get just the filename
        string shortFile = System.IO.Path.GetFileName(fullName);

        // For this link kind the file is kept only when the extra pattern also matches; otherwise
        // the empty name leaves the link as it was.
        if (result.Equals(StringTable.adwg(1990210387), StringComparison.OrdinalIgnoreCase))
        {
            shortFile = Patterns.aahp.IsMatch(resultBeforeClean) ? shortFile : string.Empty;
        }

        // An empty file name, as for a link ending in a slash, skips both rewriting and queueing.
        if (shortFile.Length > 0)
        {
            // add files directory
            shortFile = Patterns.aahw.Replace(this.downloader.GetFileName(), StringTable.adwg(1990649355)) + StringTable.adwg(1990208257) + shortFile;

            // In base-only mode links are not pointed at local copies; they are only made absolute
            // further down.
            if (this.downloader.ablo != Downloader.DownloadStatus.BASEONLY)
            {
                if (result.Equals(StringTable.adwg(1990513355), StringComparison.OrdinalIgnoreCase))
                {
                    // When the response headers contain this marker, the bare file name is used
                    // without the files directory prefix.
                    if (this.snapshot.wje.IndexOf(StringTable.adwg(1990208279), StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        resultBeforeClean = Patterns.aahn.Replace(resultBeforeClean, StringTable.adwg(1990208281) + System.IO.Path.GetFileName(fullName) + StringTable.adwg(1990520727));
                    }
                    else
                    {
                        resultBeforeClean = Patterns.aahn.Replace(resultBeforeClean, StringTable.adwg(1990208281) + shortFile + StringTable.adwg(1990520727));
                    }
                }
                else
                    if (result.Equals(StringTable.adwg(1990208296), StringComparison.OrdinalIgnoreCase))
                    {
                        resultBeforeClean = Patterns.aahn.Replace(resultBeforeClean, StringTable.adwg(1990208318) + shortFile + StringTable.adwg(1990520727));
                    }
                    else
                    {
                        // all other links
                        resultBeforeClean = Patterns.aahq.Replace(resultBeforeClean, StringTable.adwg(1990208329) + shortFile + StringTable.adwg(1990208345));
                    }
            }

            // A link that cannot be resolved against the base is left as already rewritten and is
            // not queued.
            try
            {
                var uri = new Uri(this.baseUri, fullName);

                // make the link absolute
                if (this.downloader.ablo == Downloader.DownloadStatus.BASEONLY)
                {
                    // Every occurrence of the raw link text in the match is replaced, not only the
                    // first.
                    resultBeforeClean = resultBeforeClean.Replace(fullName, uri.AbsoluteUri);
                }

                // queue supporting files
                if (uri.Scheme.Equals(StringTable.adwg(1990208361)))
                {
                    // Only links with this scheme are queued; the saved name has numeric character
                    // references decoded first.
                    this.downloader.RequeueDownload(uri, DecodeCharReferences(shortFile), this.snapshot.wjf);
                }
            }
            catch (UriFormatException)
            {
            }
        }

        return resultBeforeClean;
    }

    /// <summary>
    /// try to determine proper encoding
    /// </summary>
    /// <param name="source">raw page bytes</param>
    /// <returns></returns>
    private Encoding DetectEncoding(byte[] source)
    {
        // try to use specified default encoding
        if (this.downloader.GetEncoding() != null)
        {
            return this.downloader.GetEncoding();
        }

        Encoding targetEncoding = this.GetEncodingByName(Patterns.aaht.Match(this.charsetHint).Groups[StringTable.adwg(1990208380)].ToString().ToLowerInvariant());

        // Next, try http headers
        if (targetEncoding == null)
        {
            targetEncoding = this.GetEncodingByName(Patterns.aahu.Match(this.snapshot.wje).Groups[StringTable.adwg(1990208380)].ToString().ToLowerInvariant());
        }

        // Next, try page meta tags
        if (targetEncoding == null)
        {
            // The meta tag is searched in a provisional decode of the raw bytes, which is enough
            // to find an ASCII charset declaration.
            targetEncoding = this.GetEncodingByName(Patterns.aahs.Match(Encoding.Default.GetString(source)).Groups[StringTable.adwg(1990208380)].ToString().ToLowerInvariant());
        }

        // Next fall back to a default encoding
        if (targetEncoding == null)
        {
            targetEncoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(StringTable.adwg(1990645268));
        }

        return targetEncoding;
    }

    /// <summary>
    /// attempt to create encoding based on string encode name
    /// </summary>
    /// <param name="encodingName"></param>
    /// <returns>valid encoding</returns>
    private Encoding GetEncodingByName(string encodingName)
    {
        // An empty name means the pattern found nothing, so null passes control to the next
        // source.
        if (encodingName == string.Empty)
        {
            return null;
        }

        try
        {
            // An unknown name makes the provider throw or return null, and both results count as
            // not found.
            return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(encodingName) ?? Encoding.GetEncoding(encodingName);
        }
        catch (ArgumentException)
        {
        }

        return null;
    }

    /// <summary>
    /// insert a footer with the page length and url
    /// </summary>
    /// <param name="html"></param>
    /// <param name="htmlLength"></param>
    /// <returns></returns>
    private string AppendSourceFooter(string html, int htmlLength)
    {
        var sb = new StringBuilder();
        sb.Append(Environment.NewLine).Append(StringTable.adwg(1990208386)).Append(string.Format(StringTable.adwg(1990208422), htmlLength)).Append(')').Append(this.PageUri.AbsoluteUri).Append(StringTable.adwg(1990208437)).Append(Environment.NewLine);
        // Only the first match of the pattern gets the footer inserted.
        return Patterns.aahv.Replace(html, StringTable.adwg(1990208440) + sb.ToString() + StringTable.adwg(1990208457), 1);
    }

    /// <summary>
    /// Replace numeric character references with their Unicode equivalent in src.
    /// </summary>
    /// <param name="src"></param>
    /// <returns>decoded string</returns>
    internal static string DecodeCharReferences(string src)
    {
        int i;
        int src_len = src.Length;
        // The reference value starts two characters after its opening marker, so for "&#65;" the
        // text read is "65".
        int leadingAmp = 2;

        var sb = new StringBuilder();

        i = 0;
        // Input with no reference is returned as the same string without being copied.
        if (src.IndexOf(StringTable.adwg(1990208479), StringComparison.Ordinal) == -1)
        {
            return src;
        }

        while (i < src_len)
        {
            int start = src.IndexOf(StringTable.adwg(1990208479), i, StringComparison.Ordinal);

            if (start == -1)
            {
                StringBuilderHelper.AppendTail(sb, src, i);
                break;
            }

            sb.Append(src, i, start - i);
            i = src.IndexOf(StringTable.adwg(1990499580), start, StringComparison.Ordinal);

            if (i == -1)
            {
                // A reference that is never closed is copied through as it stands.
                StringBuilderHelper.AppendTail(sb, src, start);
                break;
            }

            string valueString = src.Substring(start + leadingAmp, i - (start + leadingAmp));

            try
            {
                int toBase = 10;
                // A value beginning with 'x' is read as hexadecimal, so "x41" and "65" both give
                // 'A'. An empty value throws IndexOutOfRangeException, which the FormatException
                // handler does not catch.
                if (valueString.Trim()[0] == 'x')
                {
                    toBase = 16;
                    valueString = valueString.Substring(1);
                }

                // The cast keeps only the low 16 bits, so a value above 0xFFFF becomes a different
                // character and not a surrogate pair.
                sb.Append((char)Convert.ToInt32(valueString, toBase));
            }
            catch (FormatException)
            {
                // A value that is not a number becomes a single '?' and decoding goes on.
                sb.Append('?');
            }

            i += 1; // move past ';'
        }

        return sb.ToString();
    }
}
