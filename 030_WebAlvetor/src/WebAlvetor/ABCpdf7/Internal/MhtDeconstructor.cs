using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf7.Internal
{
	/// <summary>
	/// Splits an MHTML document into an HTML file and a folder with external files.
	/// </summary>
	internal sealed class MhtDeconstructor
	{
		#region Constants
		/// <summary>
		/// Code page 1252 maps every byte to a character, so the file's bytes survive being read as
		/// text.
		/// </summary>
		public static Encoding MhtEncoding { get { return Encoding.GetEncoding(1252); } }
		#endregion

		#region Fields
		private string ContentType
		{
			get
			{
				string value;
				if (!Headers.TryGetValue("content-type", out value)) {
					return "";
				}
				return value;
			}
		}
		private string Boundary
		{
			get
			{
				string value;
				if (!Headers.TryGetValue("boundary", out value)) {
					return "";
				}
				return value;
			}
		}
		private string Subject
		{
			get
			{
				string value;
				if (!Headers.TryGetValue("subject", out value)) {
					return ""; 
				}
				return value;
			}
		}

		public string HtmPath = "";
		public string DirPath = "";

		public SortedList<string, string> Headers = new SortedList<string, string>();

		private Queue<MhtPart> _parts = new Queue<MhtPart>();
		private Dictionary<string, MhtPart> _localFileNames = new Dictionary<string, MhtPart>();
		#endregion

		#region Private member
		/// <summary>
		/// Parses mht file.
		/// </summary>
		/// <param name="fileName">Source file name.</param>
		private void Parse(string fileName)
		{
			Headers.Clear();
			_parts.Clear();

			using (StreamReader reader = new StreamReader(fileName, MhtEncoding)) {
				Headers = new SortedList<string, string>();
				MhtParseHelper.ParseHeaders(reader, Headers);
				MhtParseHelper.ParseContentType(Headers, ContentType);

				// A document that is not multipart becomes a single part holding the rest of the
				// file.
				if (ContentType.ToLower().IndexOf("multipart") != -1) {
					ParseParts(reader, this.Boundary);
				}
				else {
					MhtPart part = new MhtPart(reader.ReadToEnd(), this, false);

					if (part.ContentLocation != "") {
						part.ContentLocationOrigin = part.ContentLocation;
						part.NormalizeContentLocation();
					}

					_parts.Enqueue(part);
				}
			}
		}

		/// <summary>
		/// Prases mht part.
		/// </summary>
		/// <param name="reader">Reader to read file content with.</param>
		/// <param name="boundary">Mht boundary.</param>
		public void ParseParts(TextReader reader, string boundary)
		{
			StringBuilder partSb = null;
			string line = null;

			while ((line = reader.ReadLine()) != null) {
				// Lines before the first boundary are dropped. The closing "--boundary--" line
				// also matches here, so the last part is flushed and nothing after it is
				// collected.
				if (line.StartsWith("--" + boundary)) {
					//parse the preious part if exists
					if (partSb != null) {
						try {
							MhtPart part = new MhtPart(partSb.ToString(), this);


							// Parts with neither a location nor an ID keep an empty original
							// location, so they are never matched when references are rewritten.
							if (part.ContentLocation != "" || part.ContentID != "") {
								part.ContentLocationOrigin = part.ContentLocation;
								part.NormalizeContentLocation();
							}


							_parts.Enqueue(part);
						}
						catch (Exception ex) {
							Console.WriteLine(ex.Message);
						}
					}

					//start new part for boundary
					partSb = new StringBuilder();
				}
				else if (partSb != null) {
					partSb.Append(line).Append("\r\n");
				}
			}
		}

		/// <summary>
		/// Splits the MHTML file into an HTML file and external files.
		/// </summary>
		/// <param name="inputPath">Source MHTML file.</param>
		/// <param name="outputPath">Output HTML file or directory.</param>
		/// <param name="basetag">Indicates if a base tag should be added to HTML pages.</param>
		/// <param name="convertcsslink">Indicates if the linked CSS hrefs should be converted.</param>
		public void Deconstruct(string inputPath, string outputPath, bool basetag, bool convertcsslink)
		{
			try {
				if (string.IsNullOrEmpty(inputPath)) throw new ArgumentException(@"Invalid MHTML file name");
				if (!File.Exists(inputPath)) throw new ArgumentException(@"Invalid MHTML file name: ", inputPath);

				char[] invalidPath = Path.GetInvalidPathChars();
				if (inputPath.IndexOfAny(invalidPath) != -1)
					throw new ArgumentException(@"Invalid MHTML file name: ", inputPath);

				if (string.IsNullOrEmpty(outputPath)) throw new ApplicationException("Invalid output path");
				if (outputPath.IndexOfAny(invalidPath) != -1)
					throw new ArgumentException(@"Invalid output path: ", outputPath);

				string htmDirectoryName = "";
				string externalFilesDirPath = "";
				string htmFileNameWithoutExtension = Path.GetFileNameWithoutExtension(outputPath);

				Parse(inputPath);

				if (_parts.Count == 0)
					throw new ApplicationException(string.Format(@"Invalid or corrupt MHTML document: {0}", inputPath));

				// prepare output directory for external files
				if (Path.HasExtension(outputPath)) {
					// An output path with an extension names the page file, and its folder must
					// already exist. A path without an extension is itself the folder, and the
					// page takes that folder's name plus ".htm".
					htmDirectoryName = Path.GetDirectoryName(outputPath);
				}
				else {
					htmDirectoryName = outputPath;
				}

				if (!Directory.Exists(htmDirectoryName))
					throw new ApplicationException(string.Format("Invalid directory name: {0}", htmDirectoryName));

				string extFilesDirectoryName = htmFileNameWithoutExtension + "_files";
				externalFilesDirPath = Path.Combine(htmDirectoryName, extFilesDirectoryName);

				//save file location for processing
				DirPath = externalFilesDirPath;

				//generate unique file names and index by them at the same time
				GenerateLocalFileNames();

				//foreach part convert references to local paths
				bool primaryPart = true;

				foreach (MhtPart part in _parts) {
					if (part != null) {
						if (part.LocalFileName != null) {
							if (part.ContentType != "text/html") {
								// none html documents are moved to extFiles
								outputPath = Path.Combine(externalFilesDirPath, part.LocalFileName);

							}
							else {
								// html pages may be saved as second level root document

								if (primaryPart) {
									// first level
									outputPath = Path.Combine(htmDirectoryName, htmFileNameWithoutExtension + ".htm");
									HtmPath = outputPath;
								}
								else {
									// second level
									outputPath = Path.Combine(externalFilesDirPath, part.LocalFileName);
								}

								// A page named like a default document ("default", "index",
								// "iistart") is saved under the output page's name in the same
								// folder.
								foreach (string defaultDocument in DefaultDocuments)
									if (Path.GetFileNameWithoutExtension(outputPath.ToLower()) == defaultDocument) {
										outputPath = Path.Combine(Path.GetDirectoryName(outputPath), htmFileNameWithoutExtension + ".htm");
										break;
									}

								// opional -  add base tag
								if (basetag && (part.ContentLocation.IndexOf(':') > 0)) {
									Uri uri = new Uri(part.ContentLocation);

									string contentBody = AddBaseTag(part.PartEncoding.GetString(part.Body),
										uri.GetLeftPart(UriPartial.Authority));

									part.Body = part.PartEncoding.GetBytes(contentBody);
								}
							}

							// References are converted after the base tag has been inserted and
							// before the part is saved, so the saved body holds both changes.
							if (part.IsText()) {
								string converted = ConvertRefsToLocal(part, externalFilesDirPath, convertcsslink, primaryPart);
								part.Body = part.PartEncoding.GetBytes(converted);
							}

							// reset primary part flag if we are done with root
							if (part.ContentType == "text/html") {
								primaryPart = false;
							}

							// save file
							SavePartToFile(outputPath, part);
						}
					}
				}
			}
			catch (Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// Converts references to original page to references to local files.
		/// </summary>
		/// <param name="convertedPart">Source part.</param>
		/// <param name="filesPath">Path to external files.</param>
		/// <param name="convertcsslink">Indicates ir the linked CSS hrefs should be converted.</param>
		/// <param name="primaryPart">Indicates if the part is the root document.</param>
		/// <returns>Converted content.</returns>
		private string ConvertRefsToLocal(MhtPart convertedPart, string filesPath, bool convertcsslink, bool primaryPart)
		{
			string baseLocation = null;
			string contentBody = convertedPart.PartEncoding.GetString(convertedPart.Body);

			List<string> skippedURLs = new List<string>();
			foreach (MhtPart part in _parts) {
				if (part != null) {
					// When CSS links are not converted, parts whose local name has an extension
					// containing "css" keep their original reference in every page.
					if (Path.HasExtension(part.LocalFileName) && part.LocalFileName.ToLower().IndexOf("css") != -1) {
						if (!convertcsslink) {
							continue;
						}
					}

					if (part.LocalFileName == "") { continue; }

					string localPath;
					// Local paths for the root page carry the external files folder, because the
					// root is saved beside that folder. Pages saved inside the folder can point to
					// their siblings by bare file name.
					if (primaryPart) {
						//initial URL must be relative to html root output
						localPath = filesPath.Replace('\\', '/') + "/" + part.LocalFileName;
					}
					else {
						//any subsequent url will be relative to parent location
						localPath = part.LocalFileName;
					}

					localPath = HttpUtility.HtmlEncode(localPath);

					// child URLs will not be processed:
					skippedURLs.Add(localPath);

					if (part.ContentID != "") {
						contentBody = contentBody.Replace(HttpUtility.HtmlEncode("cid:" + MhtParseHelper.DecodeContentID(part.ContentID)), localPath);
					}
					else if (part.ContentLocationOrigin != "") {
						if (!primaryPart) {
							contentBody = contentBody.Replace(HttpUtility.HtmlEncode(part.ContentLocationOrigin), localPath);
						}
						else {
							if (baseLocation == null) {
								string lastComponent = Path.GetFileName(ValidatePath(convertedPart.ContentLocationOrigin));
								baseLocation = (lastComponent == "") ? "" : convertedPart.ContentLocationOrigin.Substring(0, convertedPart.ContentLocationOrigin.Length - lastComponent.Length);
							}

							string convertFrom = part.ContentLocationOrigin;
							if (baseLocation != "" && part.ContentLocationOrigin.StartsWith(baseLocation)) {
								convertFrom = part.ContentLocationOrigin.Substring(baseLocation.Length);
							}

							if (convertFrom == part.ContentLocationOrigin) {
								contentBody = contentBody.Replace(HttpUtility.HtmlEncode(part.ContentLocationOrigin), localPath);
							}
							else {
								// Relative references in the root page appear in two spellings:
								// the short form relative to the root's own folder, matched only
								// when wrapped in matching quotes, and the full original location.
								// The captured quote is written back around the local path, and
								// "$" is doubled so the path is not read as a substitution.
								contentBody = Regex.Replace(contentBody,
									"([\"'])" + Regex.Escape(HttpUtility.HtmlEncode(convertFrom)) + "\\1|" + Regex.Escape(HttpUtility.HtmlEncode(part.ContentLocationOrigin)),
									"$1" + localPath.Replace("$", "$$") + "$1",
									RegexOptions.CultureInvariant);
							}
						}
					}
				}
			}
			// Any "cid:" reference left over for which no part was found loses its scheme prefix.
			contentBody = contentBody.Replace("\"cid:", "\"");

			// Only parts whose local name contains "css" have their tags rewritten so the
			// remaining link hrefs become absolute against the part's original location.
			if (convertedPart.LocalFileName.ToLower().IndexOf("css") != -1) {
				CSSLinksEvaluator evaluator = new CSSLinksEvaluator(convertedPart.ContentLocation, skippedURLs);
				return HtmlRegex.Tags.Replace(contentBody, new MatchEvaluator(evaluator.MatchEvaluatorHandler));
			}
			else {
				return contentBody;
			}
		}

		/// <summary>
		/// Adds "base" tag to the head of the page.
		/// </summary>
		/// <param name="contentBody">Content body.</param>
		/// <param name="rootUri">Root URI to place to "base".</param>
		/// <returns>Content body with the "base" tag.</returns>
		private string AddBaseTag(string contentBody, string rootUri)
		{
			string delimiter = @"<!-- MHTML Deconstructor generated code -->";
			
			StringBuilder headAdd = new StringBuilder();
			headAdd.Append(Environment.NewLine).Append(delimiter).Append(Environment.NewLine)
				.Append("<base href=\"").Append(rootUri).Append("/\" />").Append(Environment.NewLine)
				.Append(delimiter).Append(Environment.NewLine);

			// The base tag is inserted after every opening head tag, matched without regard to
			// case or inner spaces.
			return Regex.Replace(contentBody, @"(?<Head><\s*head[^>]*>)", @"${Head}" + headAdd.ToString(),
				RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Saves MhtPart to file.
		/// </summary>
		/// <param name="fileName">File path.</param>
		/// <param name="part">MhtPart to save.</param>
		private void SavePartToFile(string fileName, MhtPart part)
		{
			if (fileName == "") {return;}

			FileStream stream = null;
			BinaryWriter writer = null;

			try {
				string dirName = Path.GetDirectoryName(fileName);
				if (!Directory.Exists(dirName)) {
					Directory.CreateDirectory(dirName);
				}

				stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				writer = new BinaryWriter(stream, part.PartEncoding);
				//detect utf8 with BOM
				if (part.IsText() && part.IsUTF8TextWithBOM()) {
					writer.Write(part.Body, 3, part.Body.Length - 3);
				}
				else {
					writer.Write(part.Body);
				}
			}
			finally {
				if (writer != null) {
					writer.Close();
				}
				if (stream != null) {
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Removes invalid path symbols from string.
		/// </summary>
		/// <param name="s">Path string.</param>
		/// <returns>Clean path.</returns>
		private string ValidatePath(string s)
		{
			// Only the part before "?" is cleaned as a path. The query is cleaned as a file name,
			// so any "/" it holds cannot add another path component.
			int i = s.IndexOf('?');
			if (i < 0) { return MhtParseHelper.PathExpr.Replace(s, "_"); }

			return MhtParseHelper.PathExpr.Replace(s.Substring(0, i), "_")
				+ "?" + MhtParseHelper.FileNameExpr.Replace(s.Substring(i + 1), "_");
		}

		/// <summary>
		/// Removes invalid path symbols from file name.
		/// </summary>
		/// <param name="s">Path with file name.</param>
		/// <returns>Clean file name.</returns>
		private string ValidateFileName(string s)
		{
			string fileName = s.Trim();
			int i = fileName.IndexOf('?');
			
			// For a query after the name, the extension before the "?" is appended to the end
			// again, so "a.js?v=2" becomes "a.js?v=2.js". The remaining invalid characters,
			// including the "?", are then replaced with "_".
			if (i > 0) {
				if (i == fileName.Length - 1) {
					fileName = s.Substring(0, i).TrimEnd();
				}
				else {
					int extIndex = fileName.LastIndexOf('.', i - 1);
					if (extIndex >= 0) {
						fileName += fileName.Substring(extIndex, i - extIndex).TrimEnd();
					}
				}
			}

			// Names longer than 100 characters keep their first 50 and last 50 characters, so the
			// extension survives.
			if (fileName.Length > 100) {
				fileName = fileName.Remove(50, fileName.Length - 100);
			}

			return MhtParseHelper.FileNameExpr.Replace(fileName, "_");
		}

		/// <summary>
		/// Generates unique local file names for all parts.
		/// </summary>
		private void GenerateLocalFileNames()
		{
			foreach (MhtPart part in _parts) {
				if (part != null) {
					string fileName = "";
					// Parts with a content ID take their name from the part name first, and fall
					// back to the location's last component, and then to "file".
					if (part.ContentID != "") {
						fileName = ValidateFileName(MhtParseHelper.DecodeName(part.Name));
					}

					if (fileName == "") {
						if (part.ContentLocation != "") {
							string locationFileName = Path.GetFileName(ValidatePath(part.ContentLocation));
							fileName = ValidateFileName(locationFileName);
						}
						if (fileName == "") {
							fileName = "file";
						}
					}

					// server pages are saved as html
					if (Path.GetExtension(fileName).ToLower().IndexOf(".asp") != -1) {
						fileName = Path.ChangeExtension(fileName, ".htm");
					}

					string uniqueName = fileName;
					int counter = 1;
					// Duplicate names get a counter before the extension, so a second "a.gif"
					// becomes "a1.gif" and a third "a2.gif". The counter always starts from the
					// base name, so the names do not pile up.
					while (_localFileNames.ContainsKey(uniqueName)) {
						uniqueName = Path.GetFileNameWithoutExtension(fileName) + counter.ToString() + Path.GetExtension(fileName);
						counter++;
					}

					_localFileNames.Add(uniqueName, part);
					part.LocalFileName = uniqueName;
				}
			}
		}

		private static readonly string[] DefaultDocuments = new string[] { "default", "index", "iistart" };

		/// <summary>
		/// Deletes output files and folder with external files.
		/// </summary>
		public void DeleteOutput()
		{
			//delete file.
			try
			{
				if (File.Exists(HtmPath))
				{
					File.Delete(HtmPath);
				}
			}
			catch
			{
			}
			//delete external files directory
			try
			{
				if (Directory.Exists(DirPath))
				{
					Directory.Delete(DirPath, true);
				}
			}
			catch
			{
			}
		}
		#endregion

		#region Support trsuct
		/// <summary>
		/// Class to replace CSS URLs in <link href="..."> tags
		/// </summary>
		private sealed class CSSLinksEvaluator
		{
			private Uri _baseUri;
			private List<string> _skippedUrls;

			/// <summary>
			/// Initializes evaluator instance.
			/// </summary>
			/// <param name="baseUrl">Base (original) URL of page (MhtPart.ContentLocation).</param>
			/// <param name="skippedUrls">List of URLs to skip and not to evaluate.</param>
			public CSSLinksEvaluator(string baseUrl, List<string> skippedUrls)
			{
				_skippedUrls = skippedUrls;
				try
				{
					_baseUri = new Uri(baseUrl);
				}
				catch (UriFormatException)
				{
					//ignore invaid base URLs
					_baseUri = null;
				}
			}

			/// <summary>
			/// Performs the actual replacement of actul CSS URLs in <link> tags.
			/// </summary>
			public string MatchEvaluatorHandler(Match match)
			{
				string replaced = match.ToString();

				string tagName = match.Groups["Elem"].ToString();
				string linkUrl = match.Groups["Href"].ToString();

				// skip replacement of URLs
				if (_skippedUrls.Contains(linkUrl)) {
					return replaced;
				}

				//if base (original) location is known then absolutize CSS URLs
				string afLocal = Path.GetFileName(linkUrl);
				// Only links that end in a file name are made absolute, and only when the base
				// location could be parsed.
				if (afLocal.Length > 0 && _baseUri != null)
				{
					try
					{
						Uri fullUri = new Uri(_baseUri, linkUrl);
						replaced = replaced.Replace(linkUrl, fullUri.AbsoluteUri);
					}
					catch (UriFormatException)
					{
						//handle invlid url link exception
					}
				}

				return replaced;
			}
		}
		#endregion
	}
}
