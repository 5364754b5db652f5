/*
 * Rewrites one downloaded page held in the downloader's shared Files map under
 * BaseUri.AbsoluteUri, which must be set before RewriteResource runs. RewriteResource reads the
 * bytes under a lock and decodes them with the encoding _findEncoding picks. It may then mark the
 * head tag and fills an empty downloader file name from the page. In Local or Absolute mode it
 * sends each LinkRegex match through the callback, which rewrites links and queues downloads. The
 * result is re-encoded with the same encoding and stored back under the lock.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ResourceRewriter
{
    public Uri BaseUri;

    /// <summary>
    /// Base for resolving links; reset from BaseUri on each call, then moved by base-type matches
    /// so that later links resolve against it.
    /// </summary>
    private Uri _uriBase;

    public string declaredCharset = string.Empty;

    private EncodedText _cacheItem;

    private ResourceDownloader _at;

    public ResourceRewriter(ResourceDownloader owningAT)
    {
        _at = owningAT;
    }

    public void RewriteResource()
    {
        _uriBase = new Uri(BaseUri.GetLeftPart(UriPartial.Path));
        // Files is shared, so reads and writes lock its SyncRoot; other code touching Files must
        // lock the same object.
        lock (((System.Collections.ICollection)_at.Files).SyncRoot)
        {
            _at.Files.TryGetValue(BaseUri.AbsoluteUri, out _cacheItem);
        }
        if (_cacheItem != null && _cacheItem.Data.Length != 0)
        {
            // Kept on the entry so the same encoding re-encodes the text below.
            _cacheItem.TextEncoding = _findEncoding(_cacheItem.Data);
            string s = _cacheItem.TextEncoding.GetString(_cacheItem.Data);
            if (_at.GetKeepAlive())
            {
                s = _NormalizeEncodingsInPage(s, _cacheItem.Data.Length);
            }
            // Only an empty name is filled; with no FileNameRegex match the group is empty and the
            // name stays empty.
            if (_at.GetFileName().Length == 0)
            {
                _at.SetFileName(RewritePatterns.FileNameRegex.Match(s).Groups[ManifestStrings.ResolveString(-42010767)].ToString().Trim());
            }
            if (_at.Mode == ResourceDownloader.RewriteMode.Local || _at.Mode == ResourceDownloader.RewriteMode.Absolute)
            {
                s = RewritePatterns.LinkRegex.Replace(s, _transformHyperlinksInCapturedMutComSrc);
            }
            _cacheItem.Data = _cacheItem.TextEncoding.GetBytes(s);
            lock (((System.Collections.ICollection)_at.Files).SyncRoot)
            {
                _at.Files[BaseUri.AbsoluteUri] = _cacheItem;
            }
        }
    }

    private string _transformHyperlinksInCapturedMutComSrc(Match m)
    {
        string currMatch = m.ToString();
        string typeOfv = m.Groups[ManifestStrings.ResolveString(-42293810)].ToString();
        string valueOfLink = m.Groups[ManifestStrings.ResolveString(-42293819)].ToString();
        // This type sets the base for later links and is removed from the page.
        if (typeOfv.Equals(ManifestStrings.ResolveString(-42293808), System.StringComparison.OrdinalIgnoreCase))
        {
            _uriBase = new Uri(_uriBase, valueOfLink);
            return string.Empty;
        }
        // img/a.png gives a.png; a link ending in a slash gives an empty name, leaving the match
        // untouched.
        string captFileName = Path.GetFileName(valueOfLink);
        if (typeOfv.Equals(ManifestStrings.ResolveString(-42294659), System.StringComparison.OrdinalIgnoreCase))
        {
            captFileName = RewritePatterns.LinkTypeRegex.IsMatch(currMatch) ? captFileName : string.Empty;
        }
        if (captFileName.Length > 0)
        {
            // Local name: the downloader's file name with InvalidFileCharsRegex matches replaced,
            // a separator, then the link's file name.
            captFileName = RewritePatterns.InvalidFileCharsRegex.Replace(_at.GetFileName(), ManifestStrings.ResolveString(-42174683)).ToString() + ManifestStrings.ResolveString(-42288593) + captFileName;
            // Only non-Absolute modes point the match at the local name; Absolute mode swaps in
            // the resolved address instead.
            if (_at.Mode != ResourceDownloader.RewriteMode.Absolute)
            {
                if (typeOfv.Equals(ManifestStrings.ResolveString(-42056731), System.StringComparison.OrdinalIgnoreCase))
                {
                    if (_cacheItem.Label.IndexOf(ManifestStrings.ResolveString(-42288583), System.StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        currMatch = RewritePatterns.LinkRegex.Replace(currMatch, ManifestStrings.ResolveString(-42288585) + Path.GetFileName(valueOfLink) + ManifestStrings.ResolveString(-42041671));
                    }
                    else
                    {
                        currMatch = RewritePatterns.LinkRegex.Replace(currMatch, ManifestStrings.ResolveString(-42288585) + captFileName + ManifestStrings.ResolveString(-42041671));
                    }
                }
                else if (typeOfv.Equals(ManifestStrings.ResolveString(-42288634), System.StringComparison.OrdinalIgnoreCase))
                {
                    currMatch = RewritePatterns.LinkRegex.Replace(currMatch, ManifestStrings.ResolveString(-42288624) + captFileName + ManifestStrings.ResolveString(-42041671));
                }
                else
                {
                    currMatch = RewritePatterns.AttributeValueRegex.Replace(currMatch, ManifestStrings.ResolveString(-42288537) + captFileName + ManifestStrings.ResolveString(-42288521));
                }
            }
            try
            {
                // A malformed link throws UriFormatException, caught below: the match returns as
                // rewritten so far, with nothing queued.
                Uri uriResolved = new(_uriBase, valueOfLink);
                if (_at.Mode == ResourceDownloader.RewriteMode.Absolute)
                {
                    currMatch = currMatch.Replace(valueOfLink, uriResolved.AbsoluteUri);
                }
                // Only this exact, case-sensitive scheme is queued, with the entity-decoded name
                // and the page entry's Version.
                if (uriResolved.Scheme.Equals(ManifestStrings.ResolveString(-42288569)))
                {
                    _at.QueueDownload(uriResolved, DecodeNumericEntities(captFileName), _cacheItem.Version);
                }
            }
            catch (UriFormatException)
            {
            }
        }
        return currMatch;
    }

    /// <summary>
    /// Order: a forced downloader encoding, declaredCharset, the charset in the entry's Label, one
    /// declared in the data, then a fixed code page.
    /// </summary>
    private Encoding _findEncoding(byte[] abData)
    {
        if (_at.GetEncoding() != null)
        {
            return _at.GetEncoding();
        }
        Encoding encodingOut = _getEncodingIfMateExists(RewritePatterns.CharsetRegex.Match(declaredCharset).Groups[ManifestStrings.ResolveString(-42288558)].ToString().ToLowerInvariant());
        encodingOut ??= _getEncodingIfMateExists(RewritePatterns.ContentTypeCharsetRegex.Match(_cacheItem.Label).Groups[ManifestStrings.ResolveString(-42288558)].ToString().ToLowerInvariant());
        // Encoding.Default is used only to find the in-page declaration.
        encodingOut ??= _getEncodingIfMateExists(RewritePatterns.MetaCharsetRegex.Match(Encoding.Default.GetString(abData)).Groups[ManifestStrings.ResolveString(-42288558)].ToString().ToLowerInvariant());
        encodingOut ??= CodePagesEncodingProvider.Instance.GetEncoding(ManifestStrings.ResolveString(-42186950));
        return encodingOut;
    }

    private Encoding _getEncodingIfMateExists(string sEncodingName)
    {
        if (sEncodingName == string.Empty)
        {
            return null;
        }
        try
        {
            // The provider returns null for names it lacks, so Encoding.GetEncoding tries next;
            // its ArgumentException on an unknown name maps to null.
            return CodePagesEncodingProvider.Instance.GetEncoding(sEncodingName) ?? Encoding.GetEncoding(sEncodingName);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    /// <summary>
    /// Only the first HeadTagRegex match (count 1) is replaced, with a note holding the byte length
    /// and page address.
    /// </summary>
    private string _NormalizeEncodingsInPage(string s, int iLenAfterPageChangeData)
    {
        StringBuilder logComment = new StringBuilder();
        _ = logComment.Append(Environment.NewLine).Append(ManifestStrings.ResolveString(-42288468))
            .Append(string.Format(ManifestStrings.ResolveString(-42288504), iLenAfterPageChangeData))
            .Append(')').Append(BaseUri.AbsoluteUri)
            .Append(ManifestStrings.ResolveString(-42288485)).Append(Environment.NewLine);
        return RewritePatterns.HeadTagRegex.Replace(s, ManifestStrings.ResolveString(-42288490) + logComment.ToString() + ManifestStrings.ResolveString(-42288409), 1);
    }

    /// <summary>Returns a friendly string from a captured url</summary>
    /// <param name="url">The url.</param>
    /// <returns>Returns a friendly string from a captured url.</returns>
    internal static string DecodeNumericEntities(string url)
    {
        // Each reference between the two-character opening delimiter and the next closing one
        // becomes one character: 65 yields A, and x41 is read as hexadecimal, also A. Non-numbers
        // become ?, and an unclosed delimiter is copied as is.
        int intPos = 0, len = url.Length;
        const int delimiterLen = 2;
        StringBuilder cleanedString = new StringBuilder();
        if (url.IndexOf(ManifestStrings.ResolveString(-42288399), System.StringComparison.Ordinal) == -1) return url;
        while (intPos < len)
        {
            int subPos0 = url.IndexOf(ManifestStrings.ResolveString(-42288399), intPos, System.StringComparison.Ordinal);
            if (subPos0 == -1)
            {
                StringBuilderHelpers.AppendSubstring(cleanedString, url, intPos);
                break;
            }
            _ = cleanedString.Append(url, intPos, subPos0 - intPos);
            int subPos1 = url.IndexOf(ManifestStrings.ResolveString(-42070574), subPos0, System.StringComparison.Ordinal);
            if (subPos1 == -1)
            {
                StringBuilderHelpers.AppendSubstring(cleanedString, url, subPos0);
                break;
            }
            string word = url.Substring(subPos0 + delimiterLen, subPos1 - (subPos0 + delimiterLen));
            try
            {
                int numberBase = 10;
                if (word.Trim()[0] == 'x')
                {
                    numberBase = 16;
                    word = word.Substring(1);
                }
                _ = cleanedString.Append((char)System.Convert.ToInt32(word, numberBase));
            }
            catch (System.FormatException)
            {
                _ = cleanedString.Append('?');
            }
            intPos = subPos1 + 1;
        }
        return cleanedString.ToString();
    }
}
