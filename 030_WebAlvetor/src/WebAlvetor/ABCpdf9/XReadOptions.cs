/*
 * Holds the settings for bringing a file, byte array or stream into a cjc document, and carries
 * out the read. The Read overloads clear the document and then act on readType. When readType is
 * dpt.Auto, DetectType first resolves it from leading bytes, the extension and an image probe.
 * Readers that need a path get the bytes or stream through aah temporary files. The Load overloads
 * instead build a bie describing the source without filling the caller's document, and
 * AddToDocument later places that bie into a document, so both calls must use the same readType.
 * Nested handlers and adapters route reader events and an external reader interface back to these
 * options.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf9 {

/// <summary>
/// Options for reading a document.
/// </summary>
[Category("Settings")]
internal sealed class XReadOptions: IDisposable, IEquatable<XReadOptions> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private dpt readType;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ees readModule;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private cmu readOperation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string password;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fileExtension;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool imageOption;
    /// <summary>
    /// Used in milliseconds: GetSwfReader turns it into a TimeSpan, and LoadConverted and
    /// LoadMarkup refuse a value of zero or less before they start.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int timeout;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool conversionOption;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool autoOption;
    /// <summary>
    /// A reader given through SetReader is reused instead of a private one, and must be of the kind
    /// the read path expects: cxo for SWF, big for HTML and Office. Dispose releases it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bph reader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long limit;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListDictionary settings;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool extraOption;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListDictionary extraSettings;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private kg pageRect;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fontName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private yr textStyle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private dec flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string lastInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool pageOption;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int pageIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bff formatHint;

    /// <summary>
    /// XReadOptions constructor. 
    /// </summary>
    [Description("XReadOptions constructor.")]
    [Category("Settings")]
    public XReadOptions() {
        // The defaults are type detection, a 60000 millisecond timeout and autoOption on.
        // settings, pageRect and fontName start from values built by other classes.
        readType = dpt.Auto;
        timeout = 60000;
        autoOption = true;
        settings = bya.ahxu();
        pageRect = new kg(car.aive(-715229175));
        fontName = car.aive(-715252404);
        formatHint = default(bff);
    }

    /// <summary>
    /// Dispose of the XReadOptions.
    /// </summary>
    [Description("Dispose of the XReadOptions.")]
    [Category("Settings")]
    public void Dispose() {
        // The field is cleared after disposal, so a second Dispose does nothing. Later SWF and
        // document reads then build their own private readers again.
        if(reader!=null) { 
            reader.Dispose();
            reader=null;
        }
    }

    public dpt GetReadType() {
        return readType;
    }

    public void SetReadType(dpt value) {
        readType=value;
    }

    public ees GetReadModule() {
        return readModule;
    }

    public void SetReadModule(ees value) {
        readModule=value;
    }

    public cmu GetReadOperation() {
        return readOperation;
    }

    public void SetReadOperation(cmu value) {
        readOperation=value;
    }

    public bff GetFormatHint() {
        return formatHint;
    }

    public void SetFormatHint(bff value) {
        formatHint=value;
    }

    public string GetPassword() {
        return password;
    }

    public void SetPassword(string value) {
        password=value;
    }

    public string GetFileExtension() {
        return fileExtension;
    }

    public void SetFileExtension(string value) {
        fileExtension=value;
    }

    public string GetLastInfo() {
        return lastInfo;
    }

    internal void SetLastInfo(string value) {
        lastInfo=value;
    }

    public bool GetImageOption() {
        return imageOption;
    }

    public void SetImageOption(bool value) {
        imageOption=value;
    }

    public int GetTimeout() {
        return timeout;
    }

    public void SetTimeout(int value) {
        timeout=value;
    }

    public bool GetConversionOption() {
        return conversionOption;
    }

    public void SetConversionOption(bool value) {
        conversionOption=value;
    }

    public bool GetAutoOption() {
        return autoOption;
    }

    public void SetAutoOption(bool value) {
        autoOption=value;
    }

    public bph GetReader() {
        return reader;
    }

    public void SetReader(bph value) {
        reader=value;
    }

    public long GetLimit() {
        return limit;
    }

    public void SetLimit(long value) {
        limit = value;
    }

    public bool GetExtraOption() {
        return extraOption;
    }

    public void SetExtraOption(bool value) {
        extraOption = value;
    }

    public ListDictionary GetSettings() {
        return settings;
    }

    public void SetSettings(ListDictionary value) {
        settings=value;
    }

    public kg GetPageRect() {
        return pageRect;
    }

    public void SetPageRect(kg value) {
        pageRect=value;
    }

    public string GetFontName() {
        return fontName;
    }

    public void SetFontName(string value) {
        fontName=value;
    }

    internal yr GetTextStyle() {
        return textStyle;
    }

    internal void SetTextStyle(yr value) {
        textStyle=value;
    }

    /// <summary>
    /// With value true the bits are ORed in. With false they are masked out with ~flag, and the
    /// other bits are left alone.
    /// </summary>
    internal void SetFlag(dec flag, bool value) {
        if(value) { 
            flags |= flag;
            return;
        }
        flags &= ~flag;
    }

    /// <summary>
    /// True only when every bit of flag is set. A combined flag needs all of its bits, and a zero
    /// flag always reports true.
    /// </summary>
    internal bool HasFlag(dec flag) {
        return (flags & flag) == flag;
    }

    internal dec GetFlags() {
        return flags;
    }

    internal void SetFlags(dec value) {
        flags=value;
    }

    public bool GetPageOption() {
        return pageOption;
    }

    public void SetPageOption(bool value) {
        pageOption=value;
    }

    public int GetPageIndex() {
        return pageIndex;
    }

    public void SetPageIndex(int value) {
        pageIndex = value;
    }
    
    /// <summary>
    /// Only the OpenOffice read type has anything to release here. For any other type nothing is
    /// called and false is returned.
    /// </summary>
    [Category("Operation")]
    public bool ReleaseResources() {
        dpt type=readType;
        if(type==dpt.OpenOffice) {
            clr.angv.anhn();
            bxv.ahwn();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The document is cleared with amla before the read. A cff thrown inside passes through
    /// unchanged, and any other exception is wrapped by cff.akrc, so callers see one exception
    /// type. The byte[] and Stream overloads below follow the same pattern.
    /// </summary>
    internal void Read(cjc doc, string path) {
        try {
            doc.amla();
            ReadFile(doc,path,readType);
        } catch (cff) {
            throw;
        } catch (Exception e) {
            throw cff.akrc(e);
        }
    }

    internal void Read(cjc doc, byte[] data) {
        try {
            doc.amla();
            ReadData(doc,data,readType);
        } catch (cff) {
            throw;
        } catch (Exception e) {
            throw cff.akrc(e);
        }
    }

    internal void Read(cjc doc, Stream stream) {
        try {
            doc.amla();
            ReadStream(doc,stream,readType);
        } catch (cff) {
            throw;
        } catch (Exception e) {
            throw cff.akrc(e);
        }
    }

    private void ReadFile(cjc doc, string path, dpt type) {
        // Reset at the start, so a read never leaves behind a value stored by an earlier
        // AddToDocument.
        lastInfo = null;
        if(path==null) {
            throw new ArgumentNullException(car.aive(-715503609), car.aive(-715229167));
        }

        // Only a short sample is requested here: sixteen bytes when the type has to be detected,
        // one byte otherwise.
        byte[] header=ebz.beve(path, type==dpt.Auto ? 16 : 1);
        // Passed by ref to DetectType. If the image probe has already decoded the file, the Image
        // case reuses that bie instead of decoding again. The finally block disposes it whatever
        // the outcome.
        ImageCache cache=default(ImageCache);
        try {
            if(type == dpt.Auto) { 
                type=DetectType(path, header, null, false, true, ref cache);
            }
            switch(type) {
                case dpt.Swf:
                    bool owner;
                    // The reader's current document is saved and replaced by doc, then put back in
                    // the finally block. This keeps a reader supplied through SetReader from
                    // staying tied to this document. Only a reader built here (owner true) is
                    // disposed.
                    cxo swfReader=GetSwfReader(null, true, out owner);
                    cjc previousDoc=swfReader.atjl();
                    try {
                        doc.amla();
                        swfReader.atjm(doc);
                        swfReader.atke(path);
                    } finally { 
                        swfReader.atjm(previousDoc);
                        if(owner) { 
                            swfReader.Dispose();
                        }
                    }
                    ResetRect(doc);
                    return;
                case dpt.OpenOffice:
                    ReadExternal(doc, path);
                    return;
                case dpt.Plugin: 
                    ReadPlugin(doc, path);
                    return;
                case dpt.Html:
                    ReadViaReader(doc, path, true);
                    return;
                case dpt.Office:
                    ReadViaConverter(doc, path, true);
                    return;
                case dpt.Xps:
                    ReadMarkup(doc, path);
                    return;
                case dpt.Svg:
                    ReadSized(doc, path);
                    return;
                case dpt.Pdf:
                    // A non-null string from amjx is an error message and is turned into a cff.
                    // This case breaks instead of returning, which still runs the finally block.
                    string error=doc.amjx(path, password, false, this);
                    if(error!=null) {
                        throw cff.akrf(error);
                    }
                    break;
                case dpt.PostScript:
                    doc.amkb(path, null, null, this);
                    return;
                case dpt.Image:
                    ReadImage(doc, path, null, null, ref cache);
                    return;
                default: 
                    // Any type without its own case above ends here, including dpt.Auto when
                    // detection matched nothing.
                    throw cff.akrf(car.aive(-715228956));
            }
        } finally { 
            cache.Dispose();
        }
    }
	
    private void ReadData(cjc doc, byte[] data, dpt type) {
        lastInfo = null;
        if(data==null) {
            throw new ArgumentNullException(car.aive(-715503600), car.aive(-715228961));
        }
        
        ImageCache cache=default(ImageCache);
        try {
            if(type == dpt.Auto) {
                type=DetectType(null, data, null, true, false, ref cache);
            }
            switch(type) {
                case dpt.Swf: 
                    // The bytes are wrapped in a read-only MemoryStream and passed to the Stream
                    // overload of Read. That overload clears the document again and reads with
                    // readType, detecting afresh if it is dpt.Auto.
                    using(MemoryStream dataStream=new MemoryStream(data, false)) { 
                        Read(doc, dataStream);
                        return;
                    }
                case dpt.OpenOffice:
                    // ebz.beuy is given fileExtension before that extension names the temporary
                    // file holding the bytes.
                    ebz.beuy(fileExtension, car.aive(-715229022));
                    // The temporary file lives only for this call. Leaving the using block
                    // disposes it once the external read has returned.
                    using(aah tempFile=aah.owj(fileExtension, data)) { 
                        ReadExternal(doc, tempFile.own());
                        return;
                    }
                case dpt.Plugin: 
                    ebz.beuy(fileExtension, car.aive(-715229005));
                    using(aah tempFile=aah.owj(fileExtension, data)) { 
                        ReadPlugin(doc, tempFile.own());
                        return;
                    }
                case dpt.Html:
                    // HTML always uses a fixed extension for its temporary file and ignores
                    // fileExtension.
                    using(aah tempFile=aah.owj(car.aive(-715247769), data)) { 
                        ReadViaReader(doc, tempFile.own(), true);
                        return;
                    }
                case dpt.Office:
                    // Office conversion has no fallback extension, so without fileExtension the
                    // read stops with an error before any file is written.
                    if(fileExtension==null) {
                        throw cff.akrf(car.aive(-715229056));
                    }
                    using(aah tempFile=aah.owj(fileExtension, data)) { 
                        ReadViaConverter(doc, tempFile.own(), true);
                        return;
                    }
                case dpt.Xps:
                    ebz.beuy(fileExtension, car.aive(-715228339));
                    using(aah tempFile=aah.owj(fileExtension, data)) { 
                        ReadMarkup(doc, tempFile.own());
                        return;
                    }
                case dpt.Svg:
                    // SVG uses fileExtension when it is set and a fixed extension otherwise.
                    using(aah tempFile=aah.owj(fileExtension ?? car.aive(-715248482), data)) { 
                        ReadSized(doc, tempFile.own());
                        return;
                    }
                case dpt.Pdf:
                    // PDF bytes go straight to amkf from memory, with no temporary file.
                    string error=doc.amkf(data, password, this);
                    if(error!=null) {
                        throw cff.akrf(error);
                    }
                    break;
                case dpt.PostScript:
                    doc.amkb(null, data, null, this);
                    return;
                case dpt.Image:
                    ReadImage(doc, null, data, null, ref cache);
                    return;
                default: 
                    throw cff.akrf(car.aive(-715228956));
            }
        } finally {
            cache.Dispose();
        }
    }

    private void ReadStream(cjc doc, Stream stream, dpt type) {
        lastInfo = null;
        if(stream==null) {
            throw new ArgumentNullException(car.aive(-715503379), car.aive(-715228375));
        }
        
        // copy is set only when this method builds its own bul buffer. The finally block disposes
        // it, while the caller's own stream is never disposed here.
        bul copy=null;
        ImageCache cache=default(ImageCache);
        try { 
            byte[] header = null;
            if(type==dpt.Auto) {
                // Detection has to read ahead and rewind. A stream that cannot seek is therefore
                // first copied whole into a bul positioned at 0, and from here on stream refers to
                // that copy.
                if(!stream.CanSeek) { 
                    copy = new bul();
                    ebz.beva(stream, copy);
                    copy.Position=0L;
                    stream=copy;
                }
                long position=stream.Position;
                long remaining=stream.Length-position;
                // The header length is the smaller of 16 and the bytes left, and never negative.
                // With 10 bytes left it is 10, with 500 left it is 16, and at or past the end it
                // is 0.
                header=new byte[remaining>=16L ? 16 : remaining<=0L ? 0 : (int)remaining];
                stream.Read(header, 0, header.Length);
                // Rewinding to where the header began lets the chosen reader see the stream from
                // its original position.
                stream.Position=position;
                type=DetectType(null, header, stream, true, true, ref cache);
            }
            switch(type) {
                case dpt.Swf:
                    bool owner;
                    cxo swfReader=GetSwfReader(null, true, out owner);
                    cjc previousDoc=swfReader.atjl();
                    try {
                        doc.amla();
                        swfReader.atjm(doc);
                        // When fileExtension is set, a URI is built from it with dav.auko, with
                        // the prefix chosen by whether the extension starts with a dot. Its
                        // AbsoluteUri goes to atkf along with the stream; with no extension null
                        // is passed.
                        swfReader.atkf(stream,
                            string.IsNullOrEmpty(fileExtension) ? null : new Uri(dav.auko((fileExtension[0]=='.' ? car.aive(-715228403) : car.aive(-715228354)) + fileExtension)).AbsoluteUri);
                    } finally { 
                        swfReader.atjm(previousDoc);
                        if(owner) { 
                            swfReader.Dispose();
                        }
                    }
                    ResetRect(doc);
                    return;
                case dpt.OpenOffice:
                    ebz.beuy(fileExtension, car.aive(-715229022));
                    using(aah tempFile=aah.owi(fileExtension, stream)) { 
                        ReadExternal(doc, tempFile.own());
                        return;
                    }
                case dpt.Plugin: 
                    ebz.beuy(fileExtension, car.aive(-715229005));
                    using(aah tempFile=aah.owi(fileExtension, stream)) { 
                        ReadPlugin(doc, tempFile.own());
                        return;
                    }
                case dpt.Html:
                    using(aah tempFile=aah.owi(car.aive(-715247769), stream)) { 
                        ReadViaReader(doc, tempFile.own(), true);
                        return;
                    }
                case dpt.Office:
                    if(fileExtension==null) {
                        throw cff.akrf(car.aive(-715229056));
                    }
                    using(aah tempFile=aah.owi(fileExtension, stream)) { 
                        ReadViaConverter(doc, tempFile.own(), true);
                        return;
                    }
                case dpt.Xps:
                    ebz.beuy(fileExtension, car.aive(-715228339));
                    using(aah tempFile=aah.owi(fileExtension, stream)) { 
                        ReadMarkup(doc, tempFile.own());
                        return;
                    }
                case dpt.Svg:
                    using(aah tempFile=aah.owi(fileExtension ?? car.aive(-715248482), stream)) { 
                        ReadSized(doc, tempFile.own());
                        return;
                    }
                case dpt.Pdf:
                    // A seekable stream longer than the limit returned by doc.amfl.qoy() is
                    // rejected before anything is copied.
                    if(stream.CanSeek && stream.Length>doc.amfl.qoy()) {
                        throw cff.akrf(car.aive(-715228391));
                    }
                    GC.KeepAlive(doc);
                    // amki needs a bul. A stream that already is one, including the copy made for
                    // detection, is used as it is. Otherwise the remaining bytes are copied into a
                    // new bul.
                    bul source=stream as bul;
                    if(source==null) { 
                        // Any earlier copy is disposed first, because the variable is about to be
                        // replaced and the finally block only sees the last one.
                        if(copy!=null) {
                            copy.Dispose();
                        }	
                        try {
                            // For a stream that cannot seek, the length is -1. Math.Max turns that
                            // into a starting capacity of 0, and ebz.bevb receives the same -1
                            // together with the qoy() limit.
                            long length=stream.CanSeek ? stream.Length-stream.Position : -1L;
                            copy=new bul(Math.Max(0L, length));
                            ebz.bevb(stream, copy, length, doc.amfl.qoy());
                            GC.KeepAlive(doc);
                            copy.Position=0L;
                        } catch (cff) {
                            throw;
                        } catch(Exception e) {
                            throw cff.akrc(e);
                        }
                        source=copy;
                    }
                    // The second argument is true when source is a copy made by this method, which
                    // the finally block still disposes afterwards.
                    string error=doc.amki(source, object.ReferenceEquals(source, copy), password, this);
                    if(error!=null) { 
                        throw cff.akrf(error);
                    }
                    break;
                case dpt.PostScript:
                    doc.amkb(null, null, stream, this);
                    return;
                case dpt.Image:
                    ReadImage(doc, null, null, stream, ref cache);
                    return;
                default: 
                    throw cff.akrf(car.aive(-715228956));
            }
        } finally {
            cache.Dispose();
            if(copy!=null) { 
                copy.Dispose();
            }
        }
    }

    /// <summary>
    /// Builds a bie for a later AddToDocument instead of filling a document. The null check is
    /// skipped for dpt.Auto, which falls to the image branch. Where a reader is assigned, its type
    /// is checked before any file is opened.
    /// </summary>
    internal bie Load(string path) {
        if(readType != dpt.Auto && path==null) {
            throw new ArgumentNullException(car.aive(-715503386), car.aive(-715229167));
        }
        dpt type=readType;
        bie info;
        switch (type) {
            case dpt.Swf: 
                if(reader!=null && !(reader is cxo)) { 
                    throw cff.akrf(car.aive(-715228560));
                }
                using(FileStream file=new FileStream(path, FileMode.Open, FileAccess.Read)) { 
                    bie swfInfo=ReadSwfInfo(file);
                    // Only the SWF header is read here. The path is stored in abfv so that
                    // AddToDocument opens the file again itself.
                    swfInfo.abfv=path;
                    info=swfInfo;
                }
                break;
            case dpt.Html: 
                if(reader!=null && !(reader is big)) { 
                    throw cff.akrf(car.aive(-715228661));
                }
                return LoadViaReader(path);
            case dpt.Office:
                if(reader!=null && !(reader is big)) { 
                    throw cff.akrf(car.aive(-715228468));
                }
                return LoadConverted(path);
            case dpt.OpenOffice:
                return LoadExternal(path);
            case dpt.Plugin:
                return LoadPlugin(path);
            case dpt.Xps:
                return LoadMarkup(path);
            case dpt.Svg:
                return LoadSized(path);
            case dpt.Pdf:
                return LoadNative(path, false);
            case dpt.Auto:
            case dpt.PostScript:
            case dpt.Image:
            case dpt.Jpeg:
            case dpt.Gif:
            case dpt.Bmp:
            case dpt.Tiff:
            case dpt.Png:
            case dpt.Emf:
            case dpt.Wmf:
            case dpt.Jpeg2000:
            case dpt.Ico:
            case dpt.Raw:
                // dpt.Auto and every image-like type go through bie.abgy with these options
                // attached, and return directly.
                bie imageInfo=new bie();
                imageInfo.abgy(path, this);
                imageInfo.abfu=this;
                return imageInfo;
            case dpt.Text:
                using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read)) { 
                    info=LoadText(stream);
                }
                break;
            default: 
                throw cff.akrf(car.aive(-715228956));
        }
        return info;
    }

    internal bie Load(byte[] data) {
        if(readType != dpt.Auto && data==null) {
            throw new ArgumentNullException(car.aive(-715503373), car.aive(-715228961));
        }
        bie info;
        switch (readType) {
            case dpt.Swf:
                if(reader!=null && !(reader is cxo)) { 
                    throw cff.akrf(car.aive(-715228560));
                }
                // On success the MemoryStream is not disposed. It is stored in abfy so that
                // AddToDocument can read it later, and it is disposed here only if the header read
                // fails.
                MemoryStream stream=new MemoryStream(data, false);
                bie swfInfo;
                try { 
                    swfInfo=ReadSwfInfo(stream);
                } catch { 
                    stream.Dispose();
                    throw;
                }
                swfInfo.abfy=stream;
                return swfInfo;
            case dpt.Html: 
                if(reader!=null && !(reader is big)) { 
                    throw cff.akrf(car.aive(-715228661));
                }
                using(aah tempFile=aah.owj(car.aive(-715247769), data)) { 
                    bie htmlInfo=LoadViaReader(tempFile.own());
                    // As in LoadConverted, abfv receives the temporary file's owm() value and abfw
                    // is set.
                    htmlInfo.abfv=tempFile.owm();
                    htmlInfo.abfw=true;
                    info=htmlInfo;
                }
                break;
            case dpt.Office:
                if(reader!=null && !(reader is big)) { 
                    throw cff.akrf(car.aive(-715228468));
                }
                if(fileExtension==null) {
                    throw cff.akrf(car.aive(-715229056));
                }
                using(aah tempFile=aah.owj(fileExtension, data)) { 
                    info=LoadConverted(tempFile.own());
                }
                break;
            case dpt.OpenOffice:
                ebz.beuy(fileExtension, car.aive(-715229022));
                using(aah tempFile=aah.owj(fileExtension, data)) { 
                    info=LoadExternal(tempFile.own());
                }
                break;
            case dpt.Plugin:
                ebz.beuy(fileExtension, car.aive(-715229005));
                using(aah tempFile=aah.owj(fileExtension, data)) { 
                    info=LoadPlugin(tempFile.own());
                }
                break;
            case dpt.Xps:
                ebz.beuy(fileExtension, car.aive(-715228339));
                using(aah tempFile=aah.owj(fileExtension, data)) { 
                    info=LoadMarkup(tempFile.own());
                }
                break;
            case dpt.Svg:
                using(aah tempFile=aah.owj(fileExtension ?? car.aive(-715248482), data)) { 
                    info=LoadSized(tempFile.own());
                }
                break;
            case dpt.Pdf:
                // PDF bytes go through a temporary file with a fixed extension. LoadNative is told
                // the file is temporary, so it deletes it if opening fails and passes it to the
                // document through ammu on success.
                using(aah tempFile=aah.owj(car.aive(-715248507), data)) { 
                    info=LoadNative(tempFile.owm(), true);
                }
                break;
            case dpt.Auto:
            case dpt.PostScript:
            case dpt.Image:
            case dpt.Jpeg:
            case dpt.Gif:
            case dpt.Bmp:
            case dpt.Tiff:
            case dpt.Png:
            case dpt.Emf:
            case dpt.Wmf:
            case dpt.Jpeg2000:
            case dpt.Ico:
            case dpt.Raw:
                bie imageInfo=new bie();
                imageInfo.abha(data, this);
                imageInfo.abfu=this;
                return imageInfo;
            case dpt.Text:
                return LoadText(data);
            default: 
                throw cff.akrf(car.aive(-715228956));
        }
        return info;
    }

    internal bie Load(Stream stream) {
        if(readType != dpt.Auto && stream==null) {
            throw new ArgumentNullException(car.aive(-715503412), car.aive(-715228375));
        }
        bie info;
        switch (readType) {
            case dpt.Swf:
                if(reader!=null && !(reader is cxo)) { 
                    throw cff.akrf(car.aive(-715228560));
                }
                bie swfInfo=ReadSwfInfo(stream);
                // The caller's stream itself, not a copy, is kept in abfy, so it has to stay open
                // until AddToDocument has read it.
                swfInfo.abfy=stream;
                return swfInfo;
            case dpt.Html: 
                if(reader!=null && !(reader is big)) { 
                    throw cff.akrf(car.aive(-715228661));
                }
                using(aah tempFile=aah.owi(car.aive(-715247769), stream)) { 
                    bie htmlInfo=LoadViaReader(tempFile.own());
                    htmlInfo.abfv=tempFile.owm();
                    htmlInfo.abfw=true;
                    info=htmlInfo;
                }
                break;
            case dpt.Office:
                if(reader!=null && !(reader is big)) { 
                    throw cff.akrf(car.aive(-715228468));
                }
                if(fileExtension==null) {
                    throw cff.akrf(car.aive(-715229056));
                }
                using(aah tempFile=aah.owi(fileExtension, stream)) { 
                    info=LoadConverted(tempFile.own());
                }
                break;
            case dpt.OpenOffice:
                ebz.beuy(fileExtension, car.aive(-715229022));
                using(aah tempFile=aah.owi(fileExtension, stream)) { 
                    info=LoadExternal(tempFile.own());
                }
                break;
            case dpt.Plugin:
                ebz.beuy(fileExtension, car.aive(-715229005));
                using(aah tempFile=aah.owi(fileExtension, stream)) { 
                    info=LoadPlugin(tempFile.own());
                }
                break;
            case dpt.Xps:
                ebz.beuy(fileExtension, car.aive(-715228339));
                using(aah tempFile=aah.owi(fileExtension, stream)) { 
                    info=LoadMarkup(tempFile.own());
                }
                break;
            case dpt.Svg:
                using(aah tempFile=aah.owi(fileExtension ?? car.aive(-715248482), stream)) { 
                    info=LoadSized(tempFile.own());
                }
                break;
            case dpt.Pdf:
                using(aah tempFile=aah.owi(car.aive(-715248507), stream)) { 
                    info=LoadNative(tempFile.owm(), true);
                }
                break;
            case dpt.Auto:
            case dpt.PostScript:
            case dpt.Image:
            case dpt.Jpeg:
            case dpt.Gif:
            case dpt.Bmp:
            case dpt.Tiff:
            case dpt.Png:
            case dpt.Emf:
            case dpt.Wmf:
            case dpt.Jpeg2000:
            case dpt.Ico:
            case dpt.Raw:
                bie imageInfo=new bie();
                imageInfo.abhc(stream, this, false);
                imageInfo.abfu=this;
                return imageInfo;
            case dpt.Text:
                return LoadText(stream);
            default: 
                throw cff.akrf(car.aive(-715228956));
        }
        return info;
    }

    /// <summary>
    /// Matches exactly the types handled by the image branches of Load and AddToDocument.
    /// </summary>
    internal bool UsesImageReader() {
        return readType == dpt.PostScript || readType == dpt.Auto || readType == dpt.Image
            || readType == dpt.Jpeg || readType == dpt.Gif || readType == dpt.Bmp || readType == dpt.Tiff || readType == dpt.Png || readType == dpt.Emf
            || readType == dpt.Wmf || readType == dpt.Jpeg2000 || readType == dpt.Ico || readType == dpt.Raw;
    }

    /// <summary>
    /// The returned id depends on the type. Images return the result of amim. SWF returns the frame
    /// count written by SwfHandler.OnComplete, or 0 when none is written. Html and Office return 0,
    /// and the remaining types return the result of amif. lastInfo is then read from doc for that
    /// id.
    /// </summary>
    internal int AddToDocument(cjc doc, bie info, bool noRevert) {
        int id=0;
        dpt type=readType;
        switch (type) {
            case dpt.Auto:
            case dpt.PostScript:
            case dpt.Image:
            case dpt.Jpeg:
            case dpt.Gif:
            case dpt.Bmp:
            case dpt.Tiff:
            case dpt.Png:
            case dpt.Emf:
            case dpt.Wmf:
            case dpt.Jpeg2000:
            case dpt.Ico:
            case dpt.Raw:
                id=doc.amim(info, noRevert);
                break;
            case dpt.Swf:
                // A one-element array lets SwfHandler.OnComplete pass the frame count back to this
                // method.
                int[] frameCount=new int[1];
                bool owner;
                cxo swfReader=GetSwfReader(frameCount, false, out owner);
                cjc previousDoc=swfReader.atjl();
                try {
                    swfReader.atjm(doc);
                    // A bie from Load(path) carries the file path in abfv. One from the byte or
                    // stream overloads carries a stream in abfy instead.
                    if(info.abfv!=null) { 
                        swfReader.atke(info.abfv);
                    } else {
                        swfReader.atkf(info.abfy, string.IsNullOrEmpty(fileExtension) ? null : new Uri(dav.auko((fileExtension[0]=='.' ? car.aive(-715228403) : car.aive(-715228354)) + fileExtension)).AbsoluteUri);
                    }
                } finally { 
                    swfReader.atjm(previousDoc);
                    if(owner) { 
                        swfReader.Dispose();
                    }
                }
                id=frameCount[0];
                break;
            case dpt.Html:
                // The page from info.abir() goes to PageHandler. clear is false here, so content
                // is added to doc without emptying it first.
                ReadViaReader(doc, info.abfv, false, info.abir());
                break;
            case dpt.Office:
                ReadViaConverter(doc, info.abfv, false, info.abir());
                break;
            case dpt.Xps:
            case dpt.Pdf:
            case dpt.Svg:
            case dpt.OpenOffice:
            case dpt.Plugin:
                // These types need the document built during Load and stored in abfz by
                // CreateInfo. A bie without one is refused.
                if(info.abfz==null) {
                    throw cff.akrf(car.aive(-715227800));
                }
                if(info.abfz!=null) {
                    // Before the transfer, afhf is called on the loaded document's amml(). If the
                    // ammh() entry at index amgk() is an adg, whd is called on each of its pui()
                    // items.
                    info.abfz.amml().afhf();
                    adg pages=info.abfz.ammh()[info.abfz.amgk()] as adg;
                    if(pages!=null) {
                        foreach(asp item in pages.pui()) {
                            item.whd();
                        }
                    }
                }
                // Only PDF passes the loaded document's amgy() as the third argument; the other
                // types pass null.
                id=doc.amif(info.abfz, info.abir(), readType==dpt.Pdf ? info.abfz.amgy() : null);
                break;
            case dpt.Text:
                if(info.abfz==null) {
                    throw cff.akrf(car.aive(-715227800));
                }
                id=doc.amif(info.abfz, info.abir(), info.abfz.amgy());
                break;
            default: 
                throw cff.akrf(car.aive(-715228956));
        }
        lastInfo=doc.amiv(id, car.aive(-715247791));
        // An empty result is stored as null, so callers only need to test for null.
        if(lastInfo==string.Empty) {
            lastInfo=null;
        }
        return id;
    }
    
    /// <summary>
    /// Rewinds to the start and reads the full SWF header; an error string from SwfReader becomes a
    /// cff. Frame count, frame rate and frame bounds are copied into a new bie, and abgp and abgq
    /// are both set to 1920.
    /// </summary>
    private bie ReadSwfInfo(Stream stream) {
        if(stream.Position != 0L) {
            stream.Seek(0L, SeekOrigin.Begin);
        }
        SwfHeader swfHeader=default(SwfHeader);
        using(SwfReader swfReader=new SwfReader(stream, true)) { 
            int reason;
            string error=swfReader.ReadFullHeader(ref swfHeader, out reason);
            if(error!=null) {
                throw cff.akrf(error);
            }
        }
        bie info=new bie();
        info.abfu=this;
        info.abgd=swfHeader.FrameCount;
        info.abgm=swfHeader.FrameRate.Float;
        info.abgn=swfHeader.FrameBounds.Width;
        info.abgo=swfHeader.FrameBounds.Height;
        info.abgp=1920d;
        info.abgq=1920d;
        return info;
    }

    /// <summary>
    /// Reads the file into a scratch cjc with a big reader whose progress events go to
    /// InfoCollector, which fills collector.info. The reader and the scratch document are both
    /// disposed in the finally block. The bie returned therefore holds only the collected values
    /// and the path, not a document. On failure the partly built bie is disposed before the
    /// rethrow.
    /// </summary>
    private bie LoadViaReader(string path) {
        InfoCollector collector=new InfoCollector();
        collector.info=null;
        cjc doc=null;
        big docReader=null;
        try { 
            docReader=new big();
            docReader.aejz(new eea(collector.OnProgress));
            doc=new cjc();
            collector.info = new bie();
            docReader.abke(doc, path);
        } catch {
            if(collector.info!=null) {
                collector.info.Dispose();
            }
            throw;
        } finally {
            if(docReader!=null) { 
                docReader.Dispose();
            }
            if(doc!=null) { 
                doc.Dispose();
            }
        }
        collector.info.abfu=this;
        collector.info.abfv=path;
        return collector.info;
    }

    private bie LoadConverted(string path) {
        // A path that already ends in the fixed HTML extension skips conversion and is measured
        // directly.
        if(path.EndsWith(car.aive(-715247769), StringComparison.OrdinalIgnoreCase)) {
            return LoadViaReader(path);
        }
        // A timeout of zero or less is refused before cra.aqdi, which receives timeout as an
        // argument.
        if(timeout <= 0) {
            throw cff.akrf(car.aive(-715230630));
        }
        cjc tempDoc=null;
        // The conversion writes into a new temporary file with the HTML extension, which
        // LoadViaReader then measures. The aah is disposed in the finally block even on success,
        // after its owm() value has been stored in abfv with abfw set.
        aah tempFile=new aah(car.aive(-715247769));
        try { 
            tempDoc=new cjc();
            cra.aqdi(tempDoc.amfl, timeout, path, tempFile.own(), car.aive(-715230662), password, conversionOption);
            GC.KeepAlive(tempDoc);
            bie info=LoadViaReader(tempFile.own());
            info.abfv=tempFile.owm();
            info.abfw=true;
            return info;
        } finally {
            tempFile.Dispose();
            if(tempDoc!=null) { 
                tempDoc.Dispose();
            }
        }
    }

    /// <summary>
    /// Like LoadSized, LoadExternal and LoadPlugin, this reads fully into a new cjc and wraps it
    /// with CreateInfo. The returned bie holds that document in abfz for AddToDocument.
    /// </summary>
    private bie LoadMarkup(string path) {
        if(timeout <= 0) { 
            throw cff.akrf(car.aive(-715230630));
        }
        cjc tempDoc=new cjc();
        ReadMarkup(tempDoc, path);
        return CreateInfo(tempDoc);
    }

    private bie LoadSized(string path) {
        cjc tempDoc=new cjc();
        ReadSized(tempDoc, path);
        return CreateInfo(tempDoc);
    }

    private bie LoadExternal(string path) {
        cjc tempDoc=new cjc();
        ReadExternal(tempDoc, path);
        return CreateInfo(tempDoc);
    }

    private bie LoadPlugin(string path) {
        cjc tempDoc=new cjc();
        ReadPlugin(tempDoc, path);
        return CreateInfo(tempDoc);
    }

    private bie LoadNative(string path, bool isTemporary) {
        cjc tempDoc=null;
        try {
            tempDoc=new cjc();
            // The nested options carry only the PDF type and this password; no other setting of
            // this instance is passed on. They are disposed after the read and hold no reader.
            using(XReadOptions options=new XReadOptions()) {
                options.SetReadType(dpt.Pdf);
                options.SetPassword(password);
                tempDoc.amjw(path, options);
            }
        } catch {
            // A temporary file is deleted here on failure, because no document is left to take
            // charge of it.
            if(isTemporary && File.Exists(path)) {
                File.Delete(path);
            }
            if(tempDoc!=null) {
                tempDoc.Dispose();
            }
            throw;
        }
        if(isTemporary) {
            // On success a temporary file is handed to the document through ammu.
            tempDoc.ammu(path);
        }
        return CreateInfo(tempDoc);
    }

    /// <summary>
    /// The frame count comes from amlg() and the size from the media box of xkf(); abgp and abgq
    /// are both set to 72. The bie keeps doc in abfz, so doc must stay alive while the bie is in
    /// use.
    /// </summary>
    internal bie CreateInfo(cjc doc) {
        bie info=new bie();
        info.abgd=doc.amlg();
        xd mediaBox=doc.xkf().ipn();
        info.abgn=mediaBox.nec();
        info.abgo=mediaBox.nee();
        info.abgp=72d;
        info.abgq=72d;
        info.abfz=doc;
        info.abfu=this;
        return info;
    }

    private bie LoadText(Stream stream) {
        // The buffer is sized from the whole stream length. The loop repeats because Read may
        // return fewer bytes than asked for, and a count of zero ends it early.
        byte[] data=new byte[stream.Length];
        int offset=0;
        while(offset<data.Length) {
            int count=stream.Read(data, offset, data.Length-offset);
            if(count<=0) {
                break;
            }
            offset+=count;
        }
        return LoadText(data);
    }

    private bie LoadText(byte[] data) {
        // adj.pxj chooses the encoding from the bytes. Code page 1252 gets a Latin font through
        // amhn, and any other encoding gets a Unicode font through amkp.
        Encoding encoding=adj.pxj(data);
        string text=encoding.GetString(data);
        cjc doc=new cjc();
        if(textStyle!=null) { 
            doc.amha().nuy(textStyle.nux());
        } else {
            doc.amha().nvo(1d);
        }
        int fontId=0;
        string font=fontName ?? car.aive(-715227836);
        if(encoding.CodePage==1252) {
            fontId=doc.amhn(font, doq.Latin);
        } else {
            fontId=doc.amkp(font, doq.Unicode, false, true);
        }
        // A font id of zero or less is not selected, which leaves the document's current font in
        // place.
        if(fontId > 0) {
            doc.amgn(fontId);
        }
        int textId=doc.amhp(text);
        // A non-positive id from amhp means no text block was created, and it is raised as an
        // error.
        if(textId <= 0) { 
            throw cff.akrf(car.aive(-715227862));
        }
        bie info=new bie();
        // Each text block's rectangle is read back through amiv, set as amgy(), and its ipo()
        // recorded in abgj, one entry per page. maxWidth and maxHeight keep the largest ipx() and
        // ipz().
        doc.amgy().ifi(doc.amiv(textId, car.aive(-715227852)));
        info.abgj.Add(doc.amgy().ipo());
        double maxWidth=doc.amgy().ipx();
        double maxHeight=doc.amgy().ipz();
        // While ammb reports more text after textId, a page is added with amhi and amgl, and amhr
        // chains a new block to textId. For example, text that needs three pages goes round this
        // loop twice and leaves three entries in abgj.
        while(doc.ammb(textId)) {
            doc.amgl(doc.amhi());
            textId=doc.amhr(text, textId);
            doc.amgy().ifi(doc.amiv(textId, car.aive(-715227852)));
            info.abgj.Add(doc.amgy().ipo());
            if(doc.amgy().ipx()>maxWidth) {
                maxWidth=doc.amgy().ipx();
            }
            if(doc.amgy().ipz()>maxHeight) {
                maxHeight=doc.amgy().ipz();
            }
        }

        // Position back at the start of the first element.
        doc.amlf(1);
        doc.amgy().ifi(info.abgj[0]);

        info.abgd=doc.amlg();
        info.abge=1;
        info.abgn=maxWidth;
        info.abgo=maxHeight;
        info.abgp=72d;
        info.abgq=72d;
        info.abfz=doc;
        info.abfu=this;
        // abiz is set from a format string with the largest width and height, and abiy then copies
        // abiz's ipo().
        info.abiz().ifi(string.Format(car.aive(-715227903), maxWidth, maxHeight));
        info.abiy().ifi(info.abiz().ipo());
        return info;
    }
    
    /// <summary>
    /// After a SWF or reader-based read, this copies xkf() into amgy() through iqo. It does nothing
    /// when amgk() is 0.
    /// </summary>
    private static void ResetRect(cjc doc) {
        if(doc.amgk()==0) {
            return;
        }
        doc.amgy().iqo(doc.xkf());
    }

    /// <summary>
    /// A reader from SetReader must be a cxo. It is returned with owner false, so callers never
    /// dispose it, and it does not get this handler attached. Only a reader built here is wired to
    /// the handler's callbacks.
    /// </summary>
    private cxo GetSwfReader(int[] frameCount, bool fitSize, out bool owner) {
        SwfHandler handler=new SwfHandler();
        handler.fitSize=fitSize;
        handler.options=this;
        handler.frameCount=frameCount;
        if(reader!=null) { 
            cxo existing=reader as cxo;
            if(existing==null) { 
                throw cff.akrf(car.aive(-715228560));
            }
            owner=false;
            return existing;
        }
        // The frame limit is at least 1: a limit of 0 or below gives 1, and a limit of 5 gives 5.
        handler.frameLimit=Math.Max(1L, limit);
        cxo swfReader=new cxo();
        // timeout times TicksPerMillisecond is worked out in long arithmetic. For example, 60000
        // gives 600,000,000 ticks, which is 60 seconds.
        swfReader.atjo(TimeSpan.FromTicks(timeout * TimeSpan.TicksPerMillisecond));
        swfReader.aejz(new eea(handler.OnProgress));
        swfReader.aekb(new bpg(handler.OnComplete));
        owner=true;
        return swfReader;
    }

    /// <summary>
    /// Follows the same ownership rule as GetSwfReader. A reader built here gets PageHandler for
    /// page choice and a completion callback.
    /// </summary>
    private big GetDocReader(int page, out bool owner) {
        PageHandler handler=new PageHandler();
        handler.page=page;
        if(reader!=null) { 
            big existing=reader as big;
            if(existing == null) {
                throw cff.akrf(car.aive(-715228661));
            }
            owner=false;
            return existing;
        }
        big docReader=new big();
        docReader.aejz(new eea(handler.OnProgress));
        docReader.aekb(new bpg((object sender, cru e) =>
            {
                // When a Page item completes, a dqn whose bapi() is above 64 has bapq() called.
                // All other completions are ignored.
                if(e.aqpo() is zn && (zn)e.aqpo()==zn.Page) {
                    dqn item=e.aqpn() as dqn;
                    if(item!=null && item.bapi() > 64) { 
                        item.bapq();
                    }
                }
            }
        ));
        owner=true;
        return docReader;
    }

    private void ReadViaReader(cjc doc, string path, bool clear) {
        ReadViaReader(doc, path, clear, -1);
    }

    /// <summary>
    /// The three-argument overloads pass -1, which means no page choice. Any page below 1 also
    /// makes doc move to page 1 after the read.
    /// </summary>
    private void ReadViaReader(cjc doc, string path, bool clear, int page) {
        if(path==null) {
            throw new ArgumentNullException(car.aive(-715503399), car.aive(-715229167));
        }
        bool owner;
        big docReader=GetDocReader(page, out owner);
        try {
            if(clear) {
                doc.amla();
            }
            docReader.abke(doc, path);
        } finally {
            if(owner) {
                docReader.Dispose();
            }
        }
        if(page < 1) {
            doc.amlf(1);
        }
        ResetRect(doc);
    }

    private void ReadViaConverter(cjc doc, string path, bool clear) {
        ReadViaConverter(doc, path, clear, -1);
    }

    private void ReadViaConverter(cjc doc, string path, bool clear, int page) {
        if(path==null) {
            throw new ArgumentNullException(car.aive(-715503406), car.aive(-715229167));
        }
        bool owner;
        big docReader=GetDocReader(page, out owner);
        // The reader's own password is saved and restored in the finally block, so a shared reader
        // keeps its setting. This instance's password is applied only when the reader has none.
        string previousPassword=docReader.abjp();
        try {
            if(clear) {
                doc.amla();
            }
            if(string.IsNullOrEmpty(docReader.abjp())) {
                docReader.abjq(password);
            }
            docReader.abkg(doc, path, timeout);
        } finally {
            docReader.abjq(previousPassword);
            if(owner) {
                docReader.Dispose();
            }
        }
        if(page < 1) {
            doc.amlf(1);
        }
        ResetRect(doc);
    }

    private void ReadMarkup(cjc doc, string path) {
        if(path==null) {
            throw new ArgumentNullException(car.aive(-715503441), car.aive(-715229167));
        }
        doc.amjy(path, false, this);
    }

    private void ReadExternal(cjc doc, string path) {
        // The external reader sees doc and these options only through DocumentAdapter and
        // OptionsAdapter.
        ahs.rnv(new DocumentAdapter(doc), path, new OptionsAdapter(this));
    }

    private void ReadPlugin(cjc doc, string path) {
        if(path==null) {
            throw new ArgumentNullException(car.aive(-715503432), car.aive(-715229167));
        }
        // Plugin reads clear doc first. The ans object is bound to doc.amfl and disposed whether
        // boe.advd returns or throws.
        doc.amla();
        using(ans plugin=new ans()) {
            plugin.tzq(doc.amfl);
            boe.advd(plugin, path);
        }
    }

    private void ReadSized(cjc doc, string path) {
        if(path==null) {
            throw new ArgumentNullException(car.aive(-715503435), car.aive(-715229167));
        }
        // pageRect and fontName are passed on, so SVG reads use the configured rectangle and font.
        doc.amjz(path, false, pageRect, fontName);
    }

    internal static double ValidResolution(double value) {
        return awy.xxd(value);
    }
    
    /// <summary>
    /// This method has two roles. With doc null it only probes: the input is decoded into cache,
    /// any error is swallowed, and the result says whether a bie with at least one frame was kept.
    /// With doc set, errors propagate, and the cached bie is drawn with one page per frame. A bie
    /// with no frames is disposed and removed from the cache.
    /// </summary>
    private bool ReadImage(cjc doc, string path, byte[] data, Stream stream, ref ImageCache cache) {
        if(cache.GetInfo()==null) {
            bool loaded = false;
            long position=-1L;
            try {
                cache.SetInfo(new bie());
                if(path!=null) {
                    cache.GetInfo().abgx(path);
                } else if(data!=null) {
                    cache.GetInfo().abgz(data);
                } else if(stream!=null) {
                    if(stream.CanSeek) {
                        // The position is saved so that a failed probe can rewind the stream for
                        // the next detection step.
                        position=stream.Position;
                    }
                    cache.GetInfo().abhc(stream, null, true);
                }
                if(cache.GetInfo().abip()>0) { 
                    loaded = true;
                }
            } catch {
                if(doc!=null) {
                    throw;
                }
            } finally {
                if(!loaded && cache.GetInfo()!=null) {
                    cache.GetInfo().Dispose();
                    cache.SetInfo(null);
                }
            }
            if(!loaded && doc==null && position>=0L) {
                stream.Position=position;
            }
        }
        if(doc!=null && cache.GetInfo()!=null) {
            doc.amla();
            xd mediaBox=doc.xkf().ipn();
            // Each side is the image's pixel count times 72 over its resolution, as returned by
            // awy.xxd. For example, abit() 1200 with a resolution of 300 gives 1200*72/300 = 288.
            mediaBox.ned(cache.GetInfo().abit()*72/awy.xxd(cache.GetInfo().abiw()));
            mediaBox.nef(cache.GetInfo().abiu()*72/awy.xxd(cache.GetInfo().abix()));
            doc.amgy().ifi(doc.xkf().ipo());
            // Frames are numbered from 1. Each one is selected with abis, gets a new page, and is
            // added with imageOption; afterwards the document moves back to page 1.
            for(int frame=1, count=cache.GetInfo().abip(); frame<=count; frame++) {
                cache.GetInfo().abis(frame);
                doc.amgl(doc.amhi());
                doc.amil(cache.GetInfo(), imageOption);
            }
            doc.amlf(1);
        }
        return cache.GetInfo()!=null;
    }

    /// <summary>
    /// Returns the first match in this order: signature bytes, extension, image probe, then a wider
    /// signature check. dpt.Auto means nothing matched. An extension recognised by a handler that
    /// is not available raises an error instead.
    /// </summary>
    internal dpt DetectType(string path, byte[] data, Stream stream, bool noPath, bool headerOnly, ref ImageCache cache) {
        // Signature tests need more than four bytes. They run before the extension, so the content
        // wins over a misleading name.
        if(data!=null && data.Length>4) {
            if(cra.aqea(data)) {
                return dpt.Pdf;
            }
            if(cra.aqeb(data)) {
                return dpt.PostScript;
            }
        }
        avr officeType=default(avr);
        bool officeSupported=false;
        bool markupKnown=false;
        bool pluginKnown=false;
        // The extension comes from the path through adj.pwj, or from fileExtension with one
        // leading dot removed, and is lowercased. For example, ".Docx" becomes "docx". An empty
        // extension skips every name test.
        string extension=path!=null ? adj.pwj(path).ToLowerInvariant() : string.IsNullOrEmpty(fileExtension) ? fileExtension : (fileExtension[0]=='.' ? fileExtension.Substring(1) : fileExtension).ToLowerInvariant();
        if(!string.IsNullOrEmpty(extension)) {
            if(extension==car.aive(-715232195) || extension==car.aive(-715227688) || extension==car.aive(-715227693)) {
                return dpt.Pdf;
            }
            if(extension==car.aive(-715255284) || extension==car.aive(-715227731)) {
                return dpt.Svg;
            }
            if(extension==car.aive(-715227738)) {
                return dpt.Html;
            }
            if(extension==car.aive(-715248446)) {
                return dpt.Swf;
            }
            if(extension==car.aive(-715227763) || extension==car.aive(-715227769) || extension==car.aive(-715248420)) {
                return dpt.PostScript;
            }
            if(extension==car.aive(-715228057)) {
                return dpt.Text;
            }
            if(extension==car.aive(-715227760) || extension==car.aive(-715228054)) {
                return dpt.Jpeg;
            }
            if(extension==car.aive(-715228047)) {
                return dpt.Png;
            }
            if(extension==car.aive(-715228085) || extension==car.aive(-715228089)) {
                return dpt.Tiff;
            }
            // A supported office type goes to OpenOffice only when bxv.ahwl also holds. Otherwise
            // markup and plugin handlers are tried before falling back to dpt.Office.
            officeType=bxv.ahwf(extension);
            if(officeType!=default(avr)) {
                officeSupported=bxv.ahwo(officeType);
                if(officeSupported && bxv.ahwl(officeType)) {
                    return dpt.OpenOffice;
                }
            }
            // markupKnown and pluginKnown record that the extension was recognised even when the
            // handler is not available, which decides the error raised below.
            if(ari.vhl(extension)) {
                markupKnown=true;
                if(ari.vhk()) {
                    return dpt.Xps;
                }
            }
            if(boe.advc(extension)) {
                pluginKnown=true;
                if(boe.advb()) {
                    return dpt.Plugin;
                }
            }
            if(officeType!=default(avr) && officeSupported) {
                return dpt.Office;
            }
        }
        // The probe is skipped only when just a header is known with no path and no stream.
        // ReadFile probes by path, ReadData by the full bytes and ReadStream by the stream. With
        // headerOnly set, data is withheld because it is only a header.
        if(!noPath || !headerOnly || stream!=null) {
            if(ReadImage(null, noPath ? null : path, headerOnly ? null : data, stream, ref cache)) {
                return dpt.Image;
            }
        }
        // Reached when no reader accepted the input. The error depends on which recognisers knew
        // the extension, with the case where all three knew it checked first.
        if(officeType!=default(avr) && markupKnown && pluginKnown) {
            throw cff.akrf(car.aive(-715228117));
        }
        if(officeType!=default(avr)) {
            throw cff.akrf(car.aive(-715227931));
        }
        if(markupKnown) {
            throw cff.akrf(car.aive(-715227940));
        }
        if(pluginKnown) {
            throw cff.akrf(car.aive(-715227979));
        }
        // When only a header was sampled, up to 100000 bytes are gathered for the wider aqee and
        // aqef checks. Any failure while gathering is ignored, and detection continues with the
        // bytes it already has.
        if(headerOnly) {
            if(data==null || data.Length<100000) {
                try {
                    if(path!=null) {
                        data=ebz.beve(path, 100000);
                    } else if(stream!=null && stream.CanSeek) {
                        long start=stream.Position;
                        long remaining=stream.Length-start;
                        int wanted=remaining>=100000L ? 100000 : remaining<=0L ? 0 : (int)remaining;
                        int have=data==null ? 0 : data.Length;
                        // For example, with 16 header bytes held and 50000 left in the stream, the
                        // stream skips 16 bytes, those 16 are copied into a 50000-byte buffer,
                        // 49984 more are read, and the finally block restores the position.
                        if(have<wanted) {
                            try {
                                if(have>0) {
                                    stream.Seek(have, SeekOrigin.Current);
                                }
                                byte[] buffer=new byte[wanted];
                                if(have>0) {
                                    Array.Copy(data, 0, buffer, 0, have);
                                }
                                stream.Read(buffer, have, wanted-have);
                                data=buffer;
                            } finally {
                                stream.Position=start;
                            }
                        }
                    }
                } catch {
                }
            }
        }
        if(data!=null && data.Length>4) {
            if(cra.aqee(data)) {
                return dpt.Pdf;
            }
            if(cra.aqef(data)) {
                return dpt.PostScript;
            }
        }
        return dpt.Auto;
    }
    
    [Category("Settings")]
    [Description("Test whether the two XReadOptions are the same.")]
    public bool Equals(XReadOptions rhs) {
        // Compares the same fields that GetHashCode mixes; textStyle and flags take no part. The
        // dictionaries, pageRect and reader are compared through object.Equals.
        return object.ReferenceEquals(this, rhs) || (!object.ReferenceEquals(rhs, null) 
            && extraOption==rhs.extraOption && readModule==rhs.readModule && readOperation==rhs.readOperation && fontName==rhs.fontName && object.Equals(pageRect, rhs.pageRect) && limit==rhs.limit && conversionOption==rhs.conversionOption && object.Equals(extraSettings, rhs.extraSettings) && formatHint==rhs.formatHint && pageOption==rhs.pageOption && fileExtension==rhs.fileExtension && lastInfo==rhs.lastInfo && autoOption==rhs.GetAutoOption() && object.Equals(settings, rhs.settings) && object.Equals(reader, rhs.reader) && password==rhs.password && imageOption==rhs.imageOption && readType==rhs.readType && pageIndex==rhs.pageIndex && timeout==rhs.timeout);
    }

    [Category("Settings")]
    [Description("Test whether the two read options are the same.")]
    public override bool Equals(object rhs) {
        return Equals(rhs as XReadOptions);
    }
    
    [Category("Settings")]
    [Description("A hash code for the XReadOption.")]
    public override int GetHashCode() {
        // Starts at 17 and folds in each field's hash through adj.pvj in a fixed order, with null
        // references counting as 0.
        int value=17;
        adj.pvj(ref value, extraOption.GetHashCode());
        adj.pvj(ref value, readModule.GetHashCode());
        adj.pvj(ref value, readOperation.GetHashCode());
        adj.pvj(ref value, fontName==null ? 0 : fontName.GetHashCode());
        adj.pvj(ref value, pageRect==null ? 0 : pageRect.GetHashCode());
        adj.pvj(ref value, limit.GetHashCode());
        adj.pvj(ref value, conversionOption.GetHashCode());
        adj.pvj(ref value, extraSettings==null ? 0 : extraSettings.GetHashCode());
        adj.pvj(ref value, formatHint.GetHashCode());
        adj.pvj(ref value, pageOption.GetHashCode());
        adj.pvj(ref value, fileExtension==null ? 0 : fileExtension.GetHashCode());
        adj.pvj(ref value, lastInfo==null ? 0 : lastInfo.GetHashCode());
        adj.pvj(ref value, autoOption.GetHashCode());
        adj.pvj(ref value, settings==null ? 0 : settings.GetHashCode());
        adj.pvj(ref value, reader==null ? 0 : reader.GetHashCode());
        adj.pvj(ref value, password==null ? 0 : password.GetHashCode());
        adj.pvj(ref value, imageOption.GetHashCode());
        adj.pvj(ref value, readType.GetHashCode());
        adj.pvj(ref value, pageIndex.GetHashCode());
        adj.pvj(ref value, timeout.GetHashCode());
        return value;
    }
    
    [Category("Settings")]
    public XReadOptions Clone() {
        // The dictionaries are rebuilt with the same entries, so adding to the clone's
        // dictionaries leaves the original's alone, though the values are shared. pageRect is
        // copied through ipl(). reader, textStyle and flags keep the constructor's values, so
        // disposing the clone never disposes this instance's reader.
        XReadOptions otherOptions=new XReadOptions();
        otherOptions.extraOption=extraOption;
        otherOptions.readModule=readModule;
        otherOptions.readOperation=readOperation;
        otherOptions.fontName=fontName;
        otherOptions.pageRect= pageRect == null ? null : pageRect.ipl();
        otherOptions.limit=limit;
        otherOptions.conversionOption=conversionOption;
        otherOptions.extraSettings=null;
        if(extraSettings!=null) {
            otherOptions.extraSettings=new ListDictionary();
            foreach(DictionaryEntry entry in extraSettings) {
                otherOptions.extraSettings.Add(entry.Key, entry.Value);
            }
        }
        otherOptions.formatHint=formatHint;
        otherOptions.pageOption=pageOption;
        otherOptions.fileExtension=fileExtension;
        otherOptions.lastInfo=lastInfo;
        otherOptions.autoOption=autoOption;
        otherOptions.settings=null;
        if(settings!=null) {
            otherOptions.settings=new ListDictionary();
            foreach(DictionaryEntry entry in settings) {
                otherOptions.settings.Add(entry.Key, entry.Value);
            }
        }
        otherOptions.password=password;
        otherOptions.imageOption=imageOption;
        otherOptions.readType=readType;
        otherOptions.pageIndex=pageIndex;
        otherOptions.timeout=timeout;
        return otherOptions;
    }

    /// <summary>
    /// Receives the big reader's progress events in LoadViaReader and writes them into info, which
    /// must be set before the read starts.
    /// </summary>
    private sealed class InfoCollector {
        public bie info;

        internal void OnProgress(object sender, dwm e) {
            zn type=e.bctm().aldm();
            switch(type) {
                default:
                    return;
                case zn.Document:
                    // At the Document stage abgb takes aldq(), or 0 when it has no value. When
                    // aldn() is above 1, aldo(null) is called and the handler returns. The Page
                    // stage does the same with aldv, alds and aldt.
                    info.abgb=e.bctm().aldq().GetValueOrDefault();
                    if(e.bctm().aldn().HasValue) {
                        if(e.bctm().aldn().Value>1) {
                            e.bctm().aldo(null);
                            return;
                        }
                    }
                    break;
                case zn.Page:
                    info.abgc=e.bctm().aldv().GetValueOrDefault();
                    if(e.bctm().alds().HasValue) {
                        if(e.bctm().alds().Value>1) {
                            e.bctm().aldt(null);
                            return;
                        }
                    }
                    break;
                case zn.PageContent:
                    info.abgn=e.bctm().alei().GetValueOrDefault();
                    info.abgo=e.bctm().alek().GetValueOrDefault();
                    info.abgp=96d;
                    info.abgq=96d;
                    // Once the first page content reports its size, with abgp and abgq set to 96,
                    // Cancel is set on the event.
                    e.Cancel=true;
                    break;
            }
        }
    }

    /// <summary>
    /// Fields are filled in by GetSwfReader. options gives access to pageRect when sizing the
    /// frame.
    /// </summary>
    private sealed class SwfHandler {
        public long frameLimit;
        public bool fitSize;
        public XReadOptions options;
        public int[] frameCount;

        internal void OnProgress(object sender, dwm e) {
            if(e.bctm().aldm()==zn.MultiFrameImage) {
                if(e.bctm().aldx().HasValue) {
                    // At the multi-frame stage, aldy receives frameLimit and bctl is called with
                    // that stage before any size fitting.
                    e.bctm().aldy(frameLimit);
                    e.bctl(zn.MultiFrameImage);
                    if(fitSize) {
                        cxo swfReader=sender as cxo;
                        xd rect=swfReader.atjl().amgy().ipn();
                        xd mediaBox=swfReader.atjl().xkf().ipn();
                        // pageRect's ipn().nds() text is applied to both rect and mediaBox first,
                        // so fitting starts from the configured size.
                        if(options.pageRect!=null) {
                            string size=options.pageRect.ipn().nds();
                            rect.ndt(size);
                            mediaBox.ndt(size);
                        }
                        double width=e.bctm().alei().Value;
                        double height=e.bctm().alek().Value;
                        // Cross-multiplying compares shapes without dividing. With nec() 612,
                        // nee() 792 and a 400 by 300 frame, 183600 is less than 316800, so nee
                        // becomes 183600/400 = 459. With a 300 by 800 frame, 489600 is more than
                        // 237600, so nec becomes 297. Equal products change nothing, and rect
                        // shrinks only where it exceeds the new size.
                        double widthProduct=mediaBox.nec()*height;
                        double heightProduct=mediaBox.nee()*width;
                        if(heightProduct>widthProduct) {
                            double newHeight=widthProduct / width;
                            mediaBox.nef(newHeight);
                            if(rect.nee()>newHeight) {
                                rect.nef(newHeight);
                                return;
                            }
                        } else if(heightProduct<widthProduct) {
                            double newWidth=heightProduct / height;
                            mediaBox.ned(newWidth);
                            if(rect.nec()>newWidth) {
                                rect.ned(newWidth);
                            }
                        }
                    }
                }
            }
        }

        internal void OnComplete(object sender, cru e) {
            // The count is written only when aqpq() is true, the completed item is the multi-frame
            // stage, the item is not null and an array was supplied; only AddToDocument supplies
            // one.
            if(e.aqpq() && e.aqpo() is zn && (zn)e.aqpo()==zn.MultiFrameImage && e.aqpn()!=null && frameCount!=null && frameCount.Length!=0) {
                frameCount[0]=e.aqpn().abpj();
            }
        }
    }

    /// <summary>
    /// For a page of 1 or more, a Page event calls aldt(page) when alds() is 1 and aldt(null)
    /// otherwise. Every event, whatever the page, ends with bctl for its own stage.
    /// </summary>
    private sealed class PageHandler {
        public int page;

        internal void OnProgress(object sender, dwm e) {
            if(page>=1 && e.bctm().aldm()==zn.Page) {
                int? count=e.bctm().alds();
                if(count.GetValueOrDefault()==1) {
                    e.bctm().aldt(page);
                } else {
                    e.bctm().aldt(null);
                }
            }
            e.bctl(e.bctm().aldm());
        }
    }

    /// <summary>
    /// Lets the external reader in ReadExternal work on doc through the dla interface. Each member
    /// forwards to a cjc call, and aytz and ayum wrap the results.
    /// </summary>
    private sealed class DocumentAdapter : dla {
        private cjc doc;

        public DocumentAdapter(cjc doc) {
            this.doc=doc;
        }

        public int aytt() {
            return doc.amgk();
        }

        public void aytu(int value) {
            doc.amgl(value);
        }

        public int aytv() {
            return doc.amhe();
        }

        public int aytw() {
            return doc.amle();
        }

        public void aytx(int value) {
            doc.amlf(value);
        }

        public int ayty() {
            return doc.amlg();
        }

        public boj.bom aytz() {
            return new boj.bom(doc.xkf().ipc);
        }

        public void ayua(int value) {
            doc.amjh(value);
        }

        /// <summary>
        /// options.rcu() is cast back to XReadOptions. This holds when options is an
        /// OptionsAdapter, whose rcu returns the options it wraps.
        /// </summary>
        public string ayub(string path, string password, bool flag, agd options) {
            return doc.amjx(path, password, flag, (XReadOptions)options.rcu());
        }

        public void ayuc(string path, agd options) {
            // The options argument is not used here, and amka always receives false.
            doc.amka(path, false);
        }

        public string ayud(int id, string name) {
            return doc.amiv(id, name);
        }

        public int ayue(int id, string name) {
            return doc.amiw(id, name);
        }

        public double ayuf(int id, string name) {
            return doc.amiy(id, name);
        }

        public void ayug(int id, string name, string value) {
            doc.amkr(id, name, value);
        }

        public void arnq(int id, string name, int value) {
            doc.amks(id, name, value);
        }

        public void ayuh(int id, string name, double value) {
            doc.amku(id, name, value);
        }

        public void ayui(int id, string name, DateTime value) {
            doc.amkv(id, name, value);
        }

        public int ayuj(string value) {
            return doc.amhk(value);
        }

        /// <summary>
        /// The language value is cast across enum types by its underlying value.
        /// </summary>
        public int ayuk(string name, WebAlvetor.ABCpdf11.LanguageType language, bool vertical, bool embed) {
            return doc.amkp(name, (doq)language, vertical, embed);
        }

        public int ayul(string value) {
            return doc.amky(value);
        }

        public int ayum() {
            // Fills a new cjg list from ammn().amnz and returns its abpj().
            cjg list=cjg.amnm();
            doc.ammn().amnz(list);
            return list.abpj();
        }
    }

    /// <summary>
    /// Holds at most one bie. It is passed by ref through DetectType and ReadImage so that SetInfo
    /// changes the caller's variable, and a default instance holds null.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ImageCache : IDisposable {
        private bie info;

        public bie GetInfo() {
            return info;
        }

        public void SetInfo(bie value) {
            // Setting the same instance again does nothing, so a bie still in use is not disposed.
            // Any other previous value is disposed before it is replaced.
            if(object.ReferenceEquals(info, value)) {
                return;
            }
            if(info!=null) {
                info.Dispose();
            }
            info=value;
        }

        public void Dispose() {
            // Leaves the cache empty, and on an empty cache it does nothing.
            if(GetInfo()!=null) {
                GetInfo().Dispose();
                SetInfo(null);
            }
        }
    }

    /// <summary>
    /// Presents this instance to the external reader in ReadExternal as agd. It reads live values
    /// on each call, so settings changed after construction are seen. The module and operation
    /// values are cast to chz and eas.
    /// </summary>
    private sealed class OptionsAdapter : agd {
        private XReadOptions options;

        public OptionsAdapter(XReadOptions options) {
            this.options=options;
        }

        public IDisposable rcu() {
            return options;
        }

        public chz rcv() {
            return (chz)options.GetReadModule();
        }

        public eas rcw() {
            return (eas)options.GetReadOperation();
        }

        public string rcx() {
            return options.GetPassword();
        }

        public int rcy() {
            return options.GetTimeout();
        }

        public bool rcz() {
            return options.GetConversionOption();
        }

        public bool rda() {
            return options.GetAutoOption();
        }

        public long rdb() {
            return options.GetLimit();
        }

        public bool rdc() {
            return options.GetExtraOption();
        }
    }
}
}
