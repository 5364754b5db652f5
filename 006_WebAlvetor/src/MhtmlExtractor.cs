/*
 * Unpacks a MIME-style document into a main file plus a folder of resource files. SaveAll checks
 * the paths. Load reads the headers in code page 1252 and either splits the body into parts with
 * ParseMultipart or keeps it as one part. AssignFileNames gives each part a unique file name, and
 * each part is then rewritten and written out by WritePart. RewriteLinks replaces references
 * inside text parts with links to the extracted files, and LinkRewriter turns the remaining
 * relative links into absolute ones. mainFilePath and resourceFolderPath record the output so
 * DeleteOutput can remove it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class MhtmlExtractor
{
    /// <summary>
    /// Evaluator for RewritePatterns.LinkRegex. It makes relative links absolute against the part's
    /// own file name and leaves links that already point at extracted files untouched.
    /// </summary>
    private sealed class LinkRewriter
    {
        private Uri baseUri;

        private List<string> knownLinks;

        /// <summary>
        /// A base URL that Uri cannot parse leaves baseUri null, which makes RewriteMatch return
        /// each match unchanged.
        /// </summary>
        public LinkRewriter(string baseUrl, List<string> links)
        {
            try
            {
                baseUri = new Uri(baseUrl);
                knownLinks = links;
            }
            catch (UriFormatException)
            {
                baseUri = null;
                knownLinks = links;
            }
        }

        public string RewriteMatch(Match match)
        {
            string text = match.ToString();
            // The link is read from a named capture group. If the group name is not defined in
            // RewritePatterns.LinkRegex, the value is empty and the match is kept as it is.
            string link = match.Groups[ManifestStrings.ResolveString(-42293819)].ToString();
            if (knownLinks.Contains(link))
            {
                return text;
            }
            // Links with no file name part, such as ones ending in a slash, are kept as they are.
            if (baseUri != null && Path.GetFileName(link).Length > 0)
            {
                try
                {
                    Uri uri = new Uri(baseUri, link);
                    // Replace swaps every occurrence of the link text inside the match. A link
                    // that Uri cannot combine with the base is left alone by the empty catch.
                    text = text.Replace(link, uri.AbsoluteUri);
                }
                catch (UriFormatException)
                {
                }
            }
            return text;
        }
    }

    /// <summary>
    /// Set by SaveAll and read by DeleteOutput. While they are still empty, DeleteOutput finds
    /// nothing to remove.
    /// </summary>
    public string mainFilePath = string.Empty;

    public string resourceFolderPath = string.Empty;

    /// <summary>
    /// Header names compare case-insensitively, so GetContentType and the other getters ignore the
    /// casing used in the file.
    /// </summary>
    public SortedList<string, string> headers = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Parts in the order they appear in the source; SaveAll, AssignFileNames and RewriteLinks all
    /// walk this queue without dequeuing.
    /// </summary>
    private Queue<EmbeddedContent> parts = new Queue<EmbeddedContent>();

    /// <summary>
    /// Maps each assigned file name to its part. Load does not clear it, so names from an earlier
    /// SaveAll on the same instance stay taken.
    /// </summary>
    private Dictionary<string, EmbeddedContent> partsByName = new Dictionary<string, EmbeddedContent>();

    /// <summary>
    /// Names a main file must not keep; SaveAll renames a main file that matches one of them to the
    /// destination base name.
    /// </summary>
    private static readonly string[] reservedNames = new string[3]
    {
        ManifestStrings.ResolveString(-42296646),
        ManifestStrings.ResolveString(-42008770),
        ManifestStrings.ResolveString(-42296652)
    };

    /// <summary>
    /// Used to read the source, so the raw header and body text is decoded with the single-byte
    /// Windows code page 1252.
    /// </summary>
    public static Encoding GetWindows1252Encoding()
    {
        return CodePagesEncodingProvider.Instance.GetEncoding(1252);
    }

    /// <summary>
    /// Each header getter returns an empty string, never null, when the header is absent.
    /// </summary>
    private string GetContentType()
    {
        if (!headers.TryGetValue(ManifestStrings.ResolveString(-42296698), out var value))
        {
            return string.Empty;
        }
        return value;
    }

    private string GetBoundary()
    {
        if (!headers.TryGetValue(ManifestStrings.ResolveString(-42296683), out var value))
        {
            return string.Empty;
        }
        return value;
    }

    private string GetStart()
    {
        if (!headers.TryGetValue(ManifestStrings.ResolveString(-42296604), out var value))
        {
            return string.Empty;
        }
        return value;
    }

    /// <summary>
    /// Resets headers and parts and reads the header block. It then passes the header list and the
    /// content type to ParseParameters before the boundary is looked up in that list.
    /// </summary>
    private void Load(string sourcePath)
    {
        headers.Clear();
        parts.Clear();
        StreamReader reader = new StreamReader(sourcePath, GetWindows1252Encoding());
        try
        {
            HeaderParser.ReadHeaders(reader, headers);
            HeaderParser.ParseParameters(headers, GetContentType());
            // A content type containing the resolved marker is split on its boundary; any other
            // content type becomes a single part holding the rest of the file.
            if (GetContentType().IndexOf(ManifestStrings.ResolveString(-42296586), StringComparison.OrdinalIgnoreCase) != -1)
            {
                ParseMultipart(reader, GetBoundary());
                return;
            }
            // Only this single-part path passes false as the third argument; multipart parts use
            // the two-argument constructor.
            EmbeddedContent content = new EmbeddedContent(reader.ReadToEnd(), this, false);
            if (content.GetFileName() != string.Empty)
            {
                content.Notes = content.GetFileName();
                content.FixFileExtension();
            }
            parts.Enqueue(content);
        }
        finally
        {
            // The reader is disposed in finally, including on the early return after
            // ParseMultipart.
            reader.Dispose();
        }
    }

    /// <summary>
    /// Splits the body on delimiter lines made of a resolved prefix plus the boundary. Text before
    /// the first delimiter is dropped. Text after the last delimiter is never turned into a part,
    /// because a part is emitted only when the next delimiter arrives. For the lines A, delimiter,
    /// x, y, delimiter, z, one part holding x and y is queued, and A and z are discarded.
    /// </summary>
    public void ParseMultipart(TextReader reader, string boundary)
    {
        StringBuilder stringBuilder = null;
        string line = null;
        while ((line = reader.ReadLine()) != null)
        {
            if (line.StartsWith(ManifestStrings.ResolveString(-42174676) + boundary, StringComparison.Ordinal))
            {
                if (stringBuilder != null)
                {
                    try
                    {
                        // A part whose text cannot be parsed is dropped silently, and the scan
                        // goes on with the next one.
                        EmbeddedContent part = new EmbeddedContent(stringBuilder.ToString(), this);
                        // Parts with a file name or a caption get Notes set to the file name,
                        // which is empty when only a caption exists. RewriteLinks later matches
                        // Notes against the text.
                        if (part.GetFileName() != string.Empty || part.GetCaption() != string.Empty)
                        {
                            part.Notes = part.GetFileName();
                            part.FixFileExtension();
                        }
                        parts.Enqueue(part);
                    }
                    catch (Exception)
                    {
                    }
                }
                stringBuilder = new StringBuilder();
            }
            else if (stringBuilder != null)
            {
                // Each line gets a resolved terminator appended, since ReadLine strips the
                // original line ending.
                stringBuilder.Append(line).Append(ManifestStrings.ResolveString(-42045813));
            }
        }
    }

    /// <summary>
    /// Validates both paths, loads the source, picks an output folder and a resource folder, and
    /// names every part. It then rewrites and writes each part in queue order. A destinationPath
    /// with an extension names the main file inside its directory. A path without an extension is
    /// taken as the output folder itself, and the main file is named after its last segment. For
    /// C:\out\page.htm the folder is C:\out and the base name is page.
    /// </summary>
    public void SaveAll(string sourcePath, string destinationPath, bool addBaseUrl, bool includeAllParts)
    {
        try
        {
            if (sourcePath == null || sourcePath == string.Empty)
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296634));
            }
            if (!File.Exists(sourcePath))
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296544) + sourcePath, ManifestStrings.ResolveString(-42296576));
            }
            char[] invalidPathChars = Path.GetInvalidPathChars();
            if (sourcePath.IndexOfAny(invalidPathChars) != -1)
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296544) + sourcePath, ManifestStrings.ResolveString(-42296545));
            }
            if (destinationPath == null)
            {
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42296470));
            }
            if (destinationPath.Length == 0)
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296479), ManifestStrings.ResolveString(-42296506));
            }
            if (destinationPath.IndexOfAny(invalidPathChars) != -1)
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42296483) + destinationPath, ManifestStrings.ResolveString(-42296400));
            }
            string outputFolder = string.Empty;
            string path = string.Empty;
            string baseName = Path.GetFileNameWithoutExtension(destinationPath);
            Load(sourcePath);
            // A source with no parts is rejected as invalid data, for example a multipart file
            // whose boundary line never appears.
            if (parts.Count == 0)
            {
                throw new InvalidDataException(string.Format(ManifestStrings.ResolveString(-42296433), sourcePath));
            }
            if (Path.HasExtension(destinationPath))
            {
                outputFolder = Path.GetDirectoryName(destinationPath);
            }
            else
            {
                outputFolder = destinationPath;
            }
            // The output folder must already exist; only the resource folder below it is created,
            // by WritePart.
            if (!Directory.Exists(outputFolder))
            {
                throw new DirectoryNotFoundException(string.Format(ManifestStrings.ResolveString(-42296328), outputFolder));
            }
            // The resource folder sits next to the main file and is named from the base name plus
            // a resolved suffix.
            string folderName = baseName + ManifestStrings.ResolveString(-42296354);
            path = Path.Combine(outputFolder, folderName);
            resourceFolderPath = path;
            // Names are assigned before any rewriting, because RewriteLinks needs the source path
            // of every part.
            AssignFileNames();
            bool isFirstMain = true;
            foreach (EmbeddedContent item in parts)
            {
                // Parts without a source path are skipped entirely and are not written.
                if (item == null || item.GetSourcePath() == null)
                {
                    continue;
                }
                // A part counts as main when its MIME type equals the resolved type, ignoring
                // case.
                bool isMain = string.Compare(item.GetMimeType(), ManifestStrings.ResolveString(-42297301), StringComparison.OrdinalIgnoreCase) == 0;
                if (!isMain)
                {
                    destinationPath = Path.Combine(path, item.GetSourcePath());
                }
                else
                {
                    // Only the first main part goes to the output folder as the main file. Later
                    // main parts go into the resource folder under their assigned names.
                    if (isFirstMain)
                    {
                        destinationPath = Path.Combine(outputFolder, baseName + ManifestStrings.ResolveString(-42071166));
                        mainFilePath = destinationPath;
                    }
                    else
                    {
                        destinationPath = Path.Combine(path, item.GetSourcePath());
                    }
                    // A main file whose name matches a reserved name is renamed to the base name
                    // in the same directory.
                    foreach (string reserved in reservedNames)
                    {
                        if (string.Compare(Path.GetFileNameWithoutExtension(destinationPath), reserved, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            destinationPath = Path.Combine(Path.GetDirectoryName(destinationPath), baseName + ManifestStrings.ResolveString(-42071166));
                            break;
                        }
                    }
                    // Runs only when base URL insertion is on and the part's file name has a colon
                    // after its first character. GetLeftPart(UriPartial.Authority) keeps only the
                    // scheme, host and port. A name that Uri cannot parse throws out of SaveAll.
                    if (addBaseUrl && item.GetFileName().IndexOf(':') > 0)
                    {
                        Uri uri = new Uri(item.GetFileName());
                        string withBase = InsertBaseUrl(item.GetEncoding().GetString(item.Data), uri.GetLeftPart(UriPartial.Authority));
                        item.Data = item.GetEncoding().GetBytes(withBase);
                    }
                }
                if (item.IsInlineContent())
                {
                    // isFirstMain stays true for every inline part met before the first main part
                    // is written, and for that main part itself. Those parts get links prefixed
                    // with the resource folder URI.
                    string rewritten = RewriteLinks(item, path, includeAllParts, isFirstMain);
                    item.Data = item.GetEncoding().GetBytes(rewritten);
                }
                if (isMain)
                {
                    isFirstMain = false;
                }
                WritePart(destinationPath, item);
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Decodes the part's bytes with the part's own encoding and replaces references to other parts
    /// with links to their extracted files. Each link is collected so that LinkRewriter later
    /// leaves it alone. A part is found by its caption when it has one, otherwise by its Notes URL.
    /// </summary>
    private string RewriteLinks(EmbeddedContent content, string folderPath, bool includeAllParts, bool isFirstMain)
    {
        string prefix = null;
        string text = content.GetEncoding().GetString(content.Data);
        List<string> links = new List<string>();
        string folderUri = null;
        foreach (EmbeddedContent item in parts)
        {
            // Skips null entries and parts with an empty source path. Unless includeAllParts is
            // set, it also skips parts whose source path has an extension and contains the
            // resolved marker.
            if (item == null || (Path.HasExtension(item.GetSourcePath()) && item.GetSourcePath().IndexOf(ManifestStrings.ResolveString(-42288583), StringComparison.OrdinalIgnoreCase) != -1 && !includeAllParts) || item.GetSourcePath() == string.Empty)
            {
                continue;
            }
            string link = UrlCodec.EscapeControlChars(item.GetSourcePath());
            // For the first main file the link has to reach into the resource folder, so it is
            // prefixed with that folder's URI, which is built once and reused.
            if (isFirstMain)
            {
                if (folderUri == null)
                {
                    folderUri = new Uri(folderPath).ToString();
                }
                link = folderUri + ManifestStrings.ResolveString(-42045708) + link;
            }
            // The search strings and the link are encoded the same way, so a reference found in
            // its encoded form is replaced by an encoded link.
            link = UrlCodec.HtmlEncode(link, false);
            links.Add(link);
            if (item.GetCaption() != string.Empty)
            {
                // A part with a caption is found by a resolved prefix plus the caption with its
                // surrounding quotes trimmed.
                text = text.Replace(UrlCodec.HtmlEncode(ManifestStrings.ResolveString(-42297285) + HeaderParser.TrimQuotes(item.GetCaption()), false), link);
            }
            else if (item.Notes != string.Empty)
            {
                if (!isFirstMain)
                {
                    text = text.Replace(UrlCodec.HtmlEncode(item.Notes, false), link);
                }
                else
                {
                    // The prefix is the main content's Notes URL minus its file name, computed
                    // once per call. If Notes is 40 characters long and its sanitized file name is
                    // 9, the prefix is the first 31 characters.
                    if (prefix == null)
                    {
                        string fileName = Path.GetFileName(SanitizeUrl(content.Notes));
                        prefix = fileName == string.Empty ? string.Empty : content.Notes.Substring(0, content.Notes.Length - fileName.Length);
                    }
                    string relative = item.Notes;
                    // A part under the same prefix also gets a relative form. The regex is built
                    // from resolved fragments around the escaped relative and full forms, and the
                    // link has one resolved substring replaced before it is used in the
                    // replacement.
                    if (prefix != string.Empty && item.Notes.StartsWith(prefix, StringComparison.Ordinal))
                    {
                        relative = item.Notes.Substring(prefix.Length);
                    }
                    if (relative == item.Notes)
                    {
                        text = text.Replace(UrlCodec.HtmlEncode(item.Notes, false), link);
                    }
                    else
                    {
                        text = Regex.Replace(text, ManifestStrings.ResolveString(-42297290) + Regex.Escape(UrlCodec.HtmlEncode(relative, false)) + ManifestStrings.ResolveString(-42297341) + Regex.Escape(UrlCodec.HtmlEncode(item.Notes, false)), ManifestStrings.ResolveString(-42297319) + link.Replace(ManifestStrings.ResolveString(-42297322), ManifestStrings.ResolveString(-42297234)) + ManifestStrings.ResolveString(-42297319), RegexOptions.CultureInvariant);
                    }
                }
            }
        }
        // One last resolved substitution runs over the whole text after all parts are handled.
        text = text.Replace(ManifestStrings.ResolveString(-42297241), ManifestStrings.ResolveString(-42054799));
        // Only content whose source path contains the resolved marker has its remaining links made
        // absolute; any other content is returned at this point.
        if (content.GetSourcePath().IndexOf(ManifestStrings.ResolveString(-42288583), StringComparison.OrdinalIgnoreCase) == -1)
        {
            return text;
        }
        // The part's file name serves as the base URL, and the links collected above are passed in
        // so they are not rewritten again.
        LinkRewriter rewriter = new LinkRewriter(content.GetFileName(), links);
        return RewritePatterns.LinkRegex.Replace(text, new MatchEvaluator(rewriter.RewriteMatch));
    }

    /// <summary>
    /// Builds a block with the base URL wrapped in resolved fragments and framed by marker lines.
    /// It then inserts that block through a case-insensitive regex whose replacement starts with a
    /// resolved prefix.
    /// </summary>
    private string InsertBaseUrl(string html, string baseUrl)
    {
        string marker = ManifestStrings.ResolveString(-42297229);
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(Environment.NewLine).Append(marker).Append(Environment.NewLine).Append(ManifestStrings.ResolveString(-42297183))
            .Append(baseUrl)
            .Append(ManifestStrings.ResolveString(-42297164))
            .Append(Environment.NewLine)
            .Append(marker)
            .Append(Environment.NewLine);
        return Regex.Replace(html, ManifestStrings.ResolveString(-42297216), ManifestStrings.ResolveString(-42297118) + stringBuilder.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }

    /// <summary>
    /// Writes one part's bytes to path, creating the parent directory if needed and overwriting any
    /// existing file; an empty path writes nothing.
    /// </summary>
    private void WritePart(string path, EmbeddedContent part)
    {
        if (!(path == string.Empty))
        {
            FileStream fileStream = null;
            BinaryWriter binaryWriter = null;
            try
            {
                string directoryName = Path.GetDirectoryName(path);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                // BinaryWriter.Write(byte[]) writes the bytes unchanged, so the encoding passed
                // here does not alter the data.
                binaryWriter = new BinaryWriter(fileStream, part.GetEncoding());
                // For text parts that start with a UTF-8 byte order mark, the three BOM bytes are
                // left out of the file.
                if (part.IsInlineContent() && part.HasUtf8Bom())
                {
                    binaryWriter.Write(part.Data, 3, part.Data.Length - 3);
                }
                else
                {
                    binaryWriter.Write(part.Data);
                }
            }
            finally
            {
                binaryWriter?.Close();
                fileStream?.Close();
            }
        }
    }

    /// <summary>
    /// Applies HeaderRegex to the part before the first '?' and ValueRegex to the query, then
    /// rejoins the two with a resolved separator. With no '?', only HeaderRegex is applied.
    /// </summary>
    private string SanitizeUrl(string url)
    {
        int num = url.IndexOf('?');
        if (num < 0)
        {
            return HeaderParser.HeaderRegex.Replace(url, ManifestStrings.ResolveString(-42174683));
        }
        return HeaderParser.HeaderRegex.Replace(url.Substring(0, num), ManifestStrings.ResolveString(-42174683)) + ManifestStrings.ResolveString(-42297092) + HeaderParser.ValueRegex.Replace(url.Substring(num + 1), ManifestStrings.ResolveString(-42174683));
    }

    /// <summary>
    /// Trims the name, handles a query part, caps the length at 100 characters and cleans the
    /// result with ValueRegex.
    /// </summary>
    private string MakeFileName(string name)
    {
        string text = name.Trim();
        int num = text.IndexOf('?');
        // A '?' at index 0 is ignored. A '?' at the very end is simply removed, so "a.png?"
        // becomes "a.png".
        if (num > 0)
        {
            if (num == text.Length - 1)
            {
                text = text.Substring(0, num).TrimEnd();
            }
            else
            {
                // Otherwise the extension found before the '?' is appended to the end, so
                // "img.png?v=1" becomes "img.png?v=1.png" before ValueRegex runs. If there is no
                // dot before the '?', nothing is added.
                int num2 = text.LastIndexOf('.', num - 1);
                if (num2 >= 0)
                {
                    text += text.Substring(num2, num - num2).TrimEnd();
                }
            }
        }
        // Names longer than 100 characters keep their first 50 and last 50 characters; a
        // 130-character name loses characters 50 through 79.
        if (text.Length > 100)
        {
            text = text.Remove(50, text.Length - 100);
        }
        return HeaderParser.ValueRegex.Replace(text, ManifestStrings.ResolveString(-42174683));
    }

    /// <summary>
    /// Removes the main file and the resource folder with its contents. Each step swallows its own
    /// errors, so a failed file delete still lets the folder removal run.
    /// </summary>
    public void DeleteOutput()
    {
        try
        {
            if (File.Exists(mainFilePath))
            {
                File.Delete(mainFilePath);
            }
        }
        catch
        {
        }
        try
        {
            if (Directory.Exists(resourceFolderPath))
            {
                Directory.Delete(resourceFolderPath, recursive: true);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Gives every part a unique file name. It prefers the normalized location when the part has a
    /// caption, then the file name taken from its URL, then a resolved default name.
    /// </summary>
    private void AssignFileNames()
    {
        foreach (EmbeddedContent item in parts)
        {
            if (item == null)
            {
                continue;
            }
            string text = string.Empty;
            if (item.GetCaption() != string.Empty)
            {
                text = MakeFileName(HeaderParser.NormalizeName(item.GetLocation()));
            }
            if (text == string.Empty)
            {
                if (item.GetFileName() != string.Empty)
                {
                    string fileName = Path.GetFileName(SanitizeUrl(item.GetFileName()));
                    text = MakeFileName(fileName);
                }
                if (text == string.Empty)
                {
                    text = ManifestStrings.ResolveString(-42297100);
                }
            }
            // Extensions containing the resolved marker are replaced with the same resolved
            // extension the main file gets.
            if (Path.GetExtension(text).IndexOf(ManifestStrings.ResolveString(-42297149), StringComparison.OrdinalIgnoreCase) != -1)
            {
                text = Path.ChangeExtension(text, ManifestStrings.ResolveString(-42071166));
            }
            string text2 = text;
            int num = 1;
            // Collisions get a counter before the extension: a second "a.png" becomes "a1.png" and
            // a third becomes "a2.png".
            while (partsByName.ContainsKey(text2))
            {
                text2 = Path.GetFileNameWithoutExtension(text) + num.ToString() + Path.GetExtension(text);
                num++;
            }
            partsByName.Add(text2, item);
            item.SetSourcePath(text2);
        }
    }
}
