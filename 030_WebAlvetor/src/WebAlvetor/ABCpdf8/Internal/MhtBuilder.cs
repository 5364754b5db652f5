using System;
using System.Text;
using System.IO;

namespace WebAlvetor.ABCpdf8.Internal {
    internal sealed class MhtBuilder {
        private string _mimeBoundaryTag;
        private StringBuilder _body = new StringBuilder();
        private UrlExplorer _explorer;

        public MhtBuilder( UrlExplorer explorer ) {
            _explorer = explorer;
            // Random digits make it unlikely that the boundary text occurs inside any encoded
            // part. The result has the shape "----=_NextPart_ddd_dddd_dddddddd.ddd".
            _mimeBoundaryTag = "----=_NextPart_" + GenerateRandomString( 3 ) + "_" + GenerateRandomString( 4 ) + "_" + GenerateRandomString( 8 ) + "." + GenerateRandomString( 3 );
        }

        #region "Private Helper Methods"

        /// <summary>
        /// Generate a random string with all numbers, with a length of the input size.
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        private string GenerateRandomString( int size ) {
            StringBuilder builder = new StringBuilder();
            //not as performing as New System.Random, but much more dependable.
            byte[] data = new byte[size];
            System.Security.Cryptography.RNGCryptoServiceProvider generator = new System.Security.Cryptography.RNGCryptoServiceProvider();
            // Bytes are 1..255, so % 10 gives digits 1-5 26 times each and 0 and 6-9 25 times
            // each.
            generator.GetNonZeroBytes( data );

            for ( int i = 0; i < size; i += 1 ) {
                builder.Append( ( data[i] % 10 ).ToString() );
            }
            return builder.ToString();
        }
        /// <summary>
        /// The whole process's entry.
        /// </summary>
        public void Create() {
            AppendHeader();

            //The main HTML page maybe not be the first item in visited, such as .css pages.
            //Set it as the first item in the result file
            string mainPageUrl = _explorer.StartPage;
            WebFile mainPage;
            // The start page is written first and removed from Visited so the loop below does not
            // add it again. Visited no longer holds it after Create.
            if ( mainPageUrl != null && _explorer.Visited.TryGetValue( mainPageUrl, out mainPage ) ) {
                AppendFile( mainPageUrl, mainPage );
                _explorer.Visited.Remove( mainPageUrl );
            }
            //add all visited content
            foreach ( string key in _explorer.Visited.Keys )
                AppendFile( key, _explorer.Visited[key] );

            //add the closing mime boundary mark to complete the document
            AppendLine();
            AppendLine( "--" + _mimeBoundaryTag + "--" );
        }

        private void AppendHeader() {
            //specifications are in rfc2110
            AppendLine( "From: <Saved by " + Environment.UserName + " on @" + Environment.MachineName + ">" );//very important
            AppendLine( "Subject: " + _explorer.Title );
            AppendLine( "Date: " + DateTime.Now.ToString( "ddd, dd MMM yyyy HH:mm:ss zzz" ) );
            AppendLine( "MIME-Version: 1.0" );
            AppendLine( "Content-Type: multipart/related;" );
            // A tab at the start of a line continues the previous header line.
            AppendLine( System.Convert.ToChar( 9 ) + "type=\"text/html\";" );
            AppendLine( System.Convert.ToChar( 9 ) + "boundary=\"" + _mimeBoundaryTag + "\"" );
            AppendLine( "X-MimeOLE: Produced by " + GetType().ToString() + " " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() );
            AppendLine();
            AppendLine( "This is a multi-part message in MIME format." );
        }

        private void AppendLine( string s ) {
            _body.Append( s );
            _body.Append( Environment.NewLine );
        }

        private void AppendLine() {
            AppendLine( "" );
        }

        private void AppendBoundaryMarker() {
            AppendLine();
            AppendLine( "--" + _mimeBoundaryTag );
        }

        private void AppendFile( string url, WebFile file ) {
            //empty resouce?
            if ( file.ResponseBytes == null )
                return;

            AppendBoundaryMarker();
            //append headers
            if ( file.DetectedEncoding != null ) {
                AppendLine( "Content-Type: " + file.ContentType + ";" );
                //specify the charset name
                AppendLine( System.Convert.ToChar( 9 ) + "charset=\"" + file.DetectedEncoding.WebName + "\"" );
                //only when accepting it into a text string, then re-encoding the string as a quoted-printable form. This saves at least 84 characters when comparing to use base64. 
                AppendLine( "Content-Transfer-Encoding: quoted-printable" );
                AppendLine( "Content-Location: " + url );
                AppendLine();
                //read into encoding specific string, then encode into quote-printable
                AppendLine( QuotedPrintable.Encode( file.DetectedEncoding.GetString( file.ResponseBytes ), file.DetectedEncoding ) );
            }
            else {
                AppendLine( "Content-Type: " + file.ContentType );
                AppendLine( "Content-Transfer-Encoding: base64" );
                AppendLine( "Content-Location: " + url );
                AppendLine();
                //Follow the MIME specification to process the size
                int dataLength = file.ResponseBytes.Length;
                //base64 encoding: bytes 3->chars 4
                const int effectiveBytesPerLine = 76 / 4 * 3;
                if ( dataLength > effectiveBytesPerLine ) {
                    int pos = 0;
                    // Because of the strict <, a final chunk of exactly 57 bytes is written after
                    // the loop. For 114 bytes the loop writes bytes 0-56 and the tail writes
                    // 57-113.
                    for ( ; pos + effectiveBytesPerLine < dataLength; pos += effectiveBytesPerLine )
                        AppendLine( System.Convert.ToBase64String( file.ResponseBytes, pos, effectiveBytesPerLine ) );
                    if ( pos != dataLength )
                        AppendLine( System.Convert.ToBase64String( file.ResponseBytes, pos, dataLength - pos ) );
                }
                else
                    AppendLine( System.Convert.ToBase64String( file.ResponseBytes, 0, dataLength ) );
            }
        }

        #endregion

        #region "Output"

        /// <summary>
        /// Save the result MHTMLdocument.
        /// </summary>
        /// <param name="outputFilePath"></param>
        public void SaveToFile( string outputFilePath ) {
            StreamWriter writer = null;
            try {
                writer = new StreamWriter( outputFilePath, false );
                writer.Write( _body.ToString() );
            }
            catch ( Exception ) {
                //just ignore it if this step fails.
            }
            finally {
                if ( writer != null )
                    writer.Close();
                // The buffer is released whether or not the write succeeded, so this builder
                // cannot be saved or appended to again.
                _body = null;
            }
        }
        #endregion

    }
}
