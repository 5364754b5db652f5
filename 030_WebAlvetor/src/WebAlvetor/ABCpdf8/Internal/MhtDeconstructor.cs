using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace WebAlvetor.ABCpdf8.Internal {
	internal sealed class MhtDeconstructor {
		public string HtmPath = "";
		public string DirPath = "";
		/// <summary>
		/// Header names are matched case-insensitively, so "Content-Type" and "content-type" are
		/// one key.
		/// </summary>
		public SortedList<string, string> Headers = new SortedList<string, string>( StringComparer.OrdinalIgnoreCase );
		Queue<MhtPart> _parts = new Queue<MhtPart>();
		Dictionary<string, MhtPart> _localFileNames = new Dictionary<string, MhtPart>();
		static readonly string[] DefaultDocuments = { "default", "index", "iistart" };

		public static Encoding MhtEncoding {
			get {
				// A single-byte code page: each byte of the archive is read as exactly one char.
				return Encoding.GetEncoding( 1252 );
			}
		}

		private string ContentType {
			get {
				string val;
				if ( !Headers.TryGetValue( "content-type", out val ) )
					return "";
				return val;
			}
		}

		private string Boundary {
			get {
				string val;
				if ( !Headers.TryGetValue( "boundary", out val ) )
					return "";
				return val;
			}
		}

		private string Subject {
			get {
				string val;
				if ( !Headers.TryGetValue( "subject", out val ) )
					return "";
				return val;
			}
		}

		private void Parse( string fileName ) {
			Headers.Clear();
			_parts.Clear();
			using ( StreamReader reader = new StreamReader( fileName, MhtEncoding ) ) {
				MhtParseHelper.ParseHeaders( reader, Headers );
				MhtParseHelper.ParseContentType( Headers, ContentType );
				// A multipart archive is split on its boundary; anything else is kept as one part
				// holding the rest of the file.
				if ( ContentType.IndexOf( "multipart", StringComparison.OrdinalIgnoreCase ) != -1 )
					ParseParts( reader, Boundary );
				else {
					MhtPart converted = new MhtPart( reader.ReadToEnd(), this, false );
					if ( converted.ContentLocation != "" ) {
						// The location as written in the archive is kept before normalizing,
						// because links in the pages are matched against that original text.
						converted.ContentLocationOrigin = converted.ContentLocation;
						converted.NormalizeContentLocation();
					}
					_parts.Enqueue( converted );
				}
			}
		}

		public void ParseParts( TextReader reader, string boundary ) {
			//get the separator string
			string line;
			StringBuilder contentLines = null;
			while ( ( line = reader.ReadLine() ) != null ) {
				// Any line starting with "--" + boundary closes the part being collected,
				// including a closing "--boundary--" line. Text before the first boundary is
				// dropped, and a part is only enqueued once a later boundary line is seen.
				if ( line.StartsWith( "--" + boundary, StringComparison.Ordinal ) ) {
					//make sure the previous part is parsed
					if ( contentLines != null ) {
						try {
							//parse the part
							MhtPart part = new MhtPart( contentLines.ToString(), this );

							//normalize the contetn location
							if ( part.ContentLocation != "" || part.ContentID != "" ) {
								part.ContentLocationOrigin = part.ContentLocation;
								part.NormalizeContentLocation();
							}
							//add the part to the collection
							_parts.Enqueue( part );
						}
						catch ( Exception ex ) {
							//don't stop deconstructing if it fails to parse one part
							Console.WriteLine( ex.Message );
						}
					}
					contentLines = new StringBuilder();
				}
				//ignore the headers and collect part's body
				else if ( contentLines != null )
					contentLines.Append( line ).Append( "\r\n" );
			}
		}

		public void Deconstruct( string inputPath, string outputPath, bool basetag, bool convertcsslink ) {
			try {
				//check the mhtml file		
				if ( inputPath == null || inputPath == "" )
					throw new ArgumentException( "Invalid MHTML file name" );
				if ( !File.Exists( inputPath ) )
					throw new ArgumentException( "Invalid MHTML file name: ", inputPath );
				char[] invalidChrs = Path.GetInvalidPathChars();
				if ( inputPath.IndexOfAny( invalidChrs ) != -1 )
					throw new ArgumentException( "Invalid MHTML file name: ", inputPath );
				//check the output path
				if ( outputPath == null || outputPath == "" )
					throw new ApplicationException( "Invalid output path" );
				if ( outputPath.IndexOfAny( invalidChrs ) != -1 )
					throw new ArgumentException( "Invalid output path: ", outputPath );

				string htmlDirName = "", localDirName = "";
				string outputFileNameNoExt = Path.GetFileNameWithoutExtension( outputPath );

				//parse the MHTML doc
				Parse( inputPath );
				// An archive that yields no parts is treated as corrupt.
				if ( _parts.Count == 0 )
					throw new ApplicationException( String.Format( "Invalid or corrupt MHTML document: {0}", inputPath ) );
				//prepare the output path
				if ( Path.HasExtension( outputPath ) )
					htmlDirName = Path.GetDirectoryName( outputPath );
				else
					htmlDirName = outputPath;//treat the input as dirname.
				if ( !Directory.Exists( htmlDirName ) )
					throw new ApplicationException( String.Format( "Invalid directory name: {0}", htmlDirName ) );
				// Resources go into "<name>_files" beside the page, e.g. out\report.htm gives
				// out\report_files.
				string subDirName = outputFileNameNoExt + "_files";
				localDirName = Path.Combine( htmlDirName, subDirName );
				DirPath = localDirName;

				//process parts
				GenerateLocalFileNames();
				// Only the first text/html part is the primary page, written beside the _files
				// folder. Every other part goes inside that folder.
				bool primaryPart = true;
				foreach ( MhtPart part in _parts ) {
					if ( part != null && part.LocalFileName != null ) {
						bool isHtml = string.Compare( part.ContentType, "text/html", StringComparison.OrdinalIgnoreCase ) == 0;
						if ( !isHtml ) {
							outputPath = Path.Combine( localDirName, part.LocalFileName );
						}
						else {
							if ( primaryPart ) {
								outputPath = Path.Combine( htmlDirName, outputFileNameNoExt + ".htm" );
								HtmPath = outputPath;
							}
							else
								outputPath = Path.Combine( localDirName, part.LocalFileName );
							//changing default document names, such as index.html, as other server side scripts may use them.
							//another solution is to place the main html page in a subfolder along with resources.
							foreach ( string defaultName in DefaultDocuments )
								if ( string.Compare( Path.GetFileNameWithoutExtension( outputPath ), defaultName, StringComparison.OrdinalIgnoreCase ) == 0 ) {
									outputPath = Path.Combine( Path.GetDirectoryName( outputPath ), outputFileNameNoExt + ".htm" );
									break;
								}
							//add base tag
							if ( basetag && part.ContentLocation.IndexOf( ':' ) > 0 ) {
								Uri rootUri = new Uri( part.ContentLocation );
								string outputText = AddBaseTag( part.PartEncoding.GetString( part.Body ), rootUri.GetLeftPart( UriPartial.Authority ) );
								part.Body = part.PartEncoding.GetBytes( outputText );
							}
						}
						//convert body link for html files
						if ( part.IsText() ) {
							string outputText = ConvertRefsToLocal( part, localDirName, convertcsslink, primaryPart );
							part.Body = part.PartEncoding.GetBytes( outputText );
						}
						// primaryPart stays true until the first HTML part has been written, so
						// any non-HTML parts before it are also converted with full paths.
						if ( isHtml )
							primaryPart = false;

						//save to disk
						SavePartToFile( outputPath, part );
					}
				}
			}
			catch ( Exception ex ) {
				throw ex;
			}
		}

		private string ConvertRefsToLocal( MhtPart convertedPart, string filesPath, bool convertcsslink, bool primaryPart ) {
			string prefixForReplacing = null;
			string outputText = convertedPart.PartEncoding.GetString( convertedPart.Body );
			List<string> skippedUrls = new List<string>();
			foreach ( MhtPart part in _parts ) {
				if ( part != null ) {
					//process a css file only if need
					if ( Path.HasExtension( part.LocalFileName ) &&
						 part.LocalFileName.IndexOf( "css", StringComparison.OrdinalIgnoreCase ) != -1 &&
						 !convertcsslink )
						continue;
					if ( part.LocalFileName == "" )
						continue;
					//convert them to relative dir path
					string localFileFullPath;
					// The primary page sits outside the _files folder, so its links need the full
					// folder path with forward slashes. Pages inside the folder use the bare file
					// name.
					if ( primaryPart )
						localFileFullPath = filesPath.Replace( '\\', '/' ) + "/" + part.LocalFileName;
					else
						localFileFullPath = part.LocalFileName;
					//maybe there're some better way to encode the url, but so far so good.
					string rep = HttpUtils.HtmlEncode( localFileFullPath );
					// These local names are recorded so the CSS link evaluator leaves
					// already-rewritten references alone.
					skippedUrls.Add( rep );

					if ( part.ContentID != "" ) {
						string contentIDEncoded = HttpUtils.HtmlEncode( "cid:" + MhtParseHelper.DecodeContentID( part.ContentID ) );
						outputText = outputText.Replace( contentIDEncoded, rep );
					}
					else if ( part.ContentLocationOrigin != "" ) {
						if ( !primaryPart )
							outputText = outputText.Replace( HttpUtils.HtmlEncode( part.ContentLocationOrigin ), rep );
						else {
							//get the commmon content root url (prefix) for this mhtml file
							if ( prefixForReplacing == null ) {
								string localFileName = Path.GetFileName( ValidatePath( convertedPart.ContentLocationOrigin ) );
								prefixForReplacing = localFileName == "" ? "" : convertedPart.ContentLocationOrigin.Substring( 0, convertedPart.ContentLocationOrigin.Length - localFileName.Length );
							}
							//try to remove the root
							string urlValueSimplified = part.ContentLocationOrigin;
							if ( prefixForReplacing != "" && part.ContentLocationOrigin.StartsWith( prefixForReplacing, StringComparison.Ordinal ) )
								urlValueSimplified = part.ContentLocationOrigin.Substring( prefixForReplacing.Length );
							if ( urlValueSimplified == part.ContentLocationOrigin )
								outputText = outputText.Replace( HttpUtils.HtmlEncode( part.ContentLocationOrigin ), rep );
							else
								outputText = Regex.Replace( outputText, @"([""'])" + Regex.Escape( HttpUtils.HtmlEncode( urlValueSimplified ) ) + @"\1|" + Regex.Escape( HttpUtils.HtmlEncode( part.ContentLocationOrigin ) ),
															"$1" + rep.Replace( "$", "$$" ) + "$1", RegexOptions.CultureInvariant );

						}
					}
				}
			}

			// Any "cid: left in a quoted value after the replacements loses its scheme.
			outputText = outputText.Replace( "\"cid:", "\"" );
			//process links in a css file, to correct the url directory
			if ( convertedPart.LocalFileName.IndexOf( "css", StringComparison.OrdinalIgnoreCase ) != -1 ) {
				var evalutor = new CSSLinksEvaluator( convertedPart.ContentLocation, skippedUrls );
				return HtmlRegex.Tags.Replace( outputText, evalutor.MatchEvaluatorHandler );
			}
			return outputText;
		}

		private string AddBaseTag( string contentBody, string rootUri ) {
			string warningInfo = "<!-- MHTML Deconstructor generated code -->";
			StringBuilder baseTag = new StringBuilder();
			baseTag.Append( Environment.NewLine ).Append( warningInfo ).Append( Environment.NewLine )
				.Append( "<base href=\"" ).Append( rootUri ).Append( "/\" />" )
				.Append( Environment.NewLine ).Append( warningInfo ).Append( Environment.NewLine );
			// The base tag is inserted right after every opening head tag, matched
			// case-insensitively.
			return Regex.Replace( contentBody, @"(?<Head><\s*head[^>]*>)", "${Head}" + baseTag.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant );
		}

		private void SavePartToFile( string fileName, MhtPart part ) {
			if ( fileName == "" )
				return;
			FileStream fileStream = null;
			BinaryWriter writer = null;
			try {
				//may need new directory
				string dir = Path.GetDirectoryName( fileName );
				if ( !Directory.Exists( dir ) )
					Directory.CreateDirectory( dir );
				//write to file
				fileStream = new FileStream( fileName, FileMode.Create, FileAccess.Write );
				writer = new BinaryWriter( fileStream, part.PartEncoding );
				// A UTF-8 text body starting with a byte order mark is written without its first 3
				// bytes.
				if ( part.IsText() && part.IsUTF8TextWithBOM() )
					writer.Write( part.Body, 3, part.Body.Length - 3 );
				else
					writer.Write( part.Body );
			}
			finally {
				if ( writer != null )
					writer.Close();
				if ( fileStream != null )
					fileStream.Close();
			}
		}

		/// <summary>
		/// For a url string, separate the directory path and file name, and remove invalid characters.
		/// </summary>
		string ValidatePath( string s ) {
			// Only the path before '?' goes through PathExpr; the query is cleaned with
			// FileNameExpr.
			int idx = s.IndexOf( '?' );
			if ( idx < 0 )
				return MhtParseHelper.PathExpr.Replace( s, "_" );
			else
				return MhtParseHelper.PathExpr.Replace( s.Substring( 0, idx ), "_" ) + "?" + MhtParseHelper.FileNameExpr.Replace( s.Substring( idx + 1 ), "_" );
		}

		/// <summary>
		/// Get a valid file name from a string, by changing the file type part and removing invalid characters.
		/// </summary>
		string ValidateFileName( string s ) {
			string str = s.Trim();
			//sometimes the http server identifies a file type other than its own type, which url encodes that type on the end of the file name, such as http://sample.org/dummy.pdf?type=.doc
			//change it back to pdf
			int subIdx = str.IndexOf( '?' );
			// A trailing '?' is dropped. Otherwise the extension before the '?' is appended to the
			// end, so "dummy.pdf?type=.doc" becomes "dummy.pdf?type=.doc.pdf" and keeps the .pdf
			// type.
			if ( subIdx > 0 ) {
				if ( subIdx == str.Length - 1 )
					str = s.Substring( 0, subIdx ).TrimEnd();
				else {
					int lastPeriodPos = str.LastIndexOf( '.', subIdx - 1 );
					if ( lastPeriodPos >= 0 )
						str += str.Substring( lastPeriodPos, subIdx - lastPeriodPos ).TrimEnd();
				}
			}
			//limit length
			if ( str.Length > 100 )
				str = str.Remove( 50, str.Length - 100 );

			return MhtParseHelper.FileNameExpr.Replace( str, "_" );
		}

		/// <summary>
		/// Best effort: a file or folder that cannot be deleted is left in place without error.
		/// </summary>
		public void DeleteOutput() {
			try {
				if ( File.Exists( HtmPath ) )
					File.Delete( HtmPath );
			}
			catch {
			}
			try {
				if ( Directory.Exists( DirPath ) )
					Directory.Delete( DirPath, true );
			}
			catch {
			}
		}
		/// <summary>
		/// Generate valid relative local file names for MHTML parts, and replace file names that have duplicated file names.
		/// </summary>
		private void GenerateLocalFileNames() {
			foreach ( MhtPart part in _parts ) {
				if ( part != null ) {
					//generate the local file name
					string localFileName = "";
					// The part's Name is used only for parts with a Content-ID. Otherwise the name
					// comes from the location's file name, and "file" is the last resort.
					if ( part.ContentID != "" )
						localFileName = ValidateFileName( MhtParseHelper.DecodeName( part.Name ) );
					if ( localFileName == "" && part.ContentLocation != "" ) {
						//find the file name section of the url
						string tmp = Path.GetFileName( ValidatePath( part.ContentLocation ) );
						localFileName = ValidateFileName( tmp );
					}
					if ( localFileName == "" )//to make sure to have valid file name
						localFileName = "file";
					//A workround for JAVA sites which generate asp response types, so IE downloads the file with the extension of asp
					if ( Path.GetExtension( localFileName ).IndexOf( ".asp", StringComparison.OrdinalIgnoreCase ) != -1 )
						localFileName = Path.ChangeExtension( localFileName, ".htm" );

					//resolve the duplicated file name issue
					string tmpLocalFileName = localFileName;
					int iteration = 1;
					// Duplicates get a counter before the extension: "a.png", then "a1.png", then
					// "a2.png". The dictionary compares keys case-sensitively.
					while ( _localFileNames.ContainsKey( tmpLocalFileName ) ) {
						tmpLocalFileName = Path.GetFileNameWithoutExtension( localFileName ) + iteration.ToString() + Path.GetExtension( localFileName );
						iteration++;
					}
					_localFileNames.Add( tmpLocalFileName, part );
					part.LocalFileName = tmpLocalFileName;
				}
			}
		}

		/// <summary>
		/// To replace links in a css file. Change them to be relative to the css file by using another directory URL base exists in IE standard..
		/// </summary>
		private sealed class CSSLinksEvaluator {
			Uri _baseUri;
			List<string> _skippedUrls;

			public CSSLinksEvaluator( string baseUrl, List<string> skippedUrls ) {
				_skippedUrls = skippedUrls;
				try {
					_baseUri = new Uri( baseUrl );
				}
				catch ( UriFormatException ) { }
			}

			public string MatchEvaluatorHandler( Match match ) {
				string toReturn = match.ToString();
				string elemStr = match.Groups["Elem"].ToString();
				string hrefStr = match.Groups["Href"].ToString();
				//simply replace them to avoid many false hits
				if ( _skippedUrls.Contains( hrefStr ) )
					return toReturn;

				//check file name extension
				string localFileName = Path.GetFileName( hrefStr );
				// Only hrefs with a file-name segment are resolved against the CSS file's location
				// and replaced with the absolute URL.
				if ( localFileName.Length > 0 && _baseUri != null )
					try {
						//resolve url combination
						Uri resolved = new Uri( _baseUri, hrefStr );
						//replace with the combined url
						toReturn = toReturn.Replace( hrefStr, resolved.AbsoluteUri );
					}
					catch ( UriFormatException ) { }
				return toReturn;
			}
		}
	}
}
