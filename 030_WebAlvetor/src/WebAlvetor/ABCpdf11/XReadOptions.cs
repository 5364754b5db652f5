/*
 * Holds the settings for importing content into a PdfDocument and performs that import. It first
 * picks a format, either the configured XDataType or one found by sniffing header bytes and the
 * extension. It then routes file, byte-array or stream input to the matching reader, often by
 * writing the input to a TempFile first. The ln_read* methods load content straight into a
 * caller's document, while the ln_read*Doc methods build an AbcDoc descriptor (size, pages,
 * resolution and sometimes a loaded PdfDocument) that ln_render later draws into a target
 * document. An IdentifiedImage passed by reference lets an image decoded during identification be
 * reused by the read that follows and disposed in one place. The caption field is shared state:
 * every read clears it and every render rewrites it.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf11 {
  /// <summary>
  /// Mutable settings object that also runs the import. Equals and GetHashCode read mutable fields,
  /// so changing a setting after the instance is used as a dictionary key changes its hash.
  /// </summary>
  [Category( "Settings" )]
  internal sealed class XReadOptions: IDisposable, IEquatable<XReadOptions> {
    /// <summary>
    /// Format to import as. Default means the input is sniffed by ln_identify. Every read,
    /// descriptor and render method switches on this value rather than on anything stored in the
    /// input.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XDataType m_qx_identity;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XImportAndRenderSettings m_qx_xrs;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XPageRange m_qx_pageRange;
    /// <summary>
    /// Password passed to the PDF, XpsAny and converter readers. It is also the only setting copied
    /// into the fresh options that rho_readPdfFileDoc builds, apart from the format.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string m_qx_password;
    /// <summary>
    /// Extension hint for byte and stream input, with or without a leading dot. ln_identify
    /// lowercases it and drops the dot. Temp files for Office, OpenOffice, WordGlue, XpsAny and SVG
    /// data are named with it.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string m_qx_extension;
    /// <summary>
    /// Passed to AddImage for each frame that rho_readImage places on a page.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_rich;
    /// <summary>
    /// Milliseconds: rho_getSwfRenderer multiplies it by 10,000 to get ticks. The XpsAny and
    /// OpenOffice descriptor paths refuse a value of zero or less. It also bounds the RTF
    /// conversion task and XpsAny reads.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int m_qx_timeout;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_hideForegroundText;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_resolveForms;
    /// <summary>
    /// Optional externally supplied renderer. When set it must be the Swf or Xps renderer type that
    /// the format needs; it is reused instead of creating a new one, and only Dispose releases it.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XImageSource m_qx_imageProvider;
    /// <summary>
    /// Memory limit given to multi-frame Swf rendering. rho_getSwfRenderer raises it to at least 1,
    /// so the zero default becomes 1.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private long m_qx_maxSwfMemory;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private ListDictionary m_qx_swfPassthroughs;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_isolateXaml;
    /// <summary>
    /// Selects full or no isolation for every Xps renderer this class creates, both in
    /// rho_readXpsFile and in rho_getDocumentXps.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_isolateFdf;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private ListDictionary m_qx_htmlOptions;
    /// <summary>
    /// Target page rectangle used for RTF conversion width and height, SVG import, and the Swf fit
    /// handler, which only uses it when it is not null.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XRect m_qx_pageSize;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_htmlAllowExternalRequests;
    /// <summary>
    /// Font family used by text import and passed to SVG import. Text import falls back to a
    /// string-table name when this is null.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string m_qx_fallbackFontFamily;
    /// <summary>
    /// When set, its style replaces the default text size of 1 that rho_importTextData otherwise
    /// applies.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XTextStyle m_qx_textStyle;
    /// <summary>
    /// Bit set managed through ln_setConfigurationFlag and ln_hasConfigurationFlag. It is not part
    /// of Equals, GetHashCode or ln_clone.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XConfigurationFlags m_qx_configurationFlags;
    /// <summary>
    /// Cleared at the start of every read and reassigned by ln_render from the CAPTION info of the
    /// object it drew.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private string m_qx_caption;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_svgAllowExternalRequests;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_isolateLargeFileSaves;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private int m_qx_flag;
    /// <summary>
    /// When true, a PDF whose root info names an embedded file is replaced by that file's content
    /// after reading (see rho_retrieveInfo).
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private bool m_qx_unpackPortfolio;
    /// <summary>
    /// Resolution passed to SVG import.
    /// </summary>
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private double m_qx_imageDpi;
    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    private XSandbox m_qx_sandbox;

    /// <summary>
    /// Create an XReadOptions.
    /// </summary>
    [Description( "XReadOptions constructor." )]
    [Category( "Settings" )]
    public XReadOptions() {
      // Only values that differ from the field defaults are set here; every other field stays
      // false, zero or null, including the image provider, text style and configuration flags.
      m_qx_identity = XDataType.Default;
      // 60,000 ms, which rho_getSwfRenderer turns into 600,000,000 ticks, a 60-second limit.
      m_qx_timeout = 60000;
      m_qx_resolveForms = true;
      m_qx_swfPassthroughs = Utils.CreateListDictionary();
      // The page rectangle is seeded from a stored string. The RTF readers call GetWidth and
      // GetHeight on it without a null check, so setting it to null would make RTF import throw.
      m_qx_pageSize = new XRect( StringTable.Get( -715229175 ) );
      m_qx_htmlAllowExternalRequests = true;
      m_qx_fallbackFontFamily = "Arial";
      m_qx_unpackPortfolio = true;
      m_qx_imageDpi = 96d;
      m_qx_sandbox = XSandbox.None;
    }

    /// <summary>
    /// Dispose of the XReadOptions.
    /// </summary>
    [Description( "Dispose of the XReadOptions." )]
    [Category( "Settings" )]
    public void Dispose() {
      // The instance owns its provider. rho_getSwfRenderer and rho_getDocumentXps hand it out with
      // dispose set to false, so no read releases it early. Nulling it makes a second Dispose call
      // do nothing.
      if ( m_qx_imageProvider != null ) {
        m_qx_imageProvider.Dispose();
        m_qx_imageProvider = null;
      }
    }

    public XDataType ln_getFormat() {
      return m_qx_identity;
    }

    public void ln_setFormat( XDataType value ) {
      m_qx_identity = value;
    }

    public XImportAndRenderSettings ln_getXrs() {
      return m_qx_xrs;
    }

    public void ln_setXrs( XImportAndRenderSettings value ) {
      m_qx_xrs = value;
    }

    public XPageRange ln_getPageRange() {
      return m_qx_pageRange;
    }

    public void ln_setPageRange( XPageRange value ) {
      m_qx_pageRange = value;
    }

    public XSandbox ln_getSandbox() {
      return m_qx_sandbox;
    }

    public void ln_setSandbox( XSandbox value ) {
      m_qx_sandbox = value;
    }

    public string ln_getPassword() {
      return m_qx_password;
    }

    public void ln_setPassword( string value ) {
      m_qx_password = value;
    }

    public string ln_getExtension() {
      return m_qx_extension;
    }

    public void ln_setExtension( string value ) {
      m_qx_extension = value;
    }

    public string ln_getCaption() {
      return m_qx_caption;
    }

    internal void ln_setCaption( string value ) {
      m_qx_caption = value;
    }

    public bool ln_getRich() {
      return m_qx_rich;
    }

    public void ln_setRich( bool value ) {
      m_qx_rich = value;
    }

    public int ln_getTimeout() {
      return m_qx_timeout;
    }

    public void ln_setTimeout( int value ) {
      m_qx_timeout = value;
    }

    public bool ln_getHideForegroundText() {
      return m_qx_hideForegroundText;
    }

    public void ln_setHideForegroundText( bool value ) {
      m_qx_hideForegroundText = value;
    }

    public bool ln_getResolveForms() {
      return m_qx_resolveForms;
    }

    public void ln_setResolveForms( bool value ) {
      m_qx_resolveForms = value;
    }

    public XImageSource ln_getImageProvider() {
      return m_qx_imageProvider;
    }

    public void ln_setImageProvider( XImageSource value ) {
      m_qx_imageProvider = value;
    }

    public long ln_getMaxSwfMemory() {
      return m_qx_maxSwfMemory;
    }

    public void ln_setMaxSwfMemory( long value ) {
      m_qx_maxSwfMemory = value;
    }

    public bool ln_getIsolateXaml() {
      return m_qx_isolateXaml;
    }

    public void ln_setIsolateXaml( bool value ) {
      m_qx_isolateXaml = value;
    }

    public bool ln_getIsolateFdf() {
      return m_qx_isolateFdf;
    }

    public void ln_setIsolateFdf( bool value ) {
      m_qx_isolateFdf = value;
    }

    public ListDictionary ln_getSwfPassthroughs() {
      return m_qx_swfPassthroughs;
    }

    public void ln_setSwfPassthroughs( ListDictionary value ) {
      m_qx_swfPassthroughs = value;
    }

    public XRect ln_getPageSize() {
      return m_qx_pageSize;
    }

    public void ln_setPageSize( XRect value ) {
      m_qx_pageSize = value;
    }

    public bool ln_getHtmlAllowExternalRequests() {
      return m_qx_htmlAllowExternalRequests;
    }

    public void ln_setHtmlAllowExternalRequests( bool value ) {
      m_qx_htmlAllowExternalRequests = value;
    }

    public string ln_getFallbackFontFamily() {
      return m_qx_fallbackFontFamily;
    }

    public void ln_setFallbackFontFamily( string value ) {
      m_qx_fallbackFontFamily = value;
    }

    internal XTextStyle ln_getTextStyle() {
      return m_qx_textStyle;
    }

    internal void ln_setTextStyle( XTextStyle value ) {
      m_qx_textStyle = value;
    }

    /// <summary>
    /// ORs the given bits in when value is true and clears them with AND NOT otherwise. Bits not
    /// present in flag are left untouched.
    /// </summary>
    internal void ln_setConfigurationFlag( XConfigurationFlags flag, bool value ) {
      if ( value ) {
        m_qx_configurationFlags |= flag;
        return;
      }
      m_qx_configurationFlags &= ~flag;
    }

    /// <summary>
    /// True only when every bit of flag is set. If flag combines two bits and only one is set, the
    /// result is false; a zero flag always gives true.
    /// </summary>
    internal bool ln_hasConfigurationFlag( XConfigurationFlags flag ) {
      return ( m_qx_configurationFlags & flag ) == flag;
    }

    internal XConfigurationFlags ln_getConfigurationFlags() {
      return m_qx_configurationFlags;
    }

    internal void ln_setConfigurationFlags( XConfigurationFlags value ) {
      m_qx_configurationFlags = value;
    }

    public bool ln_getIsolateLargeFileSaves() {
      return m_qx_isolateLargeFileSaves;
    }

    public void ln_setIsolateLargeFileSaves( bool value ) {
      m_qx_isolateLargeFileSaves = value;
    }

    public bool ln_getSvgAllowExternalRequests() {
      return m_qx_svgAllowExternalRequests;
    }

    public void ln_setSvgAllowExternalRequests( bool value ) {
      m_qx_svgAllowExternalRequests = value;
    }

    public int ln_getFlag() {
      return m_qx_flag;
    }

    public void ln_setFlag( int value ) {
      m_qx_flag = value;
    }

    public bool ln_getUnpackPortfolio() {
      return m_qx_unpackPortfolio;
    }

    public void ln_setUnpackPortfolio( bool value ) {
      m_qx_unpackPortfolio = value;
    }

    public double ln_getImageDpi() {
      return m_qx_imageDpi;
    }

    public void ln_setImageDpi( double value ) {
      m_qx_imageDpi = value;
    }

    [Category( "Operation" )]
    public bool ln_isOfficeFormat() {
      XDataType format = m_qx_identity;
      if ( format == XDataType.MSOffice ) {
        Features.Current.RequireOffice();
        OfficeConverter.Initialize();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Clears the target, then dispatches on the configured format. A PdfException passes through
    /// unchanged and any other exception is wrapped, so callers only ever see PdfException from
    /// this method and its two siblings.
    /// </summary>
    internal void ln_readFile( PdfDocument doc, string path ) {
      try {
        doc.Clear();
        rho_readFile( doc, path, m_qx_identity );
      } catch ( PdfException ) {
        throw;
      } catch ( Exception ex ) {
        throw PdfException.Wrap( ex );
      }
    }

    /// <summary>
    /// Byte-array twin of ln_readFile, with the same clearing and exception wrapping.
    /// </summary>
    internal void ln_readData( PdfDocument doc, byte[] data ) {
      try {
        doc.Clear();
        rho_readData( doc, data, m_qx_identity );
      } catch ( PdfException ) {
        throw;
      } catch ( Exception ex ) {
        throw PdfException.Wrap( ex );
      }
    }

    /// <summary>
    /// Stream twin of ln_readFile, with the same clearing and exception wrapping.
    /// </summary>
    internal void ln_readStream( PdfDocument doc, Stream stream ) {
      try {
        doc.Clear();
        rho_readStream( doc, stream, m_qx_identity );
      } catch ( PdfException ) {
        throw;
      } catch ( Exception ex ) {
        throw PdfException.Wrap( ex );
      }
    }

    /// <summary>
    /// Reads only as many leading bytes as needed (32 when sniffing, otherwise 1), then chooses a
    /// reader per format. image keeps any image decoded while sniffing so the image branch can
    /// reuse it. The finally block disposes it on every exit path, including exceptions.
    /// </summary>
    private void rho_readFile( PdfDocument doc, string path, XDataType type ) {
      // The caption belongs to the last render, so each read starts without one.
      m_qx_caption = null;
      if ( path == null ) throw new System.ArgumentNullException( "path", StringTable.Get( -715229167 ) );
      AbcPdfSwf swf;
      string error;
      byte[] header = FileUtils.ReadFileBytes( path, ( type == XDataType.Default ) ? 32 : 1 );
      PdfDocument previous;
      bool dispose;
      IdentifiedImage image = default( IdentifiedImage );
      try {
        if ( type == XDataType.Default ) {
          // skipPath is false and dataIsHeader is true here. ln_identify may therefore open the
          // file to probe for an image or reread up to 100,000 bytes of it.
          type = ln_identify( path, header, null, false, true, ref image );
        }
        switch ( type ) {
          case XDataType.SwfVector:
            // fit=true makes the renderer's processing handler trim the media box to the frame's
            // aspect ratio. dispose comes back false when the configured provider is returned
            // instead of a new renderer.
            swf = rho_getSwfRenderer( null, true, out dispose );
            // The renderer's previous document is restored in finally, so a shared provider is
            // left pointing where it was even if ReadFile throws.
            previous = swf.GetDocument();
            try {
              doc.Clear();
              swf.SetDocument( doc );
              swf.ReadFile( path );
            } finally {
              swf.SetDocument( previous );
              if ( dispose ) swf.Dispose();
            }
            // Sets the drawing rect to the media box the Swf import produced, unless no page is
            // current.
            rho_resetRect( doc );
            return;
          case XDataType.MSOffice:
            rho_readMSOffice( doc, path );
            return;
          case XDataType.WordGlue:
            rho_readWordGlue( doc, path );
            return;
          case XDataType.RichTextFormat:
            rho_readRichTextFormat( doc, path );
            return;
          case XDataType.Xps:
            rho_readXps( doc, path, true );
            return;
          case XDataType.XpsAny:
            rho_readXpsAny( doc, path, true );
            return;
          case XDataType.OpenOffice:
            rho_readOpenOffice( doc, path );
            return;
          case XDataType.Svg:
            rho_readSvg( doc, path );
            return;
          case XDataType.Pdf:
            // ReadPdf reports failure as a returned message, not an exception. A non-null message
            // becomes a PdfException, and only a successful read goes on to portfolio unpacking.
            error = doc.ReadPdf( path, m_qx_password, false, this );
            if ( error != null ) throw PdfException.Create( error );
            rho_retrieveInfo( doc );
            return;
          case XDataType.Eps:
            doc.ReadEps( path, null, null, this );
            return;
          case XDataType.BasicImage:
          case XDataType.Tiff:
          case XDataType.PhotoShop:
          case XDataType.Jpeg2000:
          case XDataType.EmfVector:
            // Only path is supplied, so the image is opened from the file unless sniffing already
            // decoded it into image, in which case that decoded image is used.
            rho_readImage( doc, path, null, null, ref image );
            return;
          default:
            // Reached when sniffing returned Default, and for types such as Text, Gdi or Jbig2,
            // which this switch does not handle.
            throw PdfException.Create( "Unsupported or unrecognized data type." );
        }
      } finally {
        image.Dispose();
      }
    }

    /// <summary>
    /// Same dispatch as rho_readFile for an in-memory array. Readers that need a file get a
    /// TempFile named with the configured extension, and the file is deleted when its using block
    /// ends.
    /// </summary>
    private void rho_readData( PdfDocument doc, byte[] data, XDataType type ) {
      m_qx_caption = null;
      if ( data == null ) throw new System.ArgumentNullException( "data", StringTable.Get( -715228961 ) );
      string error;
      IdentifiedImage image = default( IdentifiedImage );
      try {
        if ( type == XDataType.Default ) {
          // skipPath is true and dataIsHeader is false, so the whole array serves both as the
          // magic-number sample and as the image probe input, and no file is opened.
          type = ln_identify( null, data, null, true, false, ref image );
        }
        switch ( type ) {
          case XDataType.SwfVector:
            // Wraps the bytes in a read-only stream and re-enters ln_readStream. That call clears
            // doc again and switches on the configured m_qx_identity, not on the type sniffed
            // here.
            using ( MemoryStream stream = new MemoryStream( data, false ) ) {
              ln_readStream( doc, stream );
              return;
            }
          case XDataType.MSOffice:
            FileUtils.CheckExtension( m_qx_extension, ".doc" );
            using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
              rho_readMSOffice( doc, file.GetPath() );
              return;
            }
          case XDataType.WordGlue:
            FileUtils.CheckExtension( m_qx_extension, StringTable.Get( -715229005 ) );
            using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
              rho_readWordGlue( doc, file.GetPath() );
              return;
            }
          case XDataType.RichTextFormat:
            rho_readRichTextFormatData( doc, data );
            return;
          case XDataType.Xps:
            rho_readXpsData( doc, data, true );
            return;
          case XDataType.XpsAny:
            // XpsAny needs an extension to name the temp file. Without one the read stops with a
            // PdfException before anything is written.
            if ( m_qx_extension == null ) throw PdfException.Create( "Processing MS data encodings either Xps, XpsAny, or Images requires the extension is set." );
            using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
              rho_readXpsAny( doc, file.GetPath(), true );
              return;
            }
          case XDataType.OpenOffice:
            FileUtils.CheckExtension( m_qx_extension, ".oo" );
            using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
              rho_readOpenOffice( doc, file.GetPath() );
              return;
            }
          case XDataType.Svg:
            // With no configured extension, the SVG temp file is named .svgz.
            using ( TempFile file = TempFile.FromData( m_qx_extension ?? ".svgz", data ) ) {
              rho_readSvg( doc, file.GetPath() );
              return;
            }
          case XDataType.Pdf:
            // Uses the configured password; a non-null return is an error message.
            error = doc.ReadPdfData( data, m_qx_password, this );
            if ( error != null ) throw PdfException.Create( error );
            rho_retrieveInfo( doc );
            return;
          case XDataType.Eps:
            doc.ReadEps( null, data, null, this );
            return;
          case XDataType.BasicImage:
          case XDataType.Tiff:
          case XDataType.PhotoShop:
          case XDataType.Jpeg2000:
          case XDataType.EmfVector:
            rho_readImage( doc, null, data, null, ref image );
            return;
          default:
            throw PdfException.Create( "Unsupported or unrecognized data type." );
        }
      } finally {
        image.Dispose();
      }
    }

    /// <summary>
    /// Stream twin of rho_readFile. A non-seekable stream is buffered so sniffing can rewind it,
    /// PDF input is copied into an XBuffer under the document's memory ceiling, and any buffer
    /// created here is disposed in finally.
    /// </summary>
    private void rho_readStream( PdfDocument doc, Stream stream, XDataType type ) {
      m_qx_caption = null;
      if ( stream == null ) throw new System.ArgumentNullException( "stream", StringTable.Get( -715228375 ) );
      XBuffer buffer = null;
      AbcPdfSwf swf;
      byte[] header;
      XBuffer pdfBuffer;
      long available;
      long start;
      long remaining;
      string error;
      PdfDocument previous;
      bool dispose;
      IdentifiedImage image = default( IdentifiedImage );
      try {
        if ( type == XDataType.Default ) {
          // Sniffing must peek and rewind, so a non-seekable stream is first copied into an
          // XBuffer that then stands in for it. The finally block disposes that copy.
          if ( !stream.CanSeek ) {
            buffer = new XBuffer();
            FileUtils.CopyStream( stream, buffer );
            buffer.Position = 0;
            stream = buffer;
          }
          // Takes a header sample from the current position and seeks back, so the chosen reader
          // starts at the stream's original position.
          start = stream.Position;
          available = stream.Length - start;
          header = new byte[( available >= 32 ) ? 321 : ( available <= 0 ) ? 0 : (int)available];
          stream.Read( header, 0, header.Length );
          stream.Position = start;
          // The stream is passed so ln_identify can probe for an image and grow the sample to
          // 100,000 bytes, restoring the position both times.
          type = ln_identify( null, header, stream, true, true, ref image );
        }
        switch ( type ) {
          case XDataType.SwfVector:
            swf = rho_getSwfRenderer( null, true, out dispose );
            previous = swf.GetDocument();
            try {
              doc.Clear();
              swf.SetDocument( doc );
              swf.ReadStream( stream, string.IsNullOrEmpty( m_qx_extension )
                ? null
                : new Uri( UriUtils.EnforceDot( ( ( m_qx_extension[0] == '.' ) ? "file:///folder" : "folder" ) + m_qx_extension ) ).AbsoluteUri );
            } finally {
              swf.SetDocument( previous );
              if ( dispose ) swf.Dispose();
            }
            rho_resetRect( doc );
            return;
          case XDataType.MSOffice:
            FileUtils.CheckExtension( m_qx_extension, ".doc" );
            using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
              rho_readMSOffice( doc, file.GetPath() );
              return;
            }
          case XDataType.WordGlue:
            FileUtils.CheckExtension( m_qx_extension, StringTable.Get( -715229005 ) );
            using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
              rho_readWordGlue( doc, file.GetPath() );
              return;
            }
          case XDataType.RichTextFormat:
            rho_readRichTextFormatStream( doc, stream );
            return;
          case XDataType.Xps:
            rho_readXpsStream( doc, stream, true );
            return;
          case XDataType.XpsAny:
            if ( m_qx_extension == null ) throw PdfException.Create( "Processing MS data encodings either Xps, XpsAny, or Images requires the extension is set." );
            using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
              rho_readXpsAny( doc, file.GetPath(), true );
              return;
            }
          case XDataType.OpenOffice:
            FileUtils.CheckExtension( m_qx_extension, ".oo" );
            using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
              rho_readOpenOffice( doc, file.GetPath() );
              return;
            }
          case XDataType.Svg:
            using ( TempFile file = TempFile.FromStream( m_qx_extension ?? ".svgz", stream ) ) {
              rho_readSvg( doc, file.GetPath() );
              return;
            }
          case XDataType.Pdf:
            // Only a seekable stream can be size-checked before reading. For others,
            // CopyStreamLimited below is given the same memory ceiling.
            if ( stream.CanSeek && stream.Length > doc.MemoryManager.GetMaxMemory() ) throw PdfException.Create( "PDF size exceeds maximum digital memory size for importing. Consider increasing this limit." );
            GC.KeepAlive( doc );
            // An XBuffer, including the copy made earlier for a non-seekable stream, is used as
            // is. Any other stream is copied into a new XBuffer first.
            pdfBuffer = stream as XBuffer;
            if ( pdfBuffer == null ) {
              if ( buffer != null ) buffer.Dispose();
              try {
                // remaining is -1 when the length is unknown, and the capacity hint is then
                // clamped to 0. A seekable stream with 10,000 bytes left gets a 10,000-byte
                // starting capacity.
                remaining = stream.CanSeek ? stream.Length - stream.Position : -1;
                buffer = new XBuffer( Math.Max( 0L, remaining ) );
                FileUtils.CopyStreamLimited( stream, buffer, remaining, doc.MemoryManager.GetMaxMemory() );
                GC.KeepAlive( doc );
                buffer.Position = 0;
              } catch ( PdfException ) {
                throw;
              } catch ( Exception ex ) {
                throw PdfException.Wrap( ex );
              }
              pdfBuffer = buffer;
            }
            // The second argument tells ReadPdfBuffer whether the buffer is the one this method
            // created rather than one passed in by the caller.
            error = doc.ReadPdfBuffer( pdfBuffer, ReferenceEquals( pdfBuffer, buffer ), m_qx_password, this );
            if ( error != null ) throw PdfException.Create( error );
            rho_retrieveInfo( doc );
            return;
          case XDataType.Eps:
            doc.ReadEps( null, null, stream, this );
            return;
          case XDataType.BasicImage:
          case XDataType.Tiff:
          case XDataType.PhotoShop:
          case XDataType.Jpeg2000:
          case XDataType.EmfVector:
            rho_readImage( doc, null, null, stream, ref image );
            return;
          default:
            throw PdfException.Create( "Unsupported or unrecognized data type." );
        }
      } finally {
        image.Dispose();
        // Disposes whichever buffer this method created, whether the sniffing copy or the PDF
        // copy.
        if ( buffer != null ) buffer.Dispose();
      }
    }

    /// <summary>
    /// Runs after a PDF read. If unpacking is enabled and the root info names an embedded file, the
    /// document is replaced by that file's content. An empty or missing name leaves the PDF as
    /// read.
    /// </summary>
    private void rho_retrieveInfo( PdfDocument doc ) {
      if ( ln_getUnpackPortfolio() ) {
        string name = doc.GetInfo( doc.GetRootId(), StringTable.Get( -715228192 ) );
        if ( string.IsNullOrEmpty( name ) ) return;
        IDictionary<string, Objects.FileSpecification> files = doc.GetObjectSoup().GetCatalog().GetEmbeddedFiles();
        Objects.FileSpecification file = null;
        // When the named entry is missing, the entry whose key sorts first is used; for keys
        // "b.pdf" and "a.pdf" that is "a.pdf". With no embedded files at all, the document becomes
        // a single blank page.
        if ( !files.TryGetValue( name, out file ) ) {
          List<KeyValuePair<string, Objects.FileSpecification>> sorted = new List<KeyValuePair<string, Objects.FileSpecification>>( files );
          sorted.Sort( ( first, second ) => first.Key.CompareTo( second.Key ) );
          if ( sorted.Count == 0 ) {
            doc.Clear();
            doc.SetPage( doc.AddPage() );
            return;
          }
          file = sorted[0].Value;
        }
        // An entry without data is an error; the code does not fall back to the outer PDF.
        if ( !file.GetEmbeddedFile().HasData() ) throw PdfException.Create( "Document contains no embedded files." );
        try {
          // Reads with these same options, so a portfolio inside the embedded file is unpacked
          // again. Any failure, a PdfException included, is rethrown as a new PdfException
          // carrying the original as its inner exception.
          doc.ReadData( file.GetEmbeddedFile().GetData(), this );
        } catch ( Exception ex ) {
          throw PdfException.Create( "Error loading embedded data from PDF.", ex );
        }
      }
    }

    /// <summary>
    /// Builds an AbcDoc descriptor for ln_render instead of loading into a caller's document.
    /// Default and image-like formats go through AbcDoc.ReadFile, and Swf and Xps read only
    /// metadata. Office, WordGlue, RTF, OpenOffice, SVG and PDF are fully converted into a private
    /// PdfDocument held by the descriptor.
    /// </summary>
    internal AbcDoc ln_readFileDoc( string path ) {
      // Null is rejected up front only for explicit formats. With Default, the path goes straight
      // to AbcDoc.ReadFile.
      if ( m_qx_identity != XDataType.Default && path == null ) throw new System.ArgumentNullException( "contentType", StringTable.Get( -715229167 ) );
      XDataType type = m_qx_identity;
      AbcDoc result;
      switch ( type ) {
        case XDataType.SwfVector:
          // A provider of the wrong type is rejected before the file is opened.
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfSwf ) ) throw PdfException.Create( "Only AbcPdfSwf image provider can be used when importing Swf." );
          using ( FileStream stream = new FileStream( path, FileMode.Open, FileAccess.Read ) ) {
            // Only the header is parsed here. ln_render reads the file again by Path, which is why
            // Path is stored and the stream can be closed.
            AbcDoc swfDoc = rho_readSwfStream( stream );
            swfDoc.Path = path;
            result = swfDoc;
          }
          break;
        case XDataType.Xps:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfXps ) ) throw PdfException.Create( "Only AbcPdfXps image provider can be used when importing Xps." );
          return rho_readXpsFile( path );
        case XDataType.XpsAny:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfXps ) ) throw PdfException.Create( StringTable.Get( -715228468 ) );
          return rho_readXpsAnyFile( path );
        case XDataType.MSOffice:
          return rho_readOfficeFile( path );
        case XDataType.WordGlue:
          return rho_readWordGlueFile( path );
        case XDataType.RichTextFormat:
          // The RTF is converted into a new PdfDocument, which rho_retrieveDoc then wraps at 72
          // dpi with its page count and media box size.
          return rho_retrieveDoc( rho_readRichTextFormat( new PdfDocument(), path ) );
        case XDataType.OpenOffice:
          return rho_readOpenOfficeFile( path );
        case XDataType.Svg:
          return rho_readSvgFile( path );
        case XDataType.Pdf:
          return rho_readPdfFileDoc( path, false );
        case XDataType.Default:
        case XDataType.Eps:
        case XDataType.BasicImage:
        case XDataType.Tiff:
        case XDataType.QuickTimeGraphics:
        case XDataType.Gdi:
        case XDataType.Jbig2:
        case XDataType.PhotoShop:
        case XDataType.DigitalNative:
        case XDataType.ImageMagick:
        case XDataType.QuickTimeMovie:
        case XDataType.Wic:
        case XDataType.FlashPix:
        case XDataType.Jpeg2000:
        case XDataType.EmfVector:
          // Default and image types are opened by AbcDoc itself, with this instance attached as
          // Options for later drawing.
          AbcDoc imageDoc = new AbcDoc();
          imageDoc.ReadFile( path, this );
          imageDoc.Options = this;
          return imageDoc;
        case XDataType.Text:
          // Text is read in full from the file and laid out by rho_importTextStream.
          using ( FileStream stream = File.Open( path, FileMode.Open, FileAccess.Read ) ) {
            result = rho_importTextStream( stream );
          }
          break;
        default:
          throw PdfException.Create( "Unsupported or unrecognized data type." );
      }
      return result;
    }

    /// <summary>
    /// Byte-array twin of ln_readFileDoc. Formats that need a file get a TempFile. Where the
    /// descriptor must read it again later (Xps, XpsAny, PDF), the file is released to the
    /// descriptor instead of being deleted.
    /// </summary>
    internal AbcDoc ln_readDataDoc( byte[] data ) {
      if ( m_qx_identity != XDataType.Default && data == null ) throw new System.ArgumentNullException( "data", StringTable.Get( -715228961 ) );
      AbcDoc result;
      MemoryStream stream;
      switch ( m_qx_identity ) {
        case XDataType.SwfVector:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfSwf ) ) throw PdfException.Create( "Only AbcPdfSwf image provider can be used when importing Swf." );
          // This MemoryStream becomes the descriptor's Stream for ln_render, so it is disposed
          // here only when header parsing fails.
          stream = new MemoryStream( data, false );
          AbcDoc swfDoc;
          try {
            swfDoc = rho_readSwfStream( stream );
          } catch {
            stream.Dispose();
            throw;
          }
          swfDoc.Stream = stream;
          return swfDoc;
        case XDataType.Xps:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfXps ) ) throw PdfException.Create( "Only AbcPdfXps image provider can be used when importing Xps." );
          using ( TempFile file = TempFile.FromData( ".xps", data ) ) {
            AbcDoc xpsDoc = rho_readXpsFile( file.GetPath() );
            // Release takes the file out of the using block's cleanup, and DeleteOnDispose makes
            // the descriptor delete it later, because ln_render opens this path again.
            xpsDoc.Path = file.Release();
            xpsDoc.DeleteOnDispose = true;
            result = xpsDoc;
          }
          break;
        case XDataType.XpsAny:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfXps ) ) throw PdfException.Create( StringTable.Get( -715228468 ) );
          if ( m_qx_extension == null ) throw PdfException.Create( "Processing MS data encodings either Xps, XpsAny, or Images requires the extension is set." );
          using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
            result = rho_readXpsAnyFile( file.GetPath() );
            // The temp file is released only if the descriptor still points at it. When the input
            // was converted to a separate XPS file, that file has its own cleanup and this temp
            // file is deleted when the using block ends.
            if ( result.Path == file.GetPath() ) {
              result.Path = file.Release();
              result.DeleteOnDispose = true;
            }
          }
          break;
        case XDataType.MSOffice:
          FileUtils.CheckExtension( m_qx_extension, ".doc" );
          using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
            // These formats are fully converted into a PdfDocument while the temp file exists, so
            // the file is not needed after the call returns.
            result = rho_readOfficeFile( file.GetPath() );
          }
          break;
        case XDataType.WordGlue:
          FileUtils.CheckExtension( m_qx_extension, StringTable.Get( -715229005 ) );
          using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
            result = rho_readWordGlueFile( file.GetPath() );
          }
          break;
        case XDataType.RichTextFormat:
          return rho_retrieveDoc( rho_readRichTextFormatData( new PdfDocument(), data ) );
        case XDataType.OpenOffice:
          FileUtils.CheckExtension( m_qx_extension, ".oo" );
          using ( TempFile file = TempFile.FromData( m_qx_extension, data ) ) {
            result = rho_readOpenOfficeFile( file.GetPath() );
          }
          break;
        case XDataType.Svg:
          using ( TempFile file = TempFile.FromData( m_qx_extension ?? ".svgz", data ) ) {
            result = rho_readSvgFile( file.GetPath() );
          }
          break;
        case XDataType.Pdf:
          using ( TempFile file = TempFile.FromData( ".pdf", data ) ) {
            // Released at once and passed with temporary=true. rho_readPdfFileDoc deletes the file
            // if reading fails and otherwise attaches it to the document with SetTempFile.
            result = rho_readPdfFileDoc( file.Release(), true );
          }
          break;
        case XDataType.Default:
        case XDataType.Eps:
        case XDataType.BasicImage:
        case XDataType.Tiff:
        case XDataType.QuickTimeGraphics:
        case XDataType.Gdi:
        case XDataType.Jbig2:
        case XDataType.PhotoShop:
        case XDataType.DigitalNative:
        case XDataType.ImageMagick:
        case XDataType.QuickTimeMovie:
        case XDataType.Wic:
        case XDataType.FlashPix:
        case XDataType.Jpeg2000:
        case XDataType.EmfVector:
          AbcDoc imageDoc = new AbcDoc();
          imageDoc.ReadData( data, this );
          imageDoc.Options = this;
          return imageDoc;
        case XDataType.Text:
          return rho_importTextData( data );
        default:
          throw PdfException.Create( "Unsupported or unrecognized data type." );
      }
      return result;
    }

    /// <summary>
    /// Stream twin of ln_readFileDoc. For Swf the descriptor keeps the caller's own stream, which
    /// ln_render reads again, so that stream must stay open until rendering is done.
    /// </summary>
    internal AbcDoc ln_readStreamDoc( Stream stream ) {
      if ( m_qx_identity != XDataType.Default && stream == null ) throw new System.ArgumentNullException( "stream", StringTable.Get( -715228375 ) );
      AbcDoc result;
      switch ( m_qx_identity ) {
        case XDataType.SwfVector:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfSwf ) ) throw PdfException.Create( "Only AbcPdfSwf image provider can be used when importing Swf." );
          AbcDoc swfDoc = rho_readSwfStream( stream );
          swfDoc.Stream = stream;
          return swfDoc;
        case XDataType.Xps:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfXps ) ) throw PdfException.Create( "Only AbcPdfXps image provider can be used when importing Xps." );
          using ( TempFile file = TempFile.FromStream( ".xps", stream ) ) {
            AbcDoc xpsDoc = rho_readXpsFile( file.GetPath() );
            xpsDoc.Path = file.Release();
            xpsDoc.DeleteOnDispose = true;
            result = xpsDoc;
          }
          break;
        case XDataType.XpsAny:
          if ( m_qx_imageProvider != null && !( m_qx_imageProvider is AbcPdfXps ) ) throw PdfException.Create( StringTable.Get( -715228468 ) );
          if ( m_qx_extension == null ) throw PdfException.Create( "Processing MS data encodings either Xps, XpsAny, or Images requires the extension is set." );
          // Same release rule as the byte path: only a temp file the descriptor still points at is
          // handed over.
          using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
            result = rho_readXpsAnyFile( file.GetPath() );
            if ( result.Path == file.GetPath() ) {
              result.Path = file.Release();
              result.DeleteOnDispose = true;
            }
          }
          break;
        case XDataType.MSOffice:
          FileUtils.CheckExtension( m_qx_extension, ".doc" );
          using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
            result = rho_readOfficeFile( file.GetPath() );
          }
          break;
        case XDataType.WordGlue:
          FileUtils.CheckExtension( m_qx_extension, StringTable.Get( -715229005 ) );
          using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
            result = rho_readWordGlueFile( file.GetPath() );
          }
          break;
        case XDataType.RichTextFormat:
          return rho_retrieveDoc( rho_readRichTextFormatStream( new PdfDocument(), stream ) );
        case XDataType.OpenOffice:
          FileUtils.CheckExtension( m_qx_extension, ".oo" );
          using ( TempFile file = TempFile.FromStream( m_qx_extension, stream ) ) {
            result = rho_readOpenOfficeFile( file.GetPath() );
          }
          break;
        case XDataType.Svg:
          using ( TempFile file = TempFile.FromStream( m_qx_extension ?? ".svgz", stream ) ) {
            result = rho_readSvgFile( file.GetPath() );
          }
          break;
        case XDataType.Pdf:
          // As in the byte path, the copied PDF is released and marked temporary so the document
          // takes over its deletion.
          using ( TempFile file = TempFile.FromStream( ".pdf", stream ) ) {
            result = rho_readPdfFileDoc( file.Release(), true );
          }
          break;
        case XDataType.Default:
        case XDataType.Eps:
        case XDataType.BasicImage:
        case XDataType.Tiff:
        case XDataType.QuickTimeGraphics:
        case XDataType.Gdi:
        case XDataType.Jbig2:
        case XDataType.PhotoShop:
        case XDataType.DigitalNative:
        case XDataType.ImageMagick:
        case XDataType.QuickTimeMovie:
        case XDataType.Wic:
        case XDataType.FlashPix:
        case XDataType.Jpeg2000:
        case XDataType.EmfVector:
          AbcDoc imageDoc = new AbcDoc();
          imageDoc.ReadStream( stream, this, false );
          imageDoc.Options = this;
          return imageDoc;
        case XDataType.Text:
          return rho_importTextStream( stream );
        default:
          throw PdfException.Create( "Unsupported or unrecognized data type." );
      }
      return result;
    }

    /// <summary>
    /// True for Default, Eps and the image-like types. This is the same set that ln_render draws
    /// with AddImageObject and that the *Doc methods open through AbcDoc.
    /// </summary>
    internal bool ln_hasOpenType() {
      return m_qx_identity == XDataType.Eps || m_qx_identity == XDataType.Default || m_qx_identity == XDataType.BasicImage || m_qx_identity == XDataType.Tiff || m_qx_identity == XDataType.QuickTimeGraphics || m_qx_identity == XDataType.Gdi || m_qx_identity == XDataType.Jbig2 || m_qx_identity == XDataType.PhotoShop || m_qx_identity == XDataType.DigitalNative || m_qx_identity == XDataType.ImageMagick || m_qx_identity == XDataType.QuickTimeMovie || m_qx_identity == XDataType.Wic || m_qx_identity == XDataType.FlashPix || m_qx_identity == XDataType.Jpeg2000 || m_qx_identity == XDataType.EmfVector;
    }

    /// <summary>
    /// Draws a descriptor from an ln_read*Doc method into doc according to the configured format
    /// and returns the id of the drawn object. For Xps and XpsAny the id stays 0. The CAPTION info
    /// of that id becomes the caption, with an empty string stored as null.
    /// </summary>
    internal int ln_render( PdfDocument doc, AbcDoc image, bool firstOption, bool secondOption ) {
      int result = 0;
      AbcPdfSwf swf;
      int[] pages;
      PdfPage page;
      XDataType type = m_qx_identity;
      switch ( type ) {
        case XDataType.Default:
        case XDataType.Eps:
        case XDataType.BasicImage:
        case XDataType.Tiff:
        case XDataType.QuickTimeGraphics:
        case XDataType.Gdi:
        case XDataType.Jbig2:
        case XDataType.PhotoShop:
        case XDataType.DigitalNative:
        case XDataType.ImageMagick:
        case XDataType.QuickTimeMovie:
        case XDataType.Wic:
        case XDataType.FlashPix:
        case XDataType.Jpeg2000:
        case XDataType.EmfVector:
          result = doc.AddImageObject( image, firstOption, secondOption );
          break;
        case XDataType.SwfVector:
          // rho_getSwfRenderer's processed handler writes the id of the drawn multi-frame image
          // into pages[0], which this method returns as the result.
          pages = new int[1];
          PdfDocument previous;
          bool dispose;
          // fit=false, so the frame is drawn into the current rect without trimming the media box.
          swf = rho_getSwfRenderer( pages, false, out dispose );
          previous = swf.GetDocument();
          try {
            swf.SetDocument( doc );
            // Descriptors from the file path carry Path. Byte and stream descriptors carry Stream
            // instead, read with the same extension-based base URI as rho_readStream.
            if ( image.Path != null )
              swf.ReadFile( image.Path );
            else
              swf.ReadStream( image.Stream, string.IsNullOrEmpty( m_qx_extension ) ? null : new Uri( UriUtils.EnforceDot( ( ( m_qx_extension[0] == '.' ) ? "file:///folder" : "folder" ) + m_qx_extension ) ).AbsoluteUri );
          } finally {
            swf.SetDocument( previous );
            if ( dispose ) swf.Dispose();
          }
          result = pages[0];
          break;
        case XDataType.Xps:
          // clear=false keeps existing content. A frame index of 1 or more makes
          // rho_getDocumentXps map the first processed page to that page and drop the others.
          rho_processXps( doc, image.Path, false, image.GetFrameIndex() );
          break;
        case XDataType.XpsAny:
          rho_processXpsAny( doc, image.Path, false, image.GetFrameIndex() );
          break;
        case XDataType.OpenOffice:
        case XDataType.Pdf:
        case XDataType.Svg:
        case XDataType.MSOffice:
        case XDataType.WordGlue:
        case XDataType.RichTextFormat:
          if ( image.Doc == null ) throw PdfException.Create( "A document AbcPdfDoc must be passed when drawing this format." );
          if ( image.Doc != null ) {
            // Refreshes the source's form fields and prepares the annotations on its current page
            // before that page is drawn into doc.
            image.Doc.GetForm().Refresh();
            page = image.Doc.GetObjectSoup()[image.Doc.GetPage()] as PdfPage;
            if ( page != null ) {
              foreach ( Objects.Annotation annotation in page.GetAnnotations() ) {
                annotation.Prepare();
              }
            }
          }
          // Only PDF sources pass their own rect to AddImageDoc; the other converted formats pass
          // null.
          result = doc.AddImageDoc( image.Doc, image.GetFrameIndex(), ( m_qx_identity == XDataType.Pdf ) ? image.Doc.GetRect() : null );
          break;
        case XDataType.Text:
          if ( image.Doc == null ) throw PdfException.Create( "A document AbcPdfDoc must be passed when drawing this format." );
          // Passes the rect that rho_importTextData reset to the first page's text area.
          result = doc.AddImageDoc( image.Doc, image.GetFrameIndex(), image.Doc.GetRect() );
          break;
        default:
          throw PdfException.Create( "Unsupported or unrecognized data type." );
      }
      m_qx_caption = doc.GetInfo( result, "CAPTION" );
      // GetInfo gives an empty string when there is no caption, so that case is stored as null to
      // match the cleared state.
      if ( m_qx_caption == string.Empty ) m_qx_caption = null;
      return result;
    }

    /// <summary>
    /// Rewinds to the start, which needs a seekable stream unless it is already at 0, and parses
    /// only the Swf header. Frame count becomes the page count. The frame rate and frame bounds are
    /// copied, with a fixed resolution of 1920 on both axes.
    /// </summary>
    private AbcDoc rho_readSwfStream( Stream stream ) {
      if ( stream.Position != 0 ) stream.Seek( 0, SeekOrigin.Begin );
      FlashEngine.SwfHeader header = default( FlashEngine.SwfHeader );
      FlashEngine.SwfReader reader = new FlashEngine.SwfReader( stream, true );
      try {
        int size;
        string error = reader.ReadFullHeader( ref header, out size );
        // The header reader returns an error message instead of throwing; the finally block
        // disposes the reader either way.
        if ( error != null ) throw PdfException.Create( error );
      } finally {
        ( (IDisposable)reader ).Dispose();
      }
      return new AbcDoc {
        Options = this,
        PageCount = header.FrameCount,
        FrameRate = header.FrameRate.Float,
        Width = header.FrameBounds.Width,
        Height = header.FrameBounds.Height,
        XResolution = 1920d,
        YResolution = 1920d
      };
    }

    /// <summary>
    /// Collects XPS metadata without keeping a rendered document. The processing handler records
    /// document and page frame counts and the first page's size at 96 dpi, then cancels once page
    /// content is reached. The scratch PdfDocument and renderer are always disposed, and on failure
    /// the partial result is disposed too.
    /// </summary>
    private AbcDoc rho_readXpsFile( string path ) {
      AbcDoc result = null;
      PdfDocument doc = null;
      AbcPdfXps xps = null;
      try {
        xps = new AbcPdfXps();
        xps.SetIsolation( m_qx_isolateFdf ? AbcPdfXps.Isolation.Full : AbcPdfXps.Isolation.None );
        xps.AddProcessingHandler( new ProcessingEventHandler( ( sender, args ) => {
          int? value;
          switch ( args.GetInfo().GetProcessingType() ) {
            case ProcessingType.Document:
              value = args.GetInfo().GetDocumentFrameCount();
              result.DocumentFrames = value.GetValueOrDefault();
              value = args.GetInfo().GetDocumentIndex();
              if ( value.HasValue && value.Value > 1 ) args.GetInfo().SetDocumentIndex( null );
              break;
            case ProcessingType.Page:
              value = args.GetInfo().GetPageFrameCount();
              result.PageFrames = value.GetValueOrDefault();
              value = args.GetInfo().GetPageIndex();
              if ( value.HasValue && value.Value > 1 ) args.GetInfo().SetPageIndex( null );
              break;
            case ProcessingType.PageContent:
              result.Width = args.GetInfo().GetWidth().GetValueOrDefault();
              result.Height = args.GetInfo().GetHeight().GetValueOrDefault();
              result.XResolution = 96d;
              result.YResolution = 96d;
              args.Cancel = true;
              break;
          }
        } ) );
        doc = new PdfDocument();
        // Must be assigned before ReadXps, because the handler captured above writes into result.
        result = new AbcDoc();
        xps.ReadXps( doc, path );
      } catch {
        if ( result != null ) result.Dispose();
        throw;
      } finally {
        if ( xps != null ) xps.Dispose();
        if ( doc != null ) doc.Dispose();
      }
      result.Options = this;
      result.Path = path;
      return result;
    }

    private AbcDoc rho_readXpsAnyFile( string path ) {
      // Real XPS files are read directly; anything else is first converted to XPS.
      if ( StringUtils.HasExtension( path, new string[] { ".xps", ".oxps" } ) ) {
        return rho_readXpsFile( path );
      }
      // Conversion is bounded by the timeout, so a zero or negative value is refused.
      if ( m_qx_timeout <= 0 ) throw PdfException.Create( "Importing MSOffice format documents requires the timeout to be non zero." );
      PdfDocument doc = null;
      TempFile file = new TempFile( ".xps" );
      try {
        doc = new PdfDocument();
        // Converts the source into the temp XPS file within the timeout, using the password and
        // foreground-text setting. doc only supplies its MemoryManager, and KeepAlive keeps it
        // alive until the conversion returns.
        ImportUtils.ConvertToXps( doc.MemoryManager, m_qx_timeout, path, file.GetPath(), "MSOffice", m_qx_password, m_qx_hideForegroundText );
        GC.KeepAlive( doc );
        AbcDoc result = rho_readXpsFile( file.GetPath() );
        // The converted file's path moves to the descriptor, which deletes it on dispose.
        // Disposing the TempFile in finally therefore no longer removes it.
        result.Path = file.Release();
        result.DeleteOnDispose = true;
        return result;
      } finally {
        file.Dispose();
        if ( doc != null ) doc.Dispose();
      }
    }

    private AbcDoc rho_readOpenOfficeFile( string path ) {
      // OpenOffice conversion also needs a positive timeout.
      if ( m_qx_timeout <= 0 ) throw PdfException.Create( "Importing MSOffice format documents requires the timeout to be non zero." );
      PdfDocument doc = new PdfDocument();
      rho_readOpenOffice( doc, path );
      return rho_retrieveDoc( doc );
    }

    private AbcDoc rho_readSvgFile( string path ) {
      PdfDocument doc = new PdfDocument();
      rho_readSvg( doc, path );
      return rho_retrieveDoc( doc );
    }

    private AbcDoc rho_readOfficeFile( string path ) {
      PdfDocument doc = new PdfDocument();
      rho_readMSOffice( doc, path );
      return rho_retrieveDoc( doc );
    }

    private AbcDoc rho_readWordGlueFile( string path ) {
      PdfDocument doc = new PdfDocument();
      rho_readWordGlue( doc, path );
      return rho_retrieveDoc( doc );
    }

    /// <summary>
    /// Loads a PDF into a private document for a descriptor. temporary marks a copy this class
    /// made, which is deleted on failure or attached to the document on success.
    /// </summary>
    private AbcDoc rho_readPdfFileDoc( string path, bool temporary ) {
      PdfDocument doc = null;
      try {
        doc = new PdfDocument();
        // Fresh options carry only the format and password. This instance's other settings are not
        // applied, while the fresh defaults are, for example portfolio unpacking switched on.
        XReadOptions options = new XReadOptions();
        try {
          options.ln_setFormat( XDataType.Pdf );
          options.ln_setPassword( m_qx_password );
          doc.ReadFile( path, options );
        } finally {
          ( (IDisposable)options ).Dispose();
        }
      } catch {
        if ( temporary && File.Exists( path ) ) File.Delete( path );
        if ( doc != null ) doc.Dispose();
        throw;
      }
      if ( temporary ) doc.SetTempFile( path );
      return rho_retrieveDoc( doc );
    }

    /// <summary>
    /// Wraps a loaded document as a descriptor at 72 dpi, so Width and Height are the media box in
    /// points; a 612 by 792 box gives Width 612 and Height 792.
    /// </summary>
    internal AbcDoc rho_retrieveDoc( PdfDocument doc ) {
      AbcDoc result = new AbcDoc { PageCount = doc.GetPageCount() };
      XRectangle box = doc.GetMediaBox().GetRectangle();
      result.Width = box.GetWidth();
      result.Height = box.GetHeight();
      result.XResolution = 72d;
      result.YResolution = 72d;
      result.Doc = doc;
      result.Options = this;
      return result;
    }

    private AbcDoc rho_importTextStream( Stream stream ) {
      // The array is sized from stream.Length, so the stream must be seekable. ReadAtLeast with
      // false returns without throwing if the stream ends early.
      byte[] data = new byte[stream.Length];
      stream.ReadAtLeast( data, data.Length, false );
      return rho_importTextData( data );
    }

    /// <summary>
    /// Lays the text out over as many pages as it needs. The descriptor records every page's text
    /// rect, the widest width and tallest height among them, and a document left on page 1 with its
    /// first rect selected.
    /// </summary>
    private AbcDoc rho_importTextData( byte[] data ) {
      System.Text.Encoding encoding = StringUtils.DetectEncoding( data );
      PdfDocument doc;
      AbcDoc result;
      int id, font;
      double width, height;
      string text = encoding.GetString( data );
      doc = new PdfDocument();
      if ( m_qx_textStyle != null ) {
        doc.GetTextStyle().SetStyle( m_qx_textStyle.GetStyle() );
      } else {
        doc.GetTextStyle().SetSize( 1d );
      }
      font = 0;
      string fontName = m_qx_fallbackFontFamily ?? StringTable.Get( -715227836 );
      // Code page 1252 text gets a Latin font. Anything else gets a Unicode font with the extra
      // flags. If AddFont returns 0, the document's current font is kept.
      if ( encoding.CodePage == 1252 ) {
        font = doc.AddFont( fontName, LanguageType.Latin );
      } else {
        font = doc.AddFont( fontName, LanguageType.Unicode, false, true );
      }
      if ( font > 0 ) doc.SetFont( font );
      id = doc.AddText( text );
      // AddText returns 0 or less when nothing was placed, for example with empty input, and that
      // case is an error.
      if ( id <= 0 ) throw PdfException.Create( "No text found to import." );
      result = new AbcDoc();
      doc.GetRect().SetString( doc.GetInfo( id, StringTable.Get( -715227852 ) ) );
      result.Rects.Add( doc.GetRect().GetString() );
      width = doc.GetRect().GetWidth();
      height = doc.GetRect().GetHeight();
      // Each chained call adds a new page and continues the overflow from the previous text
      // object. Width and height keep the maximum seen, so rects of 500x700 then 520x650 give 520
      // by 700.
      while ( doc.IsChainable( id ) ) {
        doc.SetPage( doc.AddPage() );
        id = doc.AddTextChained( text, id );
        doc.GetRect().SetString( doc.GetInfo( id, StringTable.Get( -715227852 ) ) );
        result.Rects.Add( doc.GetRect().GetString() );
        if ( doc.GetRect().GetWidth() > width ) {
          width = doc.GetRect().GetWidth();
        }
        if ( doc.GetRect().GetHeight() > height ) {
          height = doc.GetRect().GetHeight();
        }
      }
      // Rendering later starts from page 1 and its first rect, not from the last page the loop
      // added.
      doc.SetPageNumber( 1 );
      doc.GetRect().SetString( result.Rects[0] );
      result.PageCount = doc.GetPageCount();
      result.PageNumber = 1;
      result.Width = width;
      result.Height = height;
      result.XResolution = 72d;
      result.YResolution = 72d;
      result.Doc = doc;
      result.Options = this;
      // Bounds and box become the text size as a "WxH" string, for example "520x700".
      result.GetBounds().SetString( string.Format( "{0}x{1}", width, height ) );
      result.GetBox().SetString( result.GetBounds().GetString() );
      return result;
    }

    private static void rho_resetRect( PdfDocument doc ) {
      // Page 0 means no current page, so there is no media box to copy.
      if ( doc.GetPage() == 0 ) return;
      doc.GetRect().SetRect( doc.GetMediaBox() );
    }

    /// <summary>
    /// Returns the configured Swf provider (dispose false) or a new renderer (dispose true). The
    /// new renderer carries the timeout, a memory limit for multi-frame images, optional
    /// aspect-ratio fitting, and a handler that writes the drawn object's id into pages[0].
    /// </summary>
    private AbcPdfSwf rho_getSwfRenderer( int[] pages, bool fit, out bool dispose ) {
      if ( m_qx_imageProvider != null ) {
        AbcPdfSwf provider = m_qx_imageProvider as AbcPdfSwf;
        if ( provider == null ) throw PdfException.Create( "Only AbcPdfSwf image provider can be used when importing Swf." );
        dispose = false;
        return provider;
      }
      long memory = Math.Max( 1L, m_qx_maxSwfMemory );
      AbcPdfSwf swf = new AbcPdfSwf();
      // Milliseconds to ticks: with the 60,000 default this is 600,000,000 ticks, 60 seconds.
      swf.SetTimeout( TimeSpan.FromTicks( m_qx_timeout * 10000L ) );
      swf.AddProcessingHandler( new ProcessingEventHandler( ( sender, args ) => {
        if ( args.GetInfo().GetProcessingType() != ProcessingType.MultiFrameImage ) return;
        // Only frames that report a memory limit have it replaced and are tagged as multi-frame
        // images; all other events pass through untouched.
        if ( !args.GetInfo().GetMemoryLimit().HasValue ) return;
        args.GetInfo().SetMemoryLimit( memory );
        args.SetTag( ProcessingType.MultiFrameImage );
        if ( !fit ) return;
        AbcPdfSwf renderer = sender as AbcPdfSwf;
        XRectangle rect = renderer.GetDocument().GetRect().GetRectangle();
        XRectangle mediaBox = renderer.GetDocument().GetMediaBox().GetRectangle();
        // A configured page size overrides both rects before fitting.
        if ( m_qx_pageSize != null ) {
          string units = m_qx_pageSize.GetRectangle().GetString();
          rect.SetString( units );
          mediaBox.SetString( units );
        }
        double frameWidth = args.GetInfo().GetWidth().Value;
        double frameHeight = args.GetInfo().GetHeight().Value;
        // Cross-multiplies to compare aspect ratios without dividing. For a 612x792 box and a
        // 400x300 frame, 792×400 = 316,800 exceeds 612×300 = 183,600, so the height shrinks to
        // 183,600/400 = 459. A 800x400 box with the same frame shrinks its width to 160,000/300 ≈
        // 533.3. Equal ratios change nothing.
        double widthByHeight = mediaBox.GetWidth() * frameHeight;
        double heightByWidth = mediaBox.GetHeight() * frameWidth;
        if ( heightByWidth > widthByHeight ) {
          double newHeight = widthByHeight / frameWidth;
          mediaBox.SetHeight( newHeight );
          // The drawing rect is clipped only when it is larger than the new size.
          if ( rect.GetHeight() > newHeight ) rect.SetHeight( newHeight );
        } else if ( heightByWidth < widthByHeight ) {
          double newWidth = heightByWidth / frameHeight;
          mediaBox.SetWidth( newWidth );
          if ( rect.GetWidth() > newWidth ) rect.SetWidth( newWidth );
        }
      } ) );
      swf.AddProcessedHandler( new ProcessedEventHandler( ( sender, args ) => {
        object kind = args.GetInfoType();
        // pages is null or empty when ln_render is not the caller, so only that call site receives
        // the id.
        if ( args.IsSuccessful() && kind is ProcessingType && (ProcessingType)kind == ProcessingType.MultiFrameImage && args.GetObject() != null && pages != null && pages.Length != 0 ) {
          pages[0] = args.GetObject().GetId();
        }
      } ) );
      dispose = true;
      return swf;
    }

    /// <summary>
    /// Returns the configured Xps provider (dispose false) or a new renderer with isolation from
    /// the options. When page is 1 or more, the processing handler redirects the first page event
    /// to that page and clears the index of later ones. Pages with many content streams are
    /// compressed after processing.
    /// </summary>
    private AbcPdfXps rho_getDocumentXps( int page, out bool dispose ) {
      if ( m_qx_imageProvider != null ) {
        AbcPdfXps provider = m_qx_imageProvider as AbcPdfXps;
        if ( provider == null ) throw PdfException.Create( "Only AbcPdfXps image provider can be used when importing Xps." );
        dispose = false;
        return provider;
      }
      AbcPdfXps xps = new AbcPdfXps();
      xps.SetIsolation( m_qx_isolateFdf ? AbcPdfXps.Isolation.Full : AbcPdfXps.Isolation.None );
      xps.AddProcessingHandler( new ProcessingEventHandler( ( sender, args ) => {
        if ( page >= 1 && args.GetInfo().GetProcessingType() == ProcessingType.Page ) {
          int? index = args.GetInfo().GetPageIndex();
          if ( index.Value == 1 ) {
            args.GetInfo().SetPageIndex( page );
          } else {
            args.GetInfo().SetPageIndex( null );
          }
        }
        args.SetTag( args.GetInfo().GetProcessingType() );
      } ) );
      xps.AddProcessedHandler( new ProcessedEventHandler( ( sender, args ) => {
        object kind = args.GetInfoType();
        if ( kind is ProcessingType && (ProcessingType)kind == ProcessingType.Page ) {
          PageObject pageObject = args.GetObject() as PageObject;
          // Pages that end up with more than 64 content streams are compressed once processed.
          if ( pageObject != null && pageObject.GetStreamCount() > 64 ) {
            pageObject.Compress();
          }
        }
      } ) );
      dispose = true;
      return xps;
    }

    private void rho_readXps( PdfDocument doc, string path, bool clear ) {
      rho_processXps( doc, path, clear, -1 );
    }

    private void rho_readXpsStream( PdfDocument doc, Stream stream, bool clear ) {
      using ( TempFile file = TempFile.FromStream( ".xps", stream ) ) {
        rho_readXps( doc, file.GetPath(), true );
      }
    }

    private void rho_readXpsData( PdfDocument doc, byte[] data, bool clear ) {
      using ( TempFile file = TempFile.FromData( ".xps", data ) ) {
        rho_readXps( doc, file.GetPath(), true );
      }
    }

    /// <summary>
    /// Reads an XPS file through the renderer chosen by rho_getDocumentXps. With no specific page
    /// (page below 1), the document is left on page 1. The rect is then reset to the media box.
    /// </summary>
    private void rho_processXps( PdfDocument doc, string path, bool clear, int page ) {
      if ( path == null ) throw new System.ArgumentNullException( StringTable.Get( -715490041 ), StringTable.Get( -715229167 ) );
      bool dispose;
      AbcPdfXps xps = rho_getDocumentXps( page, out dispose );
      try {
        if ( clear ) doc.Clear();
        xps.ReadXps( doc, path );
      } finally {
        if ( dispose ) xps.Dispose();
      }
      if ( page < 1 ) doc.SetPageNumber( 1 );
      rho_resetRect( doc );
    }

    private void rho_readXpsAny( PdfDocument doc, string path, bool clear ) {
      rho_processXpsAny( doc, path, clear, -1 );
    }

    /// <summary>
    /// Like rho_processXps but calls ReadAny, which converts non-XPS input within the timeout.
    /// </summary>
    private void rho_processXpsAny( PdfDocument doc, string path, bool clear, int page ) {
      if ( path == null ) throw new System.ArgumentNullException( StringTable.Get( -715490032 ), StringTable.Get( -715229167 ) );
      bool dispose;
      AbcPdfXps xps = rho_getDocumentXps( page, out dispose );
      // The provider's own password is saved and restored in finally. The options password is used
      // only when the provider has none, and a shared provider never keeps it.
      string password = xps.GetPassword();
      try {
        if ( clear ) doc.Clear();
        if ( string.IsNullOrEmpty( xps.GetPassword() ) ) xps.SetPassword( m_qx_password );
        xps.ReadAny( doc, path, m_qx_timeout );
      } finally {
        xps.SetPassword( password );
        if ( dispose ) xps.Dispose();
      }
      if ( page < 1 ) doc.SetPageNumber( 1 );
      rho_resetRect( doc );
    }

    private void rho_readOpenOffice( PdfDocument doc, string path ) {
      if ( path == null ) throw new System.ArgumentNullException( StringTable.Get( -715489811 ), StringTable.Get( -715229167 ) );
      doc.ReadOpenOffice( path, false, this );
    }

    private void rho_readMSOffice( PdfDocument doc, string path ) {
      OfficeImporter.Import( new DocAdapter( doc ), path, new OptionsAdapter( this ) );
    }

    private void rho_readWordGlue( PdfDocument doc, string path ) {
      if ( path == null ) throw new System.ArgumentNullException( StringTable.Get( -715489818 ), StringTable.Get( -715229167 ) );
      doc.Clear();
      WordGlueImporter.Read( doc, path );
    }

    private PdfDocument rho_readRichTextFormat( PdfDocument doc, string path ) {
      RTFtoXPS.ImportRtfTaskParameters parameters = new RTFtoXPS.ImportRtfTaskParameters( m_qx_pageSize.GetWidth(), m_qx_pageSize.GetHeight() );
      // Converts the RTF to XPS bytes with the configured page width and height within the
      // timeout, then imports those bytes through a temp .xps file.
      rho_readXpsData( doc, TaskRunner.Run( parameters.CreateFileTask( path ), m_qx_timeout, TaskCancellation.None() ).Data, true );
      return doc;
    }

    private PdfDocument rho_readRichTextFormatStream( PdfDocument doc, Stream stream ) {
      RTFtoXPS.ImportRtfTaskParameters parameters = new RTFtoXPS.ImportRtfTaskParameters( m_qx_pageSize.GetWidth(), m_qx_pageSize.GetHeight() );
      rho_readXpsData( doc, TaskRunner.Run( parameters.CreateStreamTask( stream ), m_qx_timeout, TaskCancellation.None() ).Data, true );
      return doc;
    }

    private PdfDocument rho_readRichTextFormatData( PdfDocument doc, byte[] data ) {
      RTFtoXPS.ImportRtfTaskParameters parameters = new RTFtoXPS.ImportRtfTaskParameters( m_qx_pageSize.GetWidth(), m_qx_pageSize.GetHeight() );
      rho_readXpsData( doc, TaskRunner.Run( parameters.CreateDataTask( data ), m_qx_timeout, TaskCancellation.None() ).Data, true );
      return doc;
    }

    private void rho_readSvg( PdfDocument doc, string path ) {
      if ( path == null ) throw new System.ArgumentNullException( StringTable.Get( -715489805 ), StringTable.Get( -715229167 ) );
      // SVG import uses the page size, the HTML external-request setting, the fallback font and
      // the image DPI.
      doc.ReadSvg( path, false, m_qx_pageSize, m_qx_htmlAllowExternalRequests, m_qx_fallbackFontFamily, m_qx_imageDpi );
    }

    internal static double ln_normalizeDpi( double dpi ) {
      return DpiUtils.Normalize( dpi );
    }

    /// <summary>
    /// Has two roles. With doc null it probes whether the input is an image and leaves the decoded
    /// AbcDoc in image. With doc set it lays every frame onto its own page, reusing an image
    /// decoded earlier instead of opening it again. Returns whether image holds a document.
    /// </summary>
    private bool rho_readImage( PdfDocument doc, string path, byte[] data, Stream stream, ref IdentifiedImage image ) {
      if ( image.GetDoc() == null ) {
        bool found = false;
        long position = -1;
        try {
          image.SetDoc( new AbcDoc() );
          if ( path != null ) {
            image.GetDoc().Open( path );
          } else if ( data != null ) {
            image.GetDoc().Open( data );
          } else if ( stream != null ) {
            if ( stream.CanSeek ) position = stream.Position;
            image.GetDoc().ReadStream( stream, null, true );
          }
          // A file that opens but has no frames does not count as an image, and the finally block
          // disposes it.
          if ( image.GetDoc().GetFrameCount() > 0 ) found = true;
        } catch {
          // Probing swallows errors so identification can go on with other checks; real reads
          // rethrow them.
          if ( doc != null ) throw;
        } finally {
          if ( !found && image.GetDoc() != null ) {
            image.GetDoc().Dispose();
            image.SetDoc( null );
          }
        }
        // After a failed probe, a seekable stream is put back where it was so later sniffing sees
        // the same bytes.
        if ( !found && doc == null && position >= 0 ) stream.Position = position;
      }
      if ( doc != null && image.GetDoc() != null ) {
        doc.Clear();
        for ( int i = 1, n = image.GetDoc().GetFrameCount(); i <= n; i++ ) {
          image.GetDoc().SelectFrame( i );
          // Pixels to points at the normalized resolution: 1200 pixels at 300 dpi give 1200 × 72 /
          // 300 = 288 points.
          double width = image.GetDoc().GetFrameWidth() * 72 / DpiUtils.Normalize( image.GetDoc().GetFrameXResolution() );
          double height = image.GetDoc().GetFrameHeight() * 72 / DpiUtils.Normalize( image.GetDoc().GetFrameYResolution() );
          doc.GetMediaBox().SetRect( 0d, 0d, width, height );
          doc.GetRect().SetString( doc.GetMediaBox().GetString() );
          doc.SetPage( doc.AddPage() );
          doc.AddImage( image.GetDoc(), m_qx_rich );
        }
        // Leaves the document on page 1 with the rect equal to the last frame's media box string.
        doc.SetPageNumber( 1 );
        doc.GetRect().SetString( doc.GetMediaBox().GetString() );
      }
      return image.GetDoc() != null;
    }

    /// <summary>
    /// Detects the format in stages, returning at the first match. First come the magic numbers in
    /// data, then the extension from the path or the configured hint, then an image probe. Known
    /// but unavailable office formats raise errors. A larger sample of up to 100,000 bytes is then
    /// checked again with additional loose tests. Default means nothing matched.
    /// </summary>
    internal XDataType ln_identify( string path, byte[] data, Stream stream, bool skipPath, bool dataIsHeader, ref IdentifiedImage image ) {
      // Checks run in a fixed order, so a sample that passes both the PDF and the EPS test is
      // reported as Pdf.
      if ( data != null && data.Length > 4 ) {
        if ( ImportUtils.IsPdf( data ) ) return XDataType.Pdf;
        if ( ImportUtils.IsEps( data ) ) return XDataType.Eps;
        if ( ImportUtils.IsRtf( data ) ) return XDataType.RichTextFormat;
        if ( ImportUtils.IsImage( data ) ) return XDataType.BasicImage;
        if ( ImportUtils.IsPhotoShop( data ) ) return XDataType.PhotoShop;
        if ( ImportUtils.IsTiff( data ) ) return XDataType.Tiff;
        if ( ImportUtils.IsGdi( data ) ) return XDataType.Gdi;
      }
      string extension;
      OfficeFormat officeFormat = OfficeFormat.None;
      int length;
      bool officeSupported = false;
      bool isOpenOffice = false;
      bool isWordGlue = false;
      // The path's extension is lowercased. The configured hint loses a leading dot and is
      // lowercased, so ".Svg" becomes "svg" and "TIF" becomes "tif". An empty or null hint skips
      // the extension stage.
      extension = path != null ? StringUtils.GetExtension( path ).ToLowerInvariant() : string.IsNullOrEmpty( m_qx_extension ) ? m_qx_extension : ( m_qx_extension[0] == '.' ? m_qx_extension.Substring( 1 ) : m_qx_extension ).ToLowerInvariant();
      if ( !string.IsNullOrEmpty( extension ) ) {
        if ( extension == StringTable.Get( -715232195 ) || extension == StringTable.Get( -715227688 ) || extension == StringTable.Get( -715227693 ) ) return XDataType.Pdf;
        if ( extension == StringTable.Get( -715255284 ) || extension == StringTable.Get( -715227731 ) ) return XDataType.Svg;
        if ( extension == StringTable.Get( -715227738 ) || extension == StringTable.Get( -715227728 ) ) return XDataType.Xps;
        if ( extension == StringTable.Get( -715248446 ) ) return XDataType.SwfVector;
        if ( extension == StringTable.Get( -715227763 ) || extension == StringTable.Get( -715227769 ) || extension == StringTable.Get( -715248420 ) ) return XDataType.Eps;
        if ( extension == StringTable.Get( -715227760 ) || extension == StringTable.Get( -715228054 ) ) return XDataType.Tiff;
        if ( extension == StringTable.Get( -715228057 ) ) return XDataType.Text;
        if ( extension == StringTable.Get( -715228047 ) ) return XDataType.PhotoShop;
        if ( extension == StringTable.Get( -715228085 ) || extension == StringTable.Get( -715228089 ) ) return XDataType.Jbig2;
        if ( extension == StringTable.Get( -715228079 ) ) return XDataType.RichTextFormat;
        // Office extensions map to MSOffice only when the format is both supported and available.
        // OpenOffice and WordGlue follow when their importers exist. A supported Office format
        // with no converter falls back to XpsAny.
        officeFormat = OfficeConverter.GetFormat( extension );
        if ( officeFormat != OfficeFormat.None ) {
          officeSupported = OfficeConverter.IsSupported( officeFormat );
          if ( officeSupported && OfficeConverter.IsAvailable( officeFormat ) ) return XDataType.MSOffice;
        }
        if ( OpenOfficeConverter.IsExtension( extension ) ) {
          isOpenOffice = true;
          if ( OpenOfficeConverter.IsAvailable() ) return XDataType.OpenOffice;
        }
        if ( WordGlueImporter.IsExtension( extension ) ) {
          isWordGlue = true;
          if ( WordGlueImporter.IsAvailable() ) return XDataType.WordGlue;
        }
        if ( officeFormat != OfficeFormat.None & officeSupported ) return XDataType.XpsAny;
      }
      // The probe is skipped only for a header-only sample with no path to open and no stream,
      // where there is nothing complete to decode.
      if ( !skipPath || !dataIsHeader || stream != null ) {
        // Only the complete inputs are probed: the path unless skipPath is set, data unless it is
        // only a header, and the stream when given. A successful probe leaves the decoded image in
        // image for the read that follows.
        if ( rho_readImage( null, skipPath ? null : path, dataIsHeader ? null : data, stream, ref image ) ) return XDataType.BasicImage;
      }
      // These errors come only after the image probe, so an image that happens to use an office
      // extension is still accepted.
      if ( officeFormat != OfficeFormat.None & isOpenOffice & isWordGlue ) throw PdfException.Create( StringTable.Get( -715228117 ) );
      if ( officeFormat != OfficeFormat.None ) throw PdfException.Create( StringTable.Get( -715227931 ) );
      if ( isOpenOffice ) throw PdfException.Create( StringTable.Get( -715227940 ) );
      if ( isWordGlue ) throw PdfException.Create( StringTable.Get( -715227979 ) );
      if ( dataIsHeader ) {
        // A header sample is grown to 100,000 bytes. From a path the bytes are reread. From a
        // seekable stream only the missing tail is read after the bytes already held, and the
        // position is restored. Read errors are ignored, keeping the shorter sample.
        if ( data == null || data.Length < 100000 ) {
          try {
            if ( path != null ) {
              data = FileUtils.ReadFileBytes( path, 100000 );
            } else if ( stream != null && stream.CanSeek ) {
              long start = stream.Position;
              long available = stream.Length - start;
              int wanted = available >= 100000 ? 100000 : available <= 0 ? 0 : (int)available;
              length = data == null ? 0 : data.Length;
              if ( length < wanted ) {
                try {
                  if ( length > 0 ) stream.Seek( length, SeekOrigin.Current );
                  byte[] buffer = new byte[wanted];
                  if ( length > 0 ) Array.Copy( data, 0, buffer, 0, length );
                  stream.Read( buffer, length, wanted - length );
                  data = buffer;
                } finally {
                  stream.Position = start;
                }
              }
            }
          } catch {
          }
        }
      }
      // The second pass also runs the loose PDF and EPS tests, which the first pass left out, over
      // the larger sample.
      if ( data != null && data.Length > 4 ) {
        if ( ImportUtils.IsPdf( data ) ) return XDataType.Pdf;
        if ( ImportUtils.IsEps( data ) ) return XDataType.Eps;
        if ( ImportUtils.IsPhotoShop( data ) ) return XDataType.PhotoShop;
        if ( ImportUtils.IsTiff( data ) ) return XDataType.Tiff;
        if ( ImportUtils.IsRtf( data ) ) return XDataType.RichTextFormat;
        if ( ImportUtils.IsImage( data ) ) return XDataType.BasicImage;
        if ( ImportUtils.IsGdi( data ) ) return XDataType.Gdi;
        if ( ImportUtils.IsPdfLoose( data ) ) return XDataType.Pdf;
        if ( ImportUtils.IsEpsLoose( data ) ) return XDataType.Eps;
      }
      return XDataType.Default;
    }

    /// <summary>
    /// Compares most settings. The HTML external-request flag, text style, configuration flags,
    /// portfolio unpacking and image DPI are not compared, so options differing only in those are
    /// equal. Dictionaries and the provider are compared with object.Equals.
    /// </summary>
    [Description( "Test whether the two XReadOptions are the same." )]
    [Category( "Settings" )]
    public bool Equals( XReadOptions other ) {
      return ReferenceEquals( this, other ) || other != null
        && m_qx_isolateXaml == other.m_qx_isolateXaml
        && m_qx_isolateFdf == other.m_qx_isolateFdf
        && m_qx_xrs == other.m_qx_xrs
        && m_qx_pageRange == other.m_qx_pageRange
        && m_qx_fallbackFontFamily == other.m_qx_fallbackFontFamily
        && object.Equals( m_qx_pageSize, other.m_qx_pageSize )
        && m_qx_maxSwfMemory == other.m_qx_maxSwfMemory
        && m_qx_hideForegroundText == other.m_qx_hideForegroundText
        && object.Equals( m_qx_htmlOptions, other.m_qx_htmlOptions )
        && m_qx_sandbox == other.m_qx_sandbox
        && m_qx_svgAllowExternalRequests == other.m_qx_svgAllowExternalRequests
        && m_qx_isolateLargeFileSaves == other.m_qx_isolateLargeFileSaves
        && m_qx_extension == other.m_qx_extension
        && m_qx_caption == other.m_qx_caption
        && m_qx_resolveForms == other.ln_getResolveForms()
        && object.Equals( m_qx_swfPassthroughs, other.m_qx_swfPassthroughs )
        && object.Equals( m_qx_imageProvider, other.m_qx_imageProvider )
        && m_qx_password == other.m_qx_password
        && m_qx_rich == other.m_qx_rich
        && m_qx_identity == other.m_qx_identity
        && m_qx_flag == other.m_qx_flag
        && m_qx_timeout == other.m_qx_timeout;
    }

    [Description( "Test whether the two read options are the same." )]
    [Category( "Settings" )]
    public override bool Equals( object obj ) {
      return Equals( obj as XReadOptions );
    }

    [Description( "A hash code for the XReadOption." )]
    [Category( "Settings" )]
    public override int GetHashCode() {
      // Combines the same fields that Equals compares, so equal instances hash alike. Null
      // references contribute 0.
      int hash = 17;
      StringUtils.CombineHash( ref hash, m_qx_isolateXaml.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_isolateFdf.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_xrs.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_pageRange.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_fallbackFontFamily == null ? 0 : m_qx_fallbackFontFamily.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_pageSize == null ? 0 : m_qx_pageSize.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_maxSwfMemory.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_hideForegroundText.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_htmlOptions == null ? 0 : m_qx_htmlOptions.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_sandbox.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_svgAllowExternalRequests.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_isolateLargeFileSaves.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_extension == null ? 0 : m_qx_extension.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_caption == null ? 0 : m_qx_caption.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_resolveForms.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_swfPassthroughs == null ? 0 : m_qx_swfPassthroughs.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_imageProvider == null ? 0 : m_qx_imageProvider.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_password == null ? 0 : m_qx_password.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_rich.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_identity.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_flag.GetHashCode() );
      StringUtils.CombineHash( ref hash, m_qx_timeout.GetHashCode() );
      return hash;
    }

    /// <summary>
    /// Copies the settings one by one. The page size and both dictionaries get new instances, so
    /// editing the copy's entries leaves the source unchanged. The image provider, HTML
    /// external-request flag, text style, configuration flags, portfolio unpacking and image DPI
    /// are not copied and keep the constructor's values.
    /// </summary>
    [Category( "Settings" )]
    public XReadOptions ln_clone() {
      XReadOptions copy = new XReadOptions();
      copy.m_qx_isolateXaml = m_qx_isolateXaml;
      copy.m_qx_isolateFdf = m_qx_isolateFdf;
      copy.m_qx_xrs = m_qx_xrs;
      copy.m_qx_pageRange = m_qx_pageRange;
      copy.m_qx_fallbackFontFamily = m_qx_fallbackFontFamily;
      copy.m_qx_pageSize = m_qx_pageSize == null ? null : m_qx_pageSize.Clone();
      copy.m_qx_maxSwfMemory = m_qx_maxSwfMemory;
      copy.m_qx_hideForegroundText = m_qx_hideForegroundText;
      copy.m_qx_htmlOptions = null;
      if ( m_qx_htmlOptions != null ) {
        copy.m_qx_htmlOptions = new ListDictionary();
        foreach ( DictionaryEntry entry in m_qx_htmlOptions ) {
          copy.m_qx_htmlOptions.Add( entry.Key, entry.Value );
        }
      }
      copy.m_qx_sandbox = m_qx_sandbox;
      copy.m_qx_svgAllowExternalRequests = m_qx_svgAllowExternalRequests;
      copy.m_qx_isolateLargeFileSaves = m_qx_isolateLargeFileSaves;
      copy.m_qx_extension = m_qx_extension;
      copy.m_qx_caption = m_qx_caption;
      copy.m_qx_resolveForms = m_qx_resolveForms;
      copy.m_qx_swfPassthroughs = null;
      if ( m_qx_swfPassthroughs != null ) {
        copy.m_qx_swfPassthroughs = new ListDictionary();
        foreach ( DictionaryEntry entry in m_qx_swfPassthroughs ) {
          copy.m_qx_swfPassthroughs.Add( entry.Key, entry.Value );
        }
      }
      copy.m_qx_password = m_qx_password;
      copy.m_qx_rich = m_qx_rich;
      copy.m_qx_identity = m_qx_identity;
      copy.m_qx_flag = m_qx_flag;
      copy.m_qx_timeout = m_qx_timeout;
      return copy;
    }

    /// <summary>
    /// Lets OfficeImporter work on a PdfDocument through IDocAdapter by forwarding each member to
    /// the wrapped document.
    /// </summary>
    internal sealed class DocAdapter: IDocAdapter {
      private PdfDocument m_doc;

      public DocAdapter( PdfDocument doc ) {
        m_doc = doc;
      }

      public int Page {
        get { return m_doc.GetPage(); }
        set { m_doc.SetPage( value ); }
      }

      public int Root {
        get { return m_doc.GetRootId(); }
      }

      public int PageNumber {
        get { return m_doc.GetPageNumber(); }
        set { m_doc.SetPageNumber( value ); }
      }

      public int PageCount {
        get { return m_doc.GetPageCount(); }
      }

      public BoxInfo.Box MediaBox {
        // Builds a new BoxInfo.Box from the media box data on each get.
        get { return new BoxInfo.Box( m_doc.GetMediaBox().Data ); }
      }

      public void Delete( int id ) {
        m_doc.Delete( id );
      }

      public string ReadPdf( string path, string password, bool option, IReadOptionsAdapter options ) {
        // Requires options.Options to be an XReadOptions, which OptionsAdapter satisfies by
        // returning its wrapped instance.
        return m_doc.ReadPdf( path, password, option, (XReadOptions)options.Options );
      }

      public void Save( string path, IReadOptionsAdapter options ) {
        m_doc.Save( path, false );
      }

      public string GetInfo( int id, string name ) {
        return m_doc.GetInfo( id, name );
      }

      public int GetInfoInt( int id, string name ) {
        return m_doc.GetInfoInt( id, name );
      }

      public double GetInfoDouble( int id, string name ) {
        return m_doc.GetInfoDouble( id, name );
      }

      public void SetInfo( int id, string name, string value ) {
        m_doc.SetInfo( id, name, value );
      }

      public void SetInfo( int id, string name, int value ) {
        m_doc.SetInfo( id, name, value );
      }

      public void SetInfo( int id, string name, double value ) {
        m_doc.SetInfo( id, name, value );
      }

      public void SetInfo( int id, string name, DateTime value ) {
        m_doc.SetInfo( id, name, value );
      }

      public int AddObject( string text ) {
        return m_doc.AddObject( text );
      }

      public int AddFont( string name, LanguageType language, bool firstOption, bool secondOption ) {
        return m_doc.AddFont( name, language, firstOption, secondOption );
      }

      public int AddBookmark( string path ) {
        return m_doc.AddBookmark( path );
      }

      public int AddEmptyObject() {
        // Adds a new blank object to the document's object table and returns the id it received.
        PdfObject obj = PdfObject.Create();
        m_doc.GetObjectTable().Add( obj );
        return obj.GetId();
      }
    }

    /// <summary>
    /// Holder for an image decoded while sniffing. It is a struct, so callers pass it by ref for
    /// SetDoc changes to reach the caller's copy. Dispose releases any held document.
    /// </summary>
    [StructLayout( LayoutKind.Auto )]
    internal struct IdentifiedImage: IDisposable {
      private AbcDoc m_doc;

      public AbcDoc GetDoc() {
        return m_doc;
      }

      public void SetDoc( AbcDoc value ) {
        // Assigning the document already held does nothing. A different value disposes the old
        // document first, so at most one is held at a time.
        if ( ReferenceEquals( m_doc, value ) ) return;
        if ( m_doc != null ) m_doc.Dispose();
        m_doc = value;
      }

      public void Dispose() {
        // Disposes the document and then clears the field. SetDoc(null) sees a non-null old value
        // and calls Dispose on it again before nulling.
        if ( GetDoc() != null ) {
          GetDoc().Dispose();
          SetDoc( null );
        }
      }
    }

    /// <summary>
    /// Exposes this instance's read settings to OfficeImporter through IReadOptionsAdapter. Options
    /// returns the instance itself, which DocAdapter.ReadPdf casts back.
    /// </summary>
    private sealed class OptionsAdapter: IReadOptionsAdapter {
      private XReadOptions m_options;

      public OptionsAdapter( XReadOptions options ) {
        m_options = options;
      }

      public IDisposable Options {
        get { return m_options; }
      }

      public XImportAndRenderSettings Xrs {
        get { return m_options.ln_getXrs(); }
      }

      public XPageRange PageRange {
        get { return m_options.ln_getPageRange(); }
      }

      public string Password {
        get { return m_options.ln_getPassword(); }
      }

      public int Timeout {
        get { return m_options.ln_getTimeout(); }
      }

      public bool HideForegroundText {
        get { return m_options.ln_getHideForegroundText(); }
      }

      public bool ResolveForms {
        get { return m_options.ln_getResolveForms(); }
      }

      public long MaxSwfMemory {
        get { return m_options.ln_getMaxSwfMemory(); }
      }

      public bool IsolateXaml {
        get { return m_options.ln_getIsolateXaml(); }
      }
    }
  }
}
#pragma warning restore 1591
