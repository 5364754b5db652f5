/*
 * Static helpers that sit between managed callers and native handles (NativeHandle5,
 * DocumentHandle, NativeThingHandle). Many calls pass an out error string to native code and turn
 * it into an IGException, while other exceptions go through IGException.Transcode. Native buffers
 * are copied into managed arrays, streams or bitmaps and then committed or deleted.
 * SaveDocumentToStream drives a ChangeInfo handler through BeginRender, SaveTo, page-by-page
 * Render and EndDocument. The FetchOrCreate methods keep per-id wrappers in a caller-owned
 * IObjectCache and rebuild them when their native handle no longer matches. The rest sniffs
 * formats from leading bytes, measures text width from glyph metrics, and finds a page or form
 * that only draws one image covering a given rectangle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.TaskGarden;

internal static partial class ImageGlueHelpers {
    /// <summary>
    /// Seven tag-to-encoding pairs, read by TryParseLanguage through Utilities.TryParseEnum. The
    /// mapping is many-to-one: three tags resolve to ChineseS and two to ChineseT, so an encoding
    /// cannot be turned back into a single tag.
    /// </summary>
    public static readonly KeyValuePair<string, TextEncoding>[] LanguageTagMap = new KeyValuePair<string, TextEncoding>[] {
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42263977), TextEncoding.Japanese),
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42263875), TextEncoding.ChineseS),
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42432425), TextEncoding.ChineseS),
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42432351), TextEncoding.ChineseS),
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42263976), TextEncoding.ChineseT),
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42432331), TextEncoding.ChineseT),
        new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42263904), TextEncoding.Korean)
    };

    /// <summary>
    /// Bit flags handed to the page Render call as an int. SaveDocumentToStream sets Transparent
    /// when the save handler's result has SupportsTransparency.
    /// </summary>
    private enum RenderFlags {
        None = 0,
        Transparent = 1,
    }

    /// <summary>
    /// Returns value unchanged. Arguments are evaluated before the call, so passing a value read
    /// from owner's native state keeps owner reachable, and unfinalized, until that read has
    /// finished.
    /// </summary>
    public static T PassThrough<T>(object owner, T value) {
        GC.KeepAlive(owner);
        return value;
    }

    /// <summary>
    /// Writes two boolean settings on entry 0 of the handle, the first off and the second on, and
    /// sets the style's SetInt2 value to zero.
    /// </summary>
    public static void ApplyDefaultSettings(NativeHandle5 handle, TextStyleHandle style) {
        handle.SetBool(0, ManifestStrings.ResolveString(-42432366), false);
        handle.SetBool(0, ManifestStrings.ResolveString(-42432263), true);
        style.SetInt2(0);
    }

    /// <summary>
    /// Runs a native call through GetStringValue and maps its failures to IGException. An
    /// IGException thrown inside passes through untouched, and any other exception is wrapped by
    /// IGException.Transcode. A non-null error string reported by the call becomes a new
    /// IGException after the call returns. Several methods below repeat this pattern.
    /// </summary>
    public static void RunChecked(NativeHandle5 handle, NativeCallDispatcher.DispatchCallback callback) {
        string error = null;
        try {
            handle.GetStringValue(callback, out error);
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        }
        if (error != null) {
            throw IGException.Create(error);
        }
    }

    [System.Security.SecuritySafeCritical]
    public static void WriteToStream(NativeHandle5 handle, NativeCallDispatcher.DispatchCallback callback, Stream stream) {
        string error = null;
        if (stream.GetType() == typeof(FileStream) && stream.CanWrite && stream.CanSeek && stream.Position == 0L) {
            Microsoft.Win32.SafeHandles.SafeFileHandle fileHandle = FileIO.GetSafeFileHandle((FileStream)stream);
            if (fileHandle != null && !fileHandle.IsInvalid) {
                // The native write reports the end position. The stream's Position is moved there
                // so managed code continues after the bytes written through the raw handle.
                long position = handle.GetPathText(fileHandle, callback, out error);
                if (error != null) {
                    throw IGException.Create(error);
                }
                stream.Position = position;
                return;
            }
        }
        // On the fallback path, buffer starts as default so the finally can call Commit on it even
        // when GetBufferInfo throws before assigning it.
        MemoryHandle buffer = default(MemoryHandle);
        long length = 0L;
        try {
            handle.GetBufferInfo(callback, null, out buffer, out length, out error);
            if (error != null) {
                throw IGException.Create(error);
            }
            // Bytes are copied only when the buffer does not report IsSatisfied. Otherwise nothing
            // is written and the stream is left as it was.
            if (!buffer.IsSatisfied()) {
                FileIO.WriteUnmanagedBytes(stream, buffer.DangerousGetHandle(), length);
            }
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        } finally {
            // Commit runs whether the copy succeeds or throws.
            buffer.Commit();
        }
    }

    /// <summary>
    /// Creates or truncates the file at path and saves through SaveDocumentToStream with no
    /// ChangeInfo, so a handler is chosen from path. The using block closes the file even when the
    /// save reports an error through the out parameter.
    /// </summary>
    public static void SaveDocument(Document2 document, NativeHandle5 handle, AttributeStateWrapper state, string path, out string error) {
        using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite)) {
            SaveDocumentToStream(document, handle, state, file, path, out error, null);
        }
    }

    /// <summary>
    /// Works like the other overload but passes changeInfo, which SaveDocumentToStream uses instead
    /// of creating a handler from path. The save disposes that handler when it finishes.
    /// </summary>
    public static void SaveDocument(Document2 document, NativeHandle5 handle, AttributeStateWrapper state, ChangeInfo changeInfo, string path, out string error) {
        using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite)) {
            SaveDocumentToStream(document, handle, state, file, path, out error, changeInfo);
        }
    }

    /// <summary>
    /// Saves the handle's pages through a ChangeInfo handler and reports failure through error
    /// instead of throwing. A start-up error returns early, a page render error stops the loop, and
    /// any exception is caught with its Message stored in error. The finally commits the render
    /// handle, disposes the handler (including one supplied by the caller), commits the crop
    /// rectangle and disposes any PooledSource created here.
    /// </summary>
    public static void SaveDocumentToStream(Document2 document, NativeHandle5 handle, AttributeStateWrapper state, Stream stream, string path, out string error, ChangeInfo changeInfo) {
        ChangeInfo info = changeInfo;
        PooledSource pooled = null;
        NativeRect cropBox = default(NativeRect);
        RenderHandle render = default(RenderHandle);
        try {
            // Without a document, a PooledSource is built around the handle and given the
            // attribute state. The handler's SaveTo therefore receives a document in both cases,
            // and this one is disposed in the finally.
            if (document == null && !handle.IsSatisfied()) {
                pooled = new PooledSource();
                pooled.Initialize(handle, null);
                pooled.SaveOptionsProperty.AttributeState = state;
                document = pooled;
            }
            // An error from BeginRender returns with error set. info is still changeInfo at this
            // point, so a caller-supplied handler is disposed even on this early return.
            render = handle.BeginRender(out error);
            if (error != null) {
                return;
            }
            // A render handle that reports IsSatisfied is treated as a failure. It is reported
            // with a fixed message rather than an exception.
            if (render.IsSatisfied()) {
                error = ManifestStrings.ResolveString(-42432318);
                return;
            }
            // A handler is created from path only when the caller gave none. path is not read
            // anywhere else, so it matters only in that case.
            if (info == null) {
                info = PathHandlers.CreateHandler(path, state);
            }
            // When the named integer attribute is 0, a full collection that waits for finalizers
            // runs here. Another collection also runs before each page that is rendered.
            bool collectGarbage = handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42432218), null) == 0;
            if (collectGarbage) {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // The native callback dispatches through CommandDispatcher into info, so native page
            // rendering calls back into the same handler that SaveTo was given.
            NativeCallback callback = new NativeCallback(new CommandDispatcher(info).Dispatch);
            RenderOptionsHandle options = render.GetOptions();
            info.SaveTo(document, stream);
            // The handler's format flags are read only after SaveTo, so they may depend on the
            // document and stream given to it.
            if ((info.GetResult() & FormatKind.RequiresCrop) != 0) {
                options.SetCrop(true);
            }
            RenderFlags flags = RenderFlags.None;
            if ((info.GetResult() & FormatKind.SupportsTransparency) != 0) {
                flags |= RenderFlags.Transparent;
            }
            // Pages are numbered from 1 to GetPageCount inclusive. A count of 3 visits pages 1, 2
            // and 3. A count of 0 renders nothing but still reaches EndDocument.
            DocumentHandle documentHandle = handle.GetInfo();
            cropBox = NativeRect.Create();
            for (int page = 1, count = handle.GetPageCount(); page <= count; page++) {
                NativeThingHandle pageObject = default(NativeThingHandle);
                try {
                    pageObject = FetchEntry(documentHandle, handle.GetPageId(page), false, null);
                    // A page is rendered only when its entry is present, its type is Page and its
                    // bounds can be read into cropBox. Other ids are skipped silently. The same
                    // cropBox is refilled for each page and passed to the options.
                    if (!pageObject.IsSatisfied() && pageObject.GetObjectType().Value == ObjectKind2.Page && pageObject.TryGetBounds(cropBox)) {
                        options.SetCropBox(cropBox);
                        if (collectGarbage) {
                            GC.Collect();
                        }
                        // The first page error stops the loop, and EndDocument is then never called;
                        // the handler is still disposed.
                        error = pageObject.Render(callback, IntPtr.Zero, render, (int)flags);
                        if (error != null) {
                            return;
                        }
                    }
                } finally {
                    // Each fetched page entry is committed in this finally, including when Render
                    // reports an error and the method returns.
                    if (!pageObject.IsSatisfied()) {
                        pageObject.Commit();
                    }
                }
            }
            info.EndDocument();
        } catch (Exception ex) {
            // Exceptions do not escape. Their message becomes the error result, so callers find
            // out about failure only by checking error.
            error = ex.Message;
        } finally {
            if (!render.IsSatisfied()) {
                render.Commit();
            }
            if (info != null) {
                info.Dispose();
            }
            if (!cropBox.IsSatisfied()) {
                cropBox.Commit();
            }
            if (pooled != null) {
                pooled.Dispose();
            }
        }
    }

    /// <summary>
    /// Picks the font whose weight is closest to the request within +/- tolerance and whose italic
    /// flag matches exactly. Among fonts in range, one whose IsUsableEncoding is false beats one
    /// where it is true. Ties on distance go to the shorter full name, and among equal-length
    /// names the first one seen is kept. Null entries are skipped, and null is returned when
    /// nothing matches.
    /// </summary>
    public static XFontT SelectBestFont<XFontT>(IEnumerable<XFontT> fonts, int weight, int tolerance, bool italic) where XFontT : class, IHandleProvider<FontHandle> {
        if (fonts == null) {
            return null;
        }
        // Worked window: weight 400 with tolerance 100 gives lower 300 and upper 500, and the test
        // below includes both ends.
        int upper = weight;
        int lower = weight;
        // The tolerance window saturates at int limits instead of wrapping; a zero or negative
        // tolerance allows only an exact weight.
        if (tolerance > 0) {
            upper = weight + tolerance;
            if (upper < weight) {
                upper = int.MaxValue;
            }
            lower = weight - tolerance;
            if (lower > weight) {
                lower = int.MinValue;
            }
        }
        XFontT best = null;
        FontHandle bestHandle = default(FontHandle);
        int bestDistance = 0;
        // Encoding usability and full name of the current best are only fetched when a
        // comparison needs them, and are cached afterwards.
        bool? bestUsable = null;
        string bestName = null;
        foreach (XFontT font in fonts) {
            if (font == null) {
                continue;
            }
            FontHandle handle = font.NPtr;
            int fontWeight = handle.Weight();
            // A weight outside the window or a mismatched italic flag rejects the font before any
            // other property is read.
            if (fontWeight > upper || fontWeight < lower || handle.IsItalic() != italic) {
                continue;
            }
            int distance = Math.Abs(fontWeight - weight);
            // The first acceptable font becomes best without consulting encoding or name. Those
            // values are fetched only once a second candidate appears.
            if (best == null) {
                best = font;
                bestHandle = handle;
                bestDistance = distance;
                continue;
            }
            bool usable = handle.IsUsableEncoding();
            if (!bestUsable.HasValue) {
                bestUsable = bestHandle.IsUsableEncoding();
            }
            // A candidate whose encoding is not usable replaces a usable best regardless of
            // distance. For example, a usable best at distance 0 loses to an unusable font at
            // distance 90. A usable candidate set against an unusable best matches neither branch
            // and is dropped.
            if (!usable && bestUsable.Value) {
                best = font;
                bestHandle = handle;
                bestDistance = distance;
                bestUsable = usable;
                bestName = null;
            } else if (usable == bestUsable.Value) {
                string name = null;
                // A closer candidate of the same usability wins at once. An equal distance falls
                // to the name-length test, and a farther candidate is skipped.
                if (distance >= bestDistance) {
                    if (distance != bestDistance) {
                        continue;
                    }
                    name = handle.FullName();
                    if (bestName == null) {
                        bestName = bestHandle.FullName();
                    }
                    if (name.Length >= bestName.Length) {
                        continue;
                    }
                }
                best = font;
                bestHandle = handle;
                bestDistance = distance;
                bestUsable = usable;
                // When the win came from a smaller distance, name is still null here. bestName is
                // therefore cleared and fetched again only if a later tie needs it.
                bestName = name;
            }
        }
        return best;
    }

    /// <summary>
    /// Fetches the buffer selected by indices and returns it uncommitted. Unlike the byte[]
    /// overload, this method has no finally that commits it. length is set by the native call.
    /// </summary>
    public static MemoryHandle ReadBuffer(NativeHandle5 handle, NativeCallDispatcher.DispatchCallback callback, int[] indices, out long length) {
        string error = null;
        try {
            MemoryHandle buffer;
            handle.GetBufferInfo(callback, indices, out buffer, out length, out error);
            if (error == null) {
                return buffer;
            }
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        }
        // Reached only when the call returned an error string.
        throw IGException.Create(error);
    }

    /// <summary>
    /// Copies the whole native buffer into a new managed array and commits the buffer in the
    /// finally. A length beyond Int32 range is refused with an IGException, and a zero or negative
    /// length gives an empty array. A buffer that reports IsSatisfied yields a zero-filled array of
    /// the reported size.
    /// </summary>
    public static byte[] ReadBuffer(NativeHandle5 handle, NativeCallDispatcher.DispatchCallback callback) {
        string error = null;
        long length = 0L;
        MemoryHandle buffer = default(MemoryHandle);
        try {
            handle.GetBufferInfo(callback, null, out buffer, out length, out error);
            if (error != null) {
                throw IGException.Create(error);
            }
            if (Utilities.ExceedsInt32(length)) {
                throw IGException.Create(ManifestStrings.ResolveString(-42181742));
            }
            int size = length <= 0L ? 0 : (int)length;
            byte[] data = new byte[size];
            if (!buffer.IsSatisfied()) {
                NativeInterop.CopyArray(buffer.DangerousGetHandle(), data, 0, size);
            }
            return data;
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        } finally {
            buffer.Commit();
        }
    }

    /// <summary>
    /// Reads a record chosen by start and mode, passing text together with its length and the three
    /// option booleans in order. The native result is copied into a new array, and the buffer is
    /// committed in the finally.
    /// </summary>
    public static byte[] ReadRegion(NativeHandle5 handle, int start, int mode, string text, bool optionA, bool optionB, bool optionC) {
        int length = 0;
        string error = null;
        MemoryHandle buffer;
        handle.ReadRecord(start, mode, text, text.Length, optionA, optionB, optionC, out buffer, out length, out error);
        if (error != null) {
            throw IGException.Create(error);
        }
        // A negative length is treated as no result, and an empty array is returned.
        if (length < 0) {
            length = 0;
        }
        try {
            byte[] data = new byte[length];
            // A buffer that reports IsSatisfied leaves the array zero-filled at the reported
            // length.
            if (!buffer.IsSatisfied()) {
                NativeInterop.CopyArray(buffer.DangerousGetHandle(), data, 0, length);
            }
            return data;
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        } finally {
            buffer.Commit();
        }
    }

    /// <summary>
    /// Byte-array counterpart of the string overload. It follows the same flow through
    /// ReadBytesRecord, passes bytes.Length as the input length, and clamps a negative result
    /// length to 0.
    /// </summary>
    public static byte[] ReadRegion(NativeHandle5 handle, int start, int mode, byte[] bytes, bool optionA, bool optionB, bool optionC) {
        int length = 0;
        string error = null;
        MemoryHandle buffer;
        handle.ReadBytesRecord(start, mode, bytes, bytes.Length, optionA, optionB, optionC, out buffer, out length, out error);
        if (error != null) {
            throw IGException.Create(error);
        }
        if (length < 0) {
            length = 0;
        }
        try {
            byte[] data = new byte[length];
            if (!buffer.IsSatisfied()) {
                NativeInterop.CopyArray(buffer.DangerousGetHandle(), data, 0, length);
            }
            return data;
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        } finally {
            buffer.Commit();
        }
    }

    /// <summary>
    /// Builds an XmlSceneLoader from xml, configures its settings and renders into document. A null
    /// rectText, baseUrl or scale leaves the loader's own value in place, while transparency is set
    /// on every call. Settings are enabled when a named integer info value of the document is
    /// non-zero.
    /// </summary>
    public static void RenderPage(Document2 document, string xml, string rectText, bool transparent, string baseUrl, double? scale) {
        try {
            XmlSceneLoader loader = new XmlSceneLoader(xml);
            loader.GetSettings().SetEnabled(document.GetInfoInt(0, ManifestStrings.ResolveString(-42432202)) != 0);
            if (rectText != null) {
                loader.GetSettings().GetContext().Text = rectText;
            }
            loader.GetSettings().SetTransparent(transparent);
            if (baseUrl != null) {
                loader.GetSettings().SetBaseUrl(baseUrl);
            }
            if (scale.HasValue) {
                loader.GetSettings().SetScale(scale.Value);
            }
            loader.Render(document);
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        }
    }

    /// <summary>
    /// Shorthand for level 0, which reaches the native call as 1 through OffsetByOne.
    /// </summary>
    public static string RecognizeText(NativeHandle5 handle, byte[] data, string options, bool flag) {
        return RecognizeText(handle, data, options, flag, 0);
    }

    public static string RecognizeText(NativeHandle5 handle, NativeImageStream stream, bool extraFlag, string options, bool flag) {
        return RecognizeText(handle, stream, extraFlag, options, flag, 0);
    }

    /// <summary>
    /// Returns the native error string instead of throwing; null means success. Bit 0 of the flags
    /// carries flag.
    /// </summary>
    public static string RecognizeText(NativeHandle5 handle, byte[] data, string options, bool flag, int level) {
        string error = null;
        int flags = flag ? 1 : 0;
        handle.ReadFromData(data, -1, options, flags, OffsetByOne(level), null, out error);
        return error;
    }

    /// <summary>
    /// Flags combine bit 0 for flag and bit 1 for extraFlag: both true gives 3, and extraFlag alone
    /// gives 2. The stream's native pointer is passed by reference with its Position and Length.
    /// The finally writes whatever pointer the call left back into the stream, even when the call
    /// throws.
    /// </summary>
    public static string RecognizeText(NativeHandle5 handle, NativeImageStream stream, bool extraFlag, string options, bool flag, int level) {
        string error = null;
        int flags = flag ? 1 : 0;
        if (extraFlag) {
            flags |= 2;
        }
        nint pointer = stream.GetHandlePointer();
        try {
            handle.ReadHandleRecord(ref pointer, stream.Position, stream.Length, options, flags, OffsetByOne(level), null, out error);
            // Keeps stream reachable until the native call that uses its pointer has returned.
            GC.KeepAlive(stream);
        } finally {
            stream.SetHandlePointer(pointer);
        }
        return error;
    }

    /// <summary>
    /// Adds one to level for the native calls, so 0 becomes 1 and -1 becomes 0.
    /// </summary>
    public static int OffsetByOne(int value) {
        return value + 1;
    }

    /// <summary>
    /// Parses text into doubles and stores them from index 0. Null text passes a null array with a
    /// count of 0. The return value is whatever the handle's SetDoubleArray returns.
    /// </summary>
    public static int ParseAndStoreDoubles(NativeHandle5 handle, string text, bool flag) {
        double[] values = text == null ? null : Utilities.ParseDoubleArray(text);
        return handle.SetDoubleArray(values, 0, values == null ? 0 : values.Length, flag);
    }

    /// <summary>
    /// Integer counterpart that passes false as the last argument and discards the handle's result.
    /// </summary>
    public static void ParseAndStoreInts(NativeHandle5 handle, string text) {
        int[] values = text == null ? null : Utilities.ParseIntArray(text);
        handle.SetArray(values, 0, values == null ? 0 : values.Length, false);
    }

    /// <summary>
    /// Branches on a string attribute of entry id. If it matches the tested value, an integer
    /// attribute names a target entry. A zero target just sets one value on id. Otherwise a target
    /// attribute is compared with a constant; if it differs, another target attribute is copied
    /// into id and the same value is set, and if it is equal, id is left unchanged. Any other
    /// attribute value leads to four writes, the first an empty string.
    /// </summary>
    public static void NormalizeEntry(NativeHandle5 handle, int id) {
        if (handle.GetStringAttribute(id, ManifestStrings.ResolveString(-42432231), null) == ManifestStrings.ResolveString(-42021087)) {
            int target = handle.GetIntAttribute(id, ManifestStrings.ResolveString(-42432157), null);
            if (target == 0) {
                handle.SetStringValue(id, ManifestStrings.ResolveString(-42432144), ManifestStrings.ResolveString(-42065539));
                return;
            }
            string value = handle.GetStringAttribute(target, ManifestStrings.ResolveString(-42432166), null);
            if (value != ManifestStrings.ResolveString(-42065539)) {
                value = handle.GetStringAttribute(target, ManifestStrings.ResolveString(-42208626), null);
                handle.SetStringValue(id, ManifestStrings.ResolveString(-42028437), value);
                handle.SetStringValue(id, ManifestStrings.ResolveString(-42432144), ManifestStrings.ResolveString(-42065539));
            }
        } else {
            handle.SetStringValue(id, ManifestStrings.ResolveString(-42432086), string.Empty);
            handle.SetStringValue(id, ManifestStrings.ResolveString(-42432069), ManifestStrings.ResolveString(-42045574));
            handle.SetStringValue(id, ManifestStrings.ResolveString(-42432125), ManifestStrings.ResolveString(-42021087));
            handle.SetStringValue(id, ManifestStrings.ResolveString(-42432144), ManifestStrings.ResolveString(-42065539));
        }
    }

    /// <summary>
    /// Issues two native commands on the same key. With no provider, command 3 returns a
    /// hexadecimal pointer that InvokePinned receives for the Culture context, and then command 0
    /// is issued. With a provider, command 4 returns the pointer and SetObject binds the provider
    /// to it. A reply that fails hex parsing raises the same IGException in both branches.
    /// </summary>
    public static void ApplyCultureSettings(NativeHandle5 handle, IFormatProvider provider) {
        string result;
        string error = null;
        nint pointer;
        if (provider == null) {
            result = handle.InvokeCommand(LookupKeys2.LookupKey003, 0, 3, null, out error);
            if (error != null) {
                throw IGException.Create(error);
            }
            if (!Utilities.TryParseHexPointer(result, 0, result.Length, out pointer)) {
                throw IGException.Create(ManifestStrings.ResolveString(-42432108));
            }
            NativeCallDispatcher.HookMode.InvokePinned(NativeContext2.Culture, pointer);
            handle.InvokeCommand(LookupKeys2.LookupKey003, 0, 0, null, out error);
            if (error != null) {
                throw IGException.Create(error);
            }
        } else {
            result = handle.InvokeCommand(LookupKeys2.LookupKey003, 0, 4, null, out error);
            if (error != null) {
                throw IGException.Create(error);
            }
            if (!Utilities.TryParseHexPointer(result, 0, result.Length, out pointer)) {
                throw IGException.Create(ManifestStrings.ResolveString(-42432108));
            }
            NativeCallDispatcher.HookMode.SetObject(NativeContext2.Culture, pointer, provider);
        }
    }

    /// <summary>
    /// Convenience form with mode 0, empty fourth and suffix fields, and number -1. An error string
    /// from the full overload is raised as an IGException. For example, code 7 with first a, second
    /// b, third c and a text untouched by the replacements builds 7|a|b|c||t||-1 followed by the
    /// flag-dependent ending.
    /// </summary>
    public static void BuildOptionString(NativeHandle5 handle, int code, string first, string second, string third, string text, bool flag) {
        string error = null;
        BuildOptionString(handle, 0, code, first, second, third, string.Empty, text, string.Empty, -1, flag, out error);
        if (error != null) {
            throw IGException.Create(error);
        }
    }

    /// <summary>
    /// Builds a pipe-separated command string and runs it under LookupKey001, with mode as the
    /// command number. The first four fields are rejected if they contain '|', the field separator.
    /// text is not checked but goes through two substring replacements, and suffix is appended as
    /// given. Both numbers use invariant formatting, so the current culture cannot change the minus
    /// sign.
    /// </summary>
    public static string BuildOptionString(NativeHandle5 handle, int mode, int code, string first, string second, string third, string fourth, string text, string suffix, int number, bool flag, out string error) {
        // first and second share one error message, while third and fourth each have their own.
        if (first.IndexOf('|') >= 0 || second.IndexOf('|') >= 0) {
            throw IGException.Create(ManifestStrings.ResolveString(-42432009));
        }
        if (third.IndexOf('|') >= 0) {
            throw IGException.Create(ManifestStrings.ResolveString(-42432036));
        }
        if (fourth.IndexOf('|') >= 0) {
            throw IGException.Create(ManifestStrings.ResolveString(-42430920));
        }
        StringBuilder builder = new StringBuilder();
        builder.Append(code.ToString(NumberFormatInfo.InvariantInfo));
        builder.Append('|').Append(first);
        builder.Append('|').Append(second);
        builder.Append('|').Append(third);
        builder.Append('|').Append(fourth);
        builder.Append('|');
        // Null or empty text leaves its field empty, which gives two adjacent separators.
        if (!string.IsNullOrEmpty(text)) {
            builder.Append(text.Replace(ManifestStrings.ResolveString(-42292584), ManifestStrings.ResolveString(-42054754)).Replace(ManifestStrings.ResolveString(-42072029), ManifestStrings.ResolveString(-42430952)));
        }
        builder.Append('|').Append(suffix);
        builder.Append('|').Append(number.ToString(NumberFormatInfo.InvariantInfo));
        // No separator precedes this ending, so it extends the number field.
        builder.Append(flag ? ManifestStrings.ResolveString(-42430866) : ManifestStrings.ResolveString(-42430959));
        return handle.InvokeCommand(LookupKeys2.LookupKey001, 0, mode, builder.ToString(), out error);
    }

    /// <summary>
    /// Static command under LookupKey002 with text as the payload, not tied to any handle instance.
    /// An error string becomes an IGException.
    /// </summary>
    public static void ResetSession(string text) {
        string error = null;
        NativeHandle5.InvokeStaticCommand(LookupKeys2.LookupKey002, 0, 0, text, out error);
        if (error != null) {
            throw IGException.Create(error);
        }
    }

    /// <summary>
    /// Returns the handle for entry id or the default handle. A negative id and an id the document
    /// reports as invalid are separate cases, each with its own message when throwOnMissing is
    /// true. With throwOnMissing false, both give default, which the callers here test with
    /// IsSatisfied before committing a real entry.
    /// </summary>
    public static NativeThingHandle FetchEntry(DocumentHandle document, int id, bool throwOnMissing, NativeCallDispatcher.DispatchCallback callback) {
        if (id < 0) {
            if (throwOnMissing) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42430873));
            }
            return default(NativeThingHandle);
        }
        NativeThingHandle entry = document.GetObject(id, callback);
        if (entry.IsInvalid()) {
            if (throwOnMissing) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42430862));
            }
            return default(NativeThingHandle);
        }
        return entry;
    }

    /// <summary>
    /// Returns the cached wrapper for id while it still matches the document; otherwise it creates
    /// and caches a new one. A cached object is dropped first if its handle reports IsSatisfied or
    /// now carries another id. It is reused only when the freshly fetched entry equals its handle
    /// and has the type it was created with. In that case the fresh entry is committed, because the
    /// wrapper keeps its own handle.
    /// </summary>
    public static ObjT FetchOrCreateObject<ObjMapT, ObjT, SoupT>(IObjectCache<ObjT, SoupT> cache, ObjMapT map, SoupT soup, DocumentHandle document, int id, bool throwOnMissing, NativeCallDispatcher.DispatchCallback callback) where ObjMapT : IObjectCache<ObjT, SoupT> where ObjT : class where SoupT : class {
        ObjT obj;
        NativeThingHandle cachedHandle = default(NativeThingHandle);
        map.Objs.TryGetValue(id, out obj);
        if (obj != null) {
            cachedHandle = map.GetN(obj);
            if (cachedHandle.IsSatisfied() || cachedHandle.GetId() != id) {
                map.Objs.Remove(id);
                obj = null;
            }
        }
        NativeThingHandle entry = FetchEntry(document, id, throwOnMissing, callback);
        // Keeps soup reachable until after the native fetch.
        GC.KeepAlive(soup);
        if (obj != null && !entry.IsSatisfied() && NativeThingHandle.AreEqual(cachedHandle, entry) && entry.GetObjectType().Value == map.GetCreationType(obj)) {
            entry.Commit();
            return obj;
        }
        GC.KeepAlive(obj);
        // When the fetch yields the default handle, null is stored for id, so Objs can hold null
        // values.
        obj = !entry.IsSatisfied() ? map.CreateObj(entry, soup) : null;
        map.Objs[id] = obj;
        return obj;
    }

    /// <summary>
    /// Ids of zero and below return false without a lookup, whereas FetchEntry accepts 0. Otherwise
    /// the HighFlag of the entry's type is read, and the entry is committed before returning.
    /// </summary>
    public static bool HasAlphaChannel(DocumentHandle document, int id) {
        if (id <= 0) {
            return false;
        }
        NativeThingHandle entry = document.GetObject(id, null);
        if (entry.IsInvalid() || entry.IsSatisfied()) {
            return false;
        }
        bool hasAlpha = entry.GetObjectType().HighFlag;
        entry.Commit();
        return hasAlpha;
    }

    /// <summary>
    /// Same contract as FetchEntry, but the lookup goes through GetFilteredObject with flag, the
    /// allowed kinds and depth. The two failure cases again have distinct messages.
    /// </summary>
    public static NativeThingHandle FetchFilteredEntry(DocumentHandle document, int id, bool throwOnMissing, bool flag, ObjectKind2[] kinds, int depth) {
        if (id < 0) {
            if (throwOnMissing) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42430903));
            }
            return default(NativeThingHandle);
        }
        NativeThingHandle entry = document.GetFilteredObject(id, flag, kinds, depth);
        if (entry.IsInvalid()) {
            if (throwOnMissing) {
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42430908));
            }
            return default(NativeThingHandle);
        }
        return entry;
    }

    /// <summary>
    /// The root is fetched with id -1. An invalid result gives the default handle, and neither case
    /// throws.
    /// </summary>
    public static NativeThingHandle FetchRootEntry(DocumentHandle document, NativeCallDispatcher.DispatchCallback callback) {
        NativeThingHandle entry = document.GetObject(-1, callback);
        if (!entry.IsInvalid()) {
            return entry;
        }
        return default(NativeThingHandle);
    }

    /// <summary>
    /// Root version of FetchOrCreateObject, cached under key -1. The staleness test checks only
    /// IsSatisfied on the cached handle, without the id comparison. Reuse still needs an equal
    /// handle and a matching creation type.
    /// </summary>
    public static ObjT FetchOrCreateRoot<ObjMapT, ObjT, SoupT>(IObjectCache<ObjT, SoupT> cache, ObjMapT map, SoupT soup, DocumentHandle document, NativeCallDispatcher.DispatchCallback callback) where ObjMapT : IObjectCache<ObjT, SoupT> where ObjT : class where SoupT : class {
        ObjT obj;
        NativeThingHandle cachedHandle = default(NativeThingHandle);
        map.Objs.TryGetValue(-1, out obj);
        if (obj != null) {
            cachedHandle = map.GetN(obj);
            if (cachedHandle.IsSatisfied()) {
                map.Objs.Remove(-1);
                obj = null;
            }
        }
        NativeThingHandle entry = FetchRootEntry(document, callback);
        GC.KeepAlive(soup);
        if (obj != null && !entry.IsSatisfied() && NativeThingHandle.AreEqual(cachedHandle, entry) && entry.GetObjectType().Value == map.GetCreationType(obj)) {
            entry.Commit();
            return obj;
        }
        GC.KeepAlive(obj);
        obj = !entry.IsSatisfied() ? map.CreateObj(entry, soup) : null;
        map.Objs[-1] = obj;
        return obj;
    }

    /// <summary>
    /// Follows a chain of Reference atoms through document entries. Each step reads the id stored
    /// under LookupKey36, fetches that entry and takes its atom. The walk succeeds at the first
    /// non-Reference atom: it returns that entry, leaves the atom in atom and the last Reference
    /// atom in previousAtom; with one hop that is the caller's own atom. A missing atom, or a chain
    /// still unresolved after 20 fetches, returns default for all three. A non-Reference start
    /// returns defaults and leaves atom untouched.
    /// </summary>
    public static NativeThingHandle ReadDescriptorChain(DocumentHandle document, ref AtomHandle atom, out AtomHandle previousAtom) {
        AtomHandle previous = default(AtomHandle);
        NativeThingHandle entry = default(NativeThingHandle);
        if (atom.GetAtomValue() == AtomFlags.Reference) {
            bool failed = false;
            bool ownsPrevious = false;
            try {
                int depth = 0;
                while (true) {
                    int id = atom.GetInt(LookupKeys.LookupKey36, 0);
                    if (!entry.IsSatisfied()) {
                        entry.Commit();
                        entry = default(NativeThingHandle);
                    }
                    entry = FetchEntry(document, id, false, null);
                    // The caller's starting atom is never committed here. ownsPrevious becomes
                    // true only from the second step, so only atoms taken from fetched entries are
                    // committed when they are replaced.
                    if (ownsPrevious && !previous.IsSatisfied()) {
                        previous.Commit();
                    }
                    previous = atom;
                    atom = default(AtomHandle);
                    if (depth > 0) {
                        ownsPrevious = true;
                    }
                    if (!entry.IsSatisfied()) {
                        atom = entry.GetAtom();
                    }
                    if (!atom.IsSatisfied() && atom.GetAtomValue() != AtomFlags.Reference) {
                        break;
                    }
                    if (atom.IsSatisfied() || depth >= 19) {
                        failed = true;
                        atom = default(AtomHandle);
                        previousAtom = default(AtomHandle);
                        return default(NativeThingHandle);
                    }
                    depth++;
                }
            } catch {
                // Any exception marks the walk as failed, so the finally commits the owned atom
                // and the current entry before the exception is rethrown.
                failed = true;
                throw;
            } finally {
                if (failed) {
                    if (ownsPrevious && !previous.IsSatisfied()) {
                        previous.Commit();
                    }
                    if (!entry.IsSatisfied()) {
                        entry.Commit();
                    }
                }
            }
        }
        previousAtom = previous;
        return entry;
    }

    /// <summary>
    /// Returns the base pointer plus offset only when the bytes from offset to offset + length lie
    /// inside the handle's buffer, and zero otherwise. With size 100, offset 90 and length 10 the
    /// end is 100 and passes; length 11 gives 101 and returns zero. A negative offset or length, or
    /// a zero base pointer, also returns zero.
    /// </summary>
    public static nint GetBufferPointer(NativeHandle5 handle, long offset, int length) {
        if (offset < 0L || length < 0) {
            return IntPtr.Zero;
        }
        nint basePointer = IntPtr.Zero;
        ulong size = 0ul;
        handle.GetHandles(out basePointer, out size);
        if (basePointer == IntPtr.Zero) {
            return IntPtr.Zero;
        }
        if ((ulong)(offset + length) > size) {
            return IntPtr.Zero;
        }
        return NumericHelper.OffsetPointer(basePointer, offset);
    }

    /// <summary>
    /// Builds, but does not throw, an IGException with a fixed message.
    /// </summary>
    public static Exception CreateStandardError() {
        return IGException.Create(ManifestStrings.ResolveString(-42430893));
    }

    /// <summary>
    /// Joins the distinct messages of exception's inner exceptions after prefix, in first-seen
    /// order, with a separator only between kept messages; messages A, B, A give prefix + A +
    /// separator + B. suffix is added only to RemoteProcessTerminatedException messages, so that
    /// message and the same text from another type count as different. last ends as the final inner
    /// exception, or as exception itself when there are none.
    /// </summary>
    public static string CombineExceptionMessages(string prefix, string suffix, CollectiveException exception, out Exception last) {
        StringBuilder builder = new StringBuilder(prefix);
        Dictionary<string, bool> seen = new Dictionary<string, bool>();
        last = exception;
        foreach (Exception inner in exception.GetInnerExceptions()) {
            last = inner;
            string message;
            if (suffix != null && inner is RemoteProcessTerminatedException) {
                message = inner.Message + suffix;
            } else {
                message = inner.Message;
            }
            // Growth of the dictionary after the indexer assignment shows a first occurrence
            // without needing a second lookup.
            int before = seen.Count;
            seen[message] = true;
            if (seen.Count > before) {
                if (before > 0) {
                    builder.Append(ManifestStrings.ResolveString(-42430786));
                }
                builder.Append(message);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// A TargetInvocationException with an inner exception is unwrapped: cause becomes the inner
    /// exception and suffix is left out. Otherwise cause is exception, and the message is prefix,
    /// then suffix when it is not null, then the exception's own message.
    /// </summary>
    public static string BuildErrorMessage(string prefix, string suffix, Exception exception, out Exception cause) {
        if (exception is System.Reflection.TargetInvocationException && exception.InnerException != null) {
            cause = exception.InnerException;
            return prefix + exception.InnerException.Message;
        }
        cause = exception;
        if (suffix != null) {
            return prefix + suffix + exception.Message;
        }
        return prefix + exception.Message;
    }

    /// <summary>
    /// Formats first as space-separated invariant integers. If second is a different object, a ';'
    /// and second in the same form follow: first [1, 2] and second [3] give "1 2;3". Passing the
    /// same instance twice sends only "1 2", while two equal but distinct sequences still send both
    /// parts. The reply to command LookupKey004, number 1 when flag is true, is parsed as the
    /// returned count.
    /// </summary>
    public static int JoinIntSequences(NativeHandle5 handle, IEnumerable<int> first, IEnumerable<int> second, bool flag) {
        StringBuilder builder = new StringBuilder();
        bool separate = false;
        foreach (int value in first) {
            if (separate) {
                builder.Append(' ');
            }
            builder.Append(value.ToString(NumberFormatInfo.InvariantInfo));
            separate = true;
        }
        if (second != first) {
            separate = false;
            builder.Append(';');
            foreach (int value in second) {
                if (separate) {
                    builder.Append(' ');
                }
                builder.Append(value.ToString(NumberFormatInfo.InvariantInfo));
                separate = true;
            }
        }
        string error = null;
        string result = handle.InvokeCommand(LookupKeys2.LookupKey004, 0, flag ? 1 : 0, builder.ToString(), out error);
        if (error != null) {
            throw IGException.Create(error);
        }
        int count;
        Utilities.TryParseInt(result, out count);
        return count;
    }

    /// <summary>
    /// Canonicalizes path in place, then runs the native save. The StreamFileWriter callback is
    /// supplied only when GetBoolFlag is true. An error string becomes an IGException.
    /// </summary>
    public static void SaveImageFile(NativeHandle5 handle, string path, bool flag) {
        PathUtilities.CanonicalizePath(ref path);
        string error = null;
        handle.ExecuteCommand(path, flag, handle.GetBoolFlag() ? StreamFileWriter.GetCallbackInstance() : null, out error);
        if (error != null) {
            throw IGException.Create(error);
        }
    }

    /// <summary>
    /// Writes the native output for path into stream. When GetBoolFlag is true and path has one of
    /// two extensions, a non-empty stream is read from the start and passed in as existing data,
    /// which requires a seekable stream. Also when GetBoolFlag is true, the stream is rewound
    /// before output is written. The native owner is deleted in the finally, and exceptions follow
    /// the RunChecked pattern.
    /// </summary>
    public static void SaveImageFile(NativeHandle5 handle, string path, Stream stream, bool flag) {
        try {
            string error = null;
            // This NotSupportedException is thrown inside the try, so callers receive it
            // transcoded into an IGException.
            if (!stream.CanWrite) {
                throw new NotSupportedException(ManifestStrings.ResolveString(-42430793));
            }
            byte[] existing = null;
            int existingLength = 0;
            if (handle.GetBoolFlag()) {
                string extension = path != null ? Utilities.GetExtension(path).ToLowerInvariant() : null;
                if ((extension == ManifestStrings.ResolveString(-42430750) || extension == ManifestStrings.ResolveString(-42430728)) && stream.Length > 0L) {
                    if (!stream.CanSeek) {
                        throw new NotSupportedException(ManifestStrings.ResolveString(-42430729));
                    }
                    stream.Seek(0L, SeekOrigin.Begin);
                    existing = FileIO.ReadStreamFully(stream);
                    existingLength = existing.Length;
                }
            }
            nint owner = IntPtr.Zero;
            nint data = IntPtr.Zero;
            int length = 0;
            try {
                handle.ReadBuffer(path, flag, existing, existingLength, out data, out length, out owner, out error);
                if (error != null) {
                    throw IGException.Create(error);
                }
                if (data != IntPtr.Zero) {
                    if (handle.GetBoolFlag()) {
                        stream.Seek(0L, SeekOrigin.Begin);
                    }
                    FileIO.WriteUnmanagedBytes(stream, data, length);
                }
            } finally {
                NativeHandle5.DeleteNative(owner);
            }
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        }
    }

    /// <summary>
    /// Reads the named native data into a new array. A non-positive length gives an empty array,
    /// and a zero data pointer gives a zero-filled one. The native owner is passed to DeleteNative
    /// on every exit.
    /// </summary>
    public static byte[] ExtractBytes(NativeHandle5 handle, string name) {
        nint data = IntPtr.Zero;
        nint owner = IntPtr.Zero;
        int length = 0;
        string error = null;
        try {
            handle.ReadBuffer(name, false, null, 0, out data, out length, out owner, out error);
            if (error != null) {
                throw IGException.Create(error);
            }
            if (length <= 0) {
                length = 0;
            }
            byte[] bytes = new byte[length];
            if (data != IntPtr.Zero) {
                NativeInterop.CopyArray(data, bytes, 0, length);
            }
            return bytes;
        } catch (IGException) {
            throw;
        } catch (Exception ex) {
            throw IGException.Transcode(ex, true);
        } finally {
            NativeHandle5.DeleteNative(owner);
        }
    }

    /// <summary>
    /// Rewrites the palette of a 1-bit indexed bitmap as a gray ramp and leaves other formats
    /// alone. For a two-entry palette, count is 2 and top is 1, so entry 0 gets level 255 and entry
    /// 1 gets level 0. The palette is assigned back because Bitmap.Palette returns a copy.
    /// </summary>
    internal static void ApplyGrayPalette(System.Drawing.Bitmap bitmap) {
        if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed) {
            return;
        }
        System.Drawing.Imaging.ColorPalette palette = bitmap.Palette;
        int count = palette.Entries.Length;
        int top = count - 1 + (count - 1) / 2;
        for (int index = 0; index < count; index++) {
            int level = (top - index) * 255 / (count - 1);
            palette.Entries[index] = System.Drawing.Color.FromArgb(level, level, level);
        }
        bitmap.Palette = palette;
    }

    /// <summary>
    /// Renders the source into a new System.Drawing bitmap. Pixel size is the padding area times
    /// the resolution value, divided by 72 and rounded; a width of 612 at 150 gives 612 × 150 / 72
    /// = 1275. Width and height swap when a named integer attribute modulo 180 is ±90 and
    /// GetProgressive is true. On success the bitmap carries both resolutions; on failure it is
    /// disposed and an IGException is thrown.
    /// </summary>
    public static System.Drawing.Bitmap CreateBitmapFromSource(NativeHandle5 handle) {
        RenderOptionsHandle options = handle.GetColor();
        double horizontalResolution = options.GetSaturation();
        double verticalResolution = options.GetExposure();
        NativeRect.NativeRectView area = new NativeRect.NativeRectView(handle.GetPadding());
        int width = (int)(area.GetWidth() * horizontalResolution / 72d + 0.5);
        int height = (int)(area.GetHeight() * verticalResolution / 72d + 0.5);
        if (Math.Abs(handle.GetIntAttribute(handle.GetCount(), ManifestStrings.ResolveString(-42017021), null) % 180) == 90 && options.GetProgressive()) {
            int swap = width;
            width = height;
            height = swap;
        }
        string error = null;
        System.Drawing.Bitmap bitmap = null;
        string profile = options.GetProfile();
        int quality = options.GetQuality();
        System.Drawing.Imaging.PixelFormat format = System.Drawing.Imaging.PixelFormat.Format1bppIndexed;
        try {
            System.Drawing.Imaging.BitmapData data = null;
            try {
                // The 1-bit format is kept only when the profile is gray (compared
                // case-insensitively) and quality is 1. Anything else switches the options to RGB
                // with quality 8 and uses 32-bit ARGB when GetPreview is true, otherwise 24-bit
                // RGB. The finally restores the original profile and quality whenever the format
                // changed.
                if (quality != 1 || string.Compare(profile, ColorModels.ColorModel.Gray.ToString(), StringComparison.OrdinalIgnoreCase) != 0) {
                    options.SetProfile(ColorModels.ColorModel.Rgb.ToString());
                    options.SetQuality(8);
                    format = options.GetPreview() ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                }
                // Save runs after profile and quality are settled and before the bitmap is filled.
                options.Save();
                bitmap = new System.Drawing.Bitmap(width, height, format);
                data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, format);
                // The native side fills the locked pixels directly from the format, size, stride
                // and first scan line. Its error is examined only after the bits are unlocked.
                handle.ReadText((int)data.PixelFormat, data.Width, data.Height, data.Stride, data.Scan0, out error);
            } finally {
                if (data != null) {
                    bitmap.UnlockBits(data);
                }
                if (format != System.Drawing.Imaging.PixelFormat.Format1bppIndexed) {
                    options.SetProfile(profile);
                    options.SetQuality(quality);
                }
            }
            if (error == null) {
                ApplyGrayPalette(bitmap);
            }
        } catch (Exception ex) {
            if (bitmap != null) {
                bitmap.Dispose();
            }
            if (ex is IGException) {
                throw;
            }
            throw IGException.Transcode(ex, true);
        }
        // A native error is raised only after the finally has unlocked the bits and restored the
        // options.
        if (error != null) {
            bitmap.Dispose();
            throw IGException.Create(error);
        }
        bitmap.SetResolution((float)horizontalResolution, (float)verticalResolution);
        return bitmap;
    }

    /// <summary>
    /// Its two signatures are the same pair that IsEmbeddedFormat searches for anywhere, but here
    /// they must sit at the start of data.
    /// </summary>
    public static bool IsTiffOrBmpSignature(byte[] data) {
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42213243)) || Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42213231));
    }

    public static bool IsEpsFile(byte[] data) {
        // The fixed-byte test reads four bytes, so input shorter than that does not match it.
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430670)) || data.Length >= 4 && data[0] == 0xC5 && data[1] == 0xD0 && data[2] == 0xD3 && data[3] == 0xC6;
    }

    /// <summary>
    /// Its prefix string is also one of the two sequences IsPsdFile looks for anywhere in the data.
    /// </summary>
    public static bool IsPdfFile(byte[] data) {
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430711));
    }

    /// <summary>
    /// The three MPEG checks share one prefix and differ only in a second sequence. Searching the
    /// first 20 bytes (fewer when data is shorter) for that sequence must return 6.
    /// </summary>
    public static bool IsMpegVariantOne(byte[] data) {
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430715)) && Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430702), 0, Math.Min(20, data.Length)) == 6;
    }

    public static bool IsMpegVariantTwo(byte[] data) {
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430715)) && Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430615), 0, Math.Min(20, data.Length)) == 6;
    }

    public static bool IsMpegVariantThree(byte[] data) {
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430715)) && Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430620), 0, Math.Min(20, data.Length)) == 6;
    }

    /// <summary>
    /// True when any of the three variants matches. Each variant repeats the shared prefix test.
    /// </summary>
    public static bool IsMpegFile(byte[] data) {
        return IsMpegVariantOne(data) || IsMpegVariantTwo(data) || IsMpegVariantThree(data);
    }

    /// <summary>
    /// Needs at least 20 bytes, one of six prefixes, and a 32-bit value at offset 14 from the
    /// listed set. BitConverter reads that value in machine byte order, so on a little-endian
    /// machine bytes 28 00 00 00 there give 40.
    /// </summary>
    public static bool IsDibHeader(byte[] data) {
        if (data.Length < 20) {
            return false;
        }
        if (!Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42045463)) && !Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430605)) && !Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42024774)) && !Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42018666)) && !Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42072924)) && !Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430648))) {
            return false;
        }
        switch (BitConverter.ToInt32(data, 14)) {
            case 12:
            case 64:
            case 16:
            case 40:
            case 52:
            case 56:
            case 108:
            case 124:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Every test searches anywhere in data: one of two sequences, then a third, then a fourth, all
    /// required. The order of the checks places no constraint on their positions.
    /// </summary>
    public static bool IsEmbeddedFormat(byte[] data) {
        if (Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42213243)) >= 0 || Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42213231)) >= 0) {
            if (Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42430655)) >= 0) {
                return Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42207413)) >= 0;
            }
        }
        return false;
    }

    /// <summary>
    /// Three sequences must each appear somewhere. The first is the same string that IsEpsFile uses
    /// as a prefix.
    /// </summary>
    public static bool IsJpegStream(byte[] data) {
        return Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42430670)) >= 0 && Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42430625)) >= 0 && Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42430549)) >= 0;
    }

    /// <summary>
    /// Prefix test confined to the first 20 bytes: the search result must be 0.
    /// </summary>
    public static bool IsTextSignatureOne(byte[] data) {
        return Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430534), 0, Math.Min(20, data.Length)) == 0;
    }

    /// <summary>
    /// Same shape as IsTextSignatureOne, using another sequence.
    /// </summary>
    public static bool IsTextSignatureTwo(byte[] data) {
        return Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430543), 0, Math.Min(20, data.Length)) == 0;
    }

    /// <summary>
    /// Requires 20 bytes even though only prefixes are compared, so a shorter buffer with a
    /// matching prefix is rejected.
    /// </summary>
    public static bool IsPhotoshopLike(byte[] data) {
        if (data.Length < 20) {
            return false;
        }
        return Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430592)) || Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430569)) || Utilities.StartsWithBytes(data, ManifestStrings.ResolveString(-42430494));
    }

    /// <summary>
    /// Either sequence must be found at offset 0 when searching the first 10 bytes.
    /// </summary>
    public static bool IsPcxOrSimilar(byte[] data) {
        int limit = Math.Min(10, data.Length);
        return Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430471), 0, limit) == 0 || Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430518), 0, limit) == 0;
    }

    /// <summary>
    /// Reads the byte-order pair from bytes 0–1 and the 16-bit value from bytes 2–3 in that order.
    /// With II, byte 3 must be 0 and byte 2 holds the value; with MM, byte 2 must be 0 and byte 3
    /// holds it. The value must be 42 or 43, so II 2A 00 passes. More than four bytes are required.
    /// </summary>
    public static bool IsTiffHeader(byte[] data) {
        bool littleEndian = data.Length > 4 && data[0] == 'I' && data[1] == 'I';
        bool bigEndian = data.Length > 4 && data[0] == 'M' && data[1] == 'M';
        if (!littleEndian && !bigEndian) {
            return false;
        }
        if (data[littleEndian ? 3 : 2] != 0) {
            return false;
        }
        byte magic = data[littleEndian ? 2 : 3];
        return magic == 42 || magic == 43;
    }

    /// <summary>
    /// Needs 20 bytes. One sequence must be found at offset 0 within the first four bytes, and
    /// another at offset 8 within bytes 8–11.
    /// </summary>
    public static bool IsRiffHeader(byte[] data) {
        if (data.Length < 20) {
            return false;
        }
        if (Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430521), 0, 4) != 0) {
            return false;
        }
        return Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42430510), 8, 4) == 8;
    }

    /// <summary>
    /// Needs 44 bytes, and a sequence must be found at offset 40 when searching bytes 40–43.
    /// </summary>
    public static bool IsBitmapInfoHeader(byte[] data) {
        if (data.Length < 44) {
            return false;
        }
        return Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42431447), 40, 4) == 40;
    }

    /// <summary>
    /// Matches when any of three sequences is found at offset 0 of the first four bytes.
    /// </summary>
    public static bool IsLegacyMagic(byte[] data) {
        if (data.Length < 4) {
            return false;
        }
        if (Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42431452), 0, 4) == 0) {
            return true;
        }
        if (Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42431437), 0, 4) == 0) {
            return true;
        }
        return Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42431474), 0, 4) == 0;
    }

    /// <summary>
    /// Decodes all of data as ASCII, so non-ASCII bytes become '?', then trims and lowercases it.
    /// Up to two leading constructs are stripped, each only when the text starts with its opener
    /// and the terminator occurs after position 0. Stripping drops everything through the character
    /// at the terminator's index and trims what remains. The rest must start with a third string.
    /// </summary>
    public static bool IsSvgDocument(byte[] data) {
        string text = Encoding.ASCII.GetString(data).Trim().ToLowerInvariant();
        if (text.StartsWith(ManifestStrings.ResolveString(-42431483))) {
            int end = text.IndexOf(ManifestStrings.ResolveString(-42053631));
            if (end > 0) {
                text = text.Substring(end + 1).TrimStart();
            }
        }
        if (text.StartsWith(ManifestStrings.ResolveString(-42431471))) {
            int end = text.IndexOf(ManifestStrings.ResolveString(-42053631));
            if (end > 0) {
                text = text.Substring(end + 1).TrimStart();
            }
        }
        return text.StartsWith(ManifestStrings.ResolveString(-42431391));
    }

    /// <summary>
    /// Both sequences must occur somewhere. The first is IsPdfFile's prefix string, found here at
    /// any position.
    /// </summary>
    public static bool IsPsdFile(byte[] data) {
        return Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42430711)) >= 0 && Utilities.IndexOfBytes(data, ManifestStrings.ResolveString(-42431364)) >= 0;
    }

    /// <summary>
    /// Looks text up in LanguageTagMap, and encoding receives the mapped value on a match.
    /// </summary>
    public static bool TryParseLanguage(string text, ref TextEncoding encoding) {
        return Utilities.TryParseEnum(text, LanguageTagMap, ref encoding);
    }

    /// <summary>
    /// Lazily splits text on commas and yields the encoding for each part TryParseLanguage accepts,
    /// skipping the rest; parts are passed untrimmed. "a,,b" tests a, an empty part and b. A
    /// trailing comma adds no empty part, because the loop stops when start reaches the length, and
    /// empty text yields nothing. As an iterator, it throws on null text only once enumeration
    /// starts.
    /// </summary>
    public static IEnumerable<TextEncoding> EnumerateLanguages(string text) {
        TextEncoding encoding = TextEncoding.Latin;
        int start = 0;
        while (start < text.Length) {
            int comma = text.IndexOf(',', start);
            string part = comma >= 0 ? text.Substring(start, comma - start) : text.Substring(start);
            if (TryParseLanguage(part, ref encoding)) {
                yield return encoding;
            }
            if (comma < 0) {
                break;
            }
            start = comma + 1;
        }
    }

    /// <summary>
    /// Null color gives null. Otherwise a PdfColor is filled from the four channels, and its
    /// ColorString is read before the PdfColor is disposed.
    /// </summary>
    public static string FormatRectangle(Color32? color) {
        if (!color.HasValue) {
            return null;
        }
        PdfColor pdfColor = new PdfColor();
        pdfColor.SetRgb(color.Value.G, color.Value.B, color.Value.A, color.Value.R);
        string text = pdfColor.ColorString;
        pdfColor.Dispose();
        return text;
    }

    /// <summary>
    /// Multiplies both coordinates by scale in double, and only then narrows them to float.
    /// </summary>
    public static System.Drawing.PointF ToPointF(PointD point, double scale) {
        return new System.Drawing.PointF((float)(point.X * scale), (float)(point.Y * scale));
    }

    /// <summary>
    /// Returns the widest line width, in points, for text. With options whose secondary or tertiary
    /// mode is non-zero, or a font for which IsFlagEnabled holds, the whole job goes to
    /// MeasureTextNative. Otherwise glyph widths are summed as integer units, where 1000 units
    /// equal PointSize, and ComputeAdvance finishes each line. Line breaks split lines only when
    /// options are given, and each width is stored in lineWidths, where a fixed array must have
    /// room.
    /// </summary>
    public static double MeasureTextWidth<MetricsT, RuneT, RunePairT>(NativeThingHandle font, ref MetricsT metrics, string text, in TextMetricsSettings settings, ITextOptions options, int defaultWidth, string paramName, out int lineCount, IList<double> lineWidths) where MetricsT : IGlyphMetrics<RuneT, RunePairT> {
        bool hasOptions = options != null;
        if (hasOptions) {
            if (options.GetTertiaryMode() != 0 || options.GetSecondaryMode() != 0 || ImageGlueHelpers2.IsFlagEnabled(font)) {
                return NativeHandle5.MeasureTextNative(font, text, settings.PointSize, settings.LeftSpacing, settings.RightSpacing, settings.IsBold, settings.IsItalic, settings.BaselineShift, options.IsFlagSet(), (int)options.GetPrimaryMode(), (int)options.GetSecondaryMode(), (int)options.GetTertiaryMode(), paramName, out lineCount, lineWidths);
            }
        }
        ICharacterRangeMap<RuneT> runeMap = metrics.GetRuneMap();
        IDictionary<RuneT, int> widths = metrics.GetSingleMetrics();
        // Kerning pairs are used only with options whose primary mode is non-zero. Plain spacing,
        // where every width is added at once, applies without options or when IsFlagSet is true.
        IDictionary<RunePairT, int> kerning = !hasOptions || options.GetPrimaryMode() == 0 ? null : metrics.GetPairMetrics();
        bool plainSpacing = !hasOptions || options.IsFlagSet();
        bool? hasNullFilter = null;
        if (hasOptions) {
            // With options, int.MinValue marks the default width as not yet fetched. It is loaded
            // from metrics at the first glyph that has no width.
            defaultWidth = int.MinValue;
        }
        lineCount = 1;
        int lineIndex = 0;
        double[] widthArray = lineWidths as double[];
        double maxWidth = 0d;
        double lineWidth = 0d;
        double pendingWhiteWidth = 0d;
        int units = 0;
        int pendingWhiteUnits = 0;
        int spaceCount = 0;
        int pendingSpaces = 0;
        int trailingWhite = 0;
        // 0xFFFD marks "no previous glyph", and kerning is skipped next to it. It is also the code
        // given to lone surrogates, so those never kern either.
        int previousCode = 0xFFFD;
        RuneT previousRune = runeMap.MapIndex(previousCode);
        bool previousWhite = false;
        int lineStart = 0;
        for (int index = 0; index < text.Length; index++) {
            bool invalid = false;
            char ch = text[index];
            // CR, LF and CRLF each close a line, and the CRLF case advances index once more so the
            // pair counts as one break. The closed line's units go through ComputeAdvance with its
            // character count minus trailing whitespace. In non-plain mode, "ab  " followed by LF
            // gives a count of 2.
            if (hasOptions && (ch == '\r' || ch == '\n')) {
                lineCount++;
                if (lineStart < index - trailingWhite) {
                    lineWidth += ComputeAdvance<MetricsT, RuneT, RunePairT>(ref hasNullFilter, font, index - trailingWhite - lineStart, in settings, units, spaceCount);
                }
                if (maxWidth < lineWidth) {
                    maxWidth = lineWidth;
                }
                if (lineWidths != null) {
                    if (widthArray != null) {
                        if (lineIndex >= widthArray.Length) {
                            // A fixed double[] with no slot left throws instead of growing. Any
                            // other IList grows with Add.
                            throw new ArgumentOutOfRangeException(paramName ?? ManifestStrings.ResolveString(-42295785), ManifestStrings.ResolveString(-42295709));
                        }
                        widthArray[lineIndex++] = lineWidth;
                    } else {
                        lineWidths.Add(lineWidth);
                    }
                }
                lineWidth = 0d;
                pendingWhiteWidth = 0d;
                units = 0;
                pendingWhiteUnits = 0;
                spaceCount = 0;
                pendingSpaces = 0;
                trailingWhite = 0;
                if (ch == '\r' && index + 1 < text.Length && text[index + 1] == '\n') {
                    index++;
                }
                lineStart = index + 1;
                if (previousCode != 0xFFFD) {
                    previousCode = 0xFFFD;
                    previousRune = runeMap.MapIndex(previousCode);
                }
                previousWhite = false;
                continue;
            }
            int code;
            // A valid surrogate pair becomes one code point and consumes both chars. A lone
            // surrogate maps to 0xFFFD and is flagged invalid, so it always takes the default
            // width.
            if (index + 1 < text.Length && char.IsSurrogatePair(ch, text[index + 1])) {
                code = char.ConvertToUtf32(ch, text[++index]);
            } else if (char.IsSurrogate(ch)) {
                code = 0xFFFD;
                invalid = true;
            } else {
                code = ch;
            }
            // Repeating the previous code reuses its rune, which saves a range-map lookup on runs
            // such as "aaa".
            RuneT rune = code == previousCode ? previousRune : runeMap.MapIndex(code);
            int width;
            // A missing width falls back to defaultWidth. Without options, a negative default
            // throws with the code and index in the message. With options, the default is fetched
            // once from metrics, and only a fetched value of int.MinValue throws; any other
            // negative value is used as the width.
            if (invalid || !widths.TryGetValue(rune, out width)) {
                if (defaultWidth < 0) {
                    if (hasOptions && defaultWidth == int.MinValue) {
                        defaultWidth = metrics.GetDefaultWidth();
                    }
                    if (defaultWidth < 0) {
                        if (!hasOptions || defaultWidth == int.MinValue) {
                            throw new ArgumentException(ManifestStrings.ResolveString(-42431409) + code.ToString(code <= 255 ? ManifestStrings.ResolveString(-42062511) : ManifestStrings.ResolveString(-42431312)) + ManifestStrings.ResolveString(-42431351) + index.ToString() + (hasOptions ? ManifestStrings.ResolveString(-42046708) : ManifestStrings.ResolveString(-42431356)), ManifestStrings.ResolveString(-42431241));
                        }
                    }
                }
                width = defaultWidth;
            }
            bool isWhite = false;
            // In plain mode each width counts at once. Otherwise whitespace widths wait in
            // pendingWhiteUnits and are added only when a non-white character follows, so trailing
            // whitespace never widens a line. trailingWhite counts those characters to shorten the
            // count given to ComputeAdvance.
            if (plainSpacing) {
                units += width;
            } else if (char.IsWhiteSpace(ch)) {
                pendingWhiteUnits += width;
                // Both accumulators are converted to points once their magnitude reaches 16777216,
                // which keeps the int sums well away from overflow. At PointSize 10, 16777216
                // units become 167772.16 points.
                if (pendingWhiteUnits >= 16777216 || pendingWhiteUnits <= -16777216) {
                    pendingWhiteWidth += pendingWhiteUnits / 1000d * settings.PointSize;
                    pendingWhiteUnits = 0;
                }
                trailingWhite++;
                isWhite = true;
            } else {
                lineWidth += pendingWhiteWidth;
                pendingWhiteWidth = 0d;
                units += pendingWhiteUnits + width;
                pendingWhiteUnits = 0;
                spaceCount += pendingSpaces;
                pendingSpaces = 0;
                trailingWhite = 0;
            }
            int kern;
            // Kerning needs two real, adjacent, non-whitespace glyphs and an entry for the pair.
            // Its units are added to the current line.
            if (kerning != null && previousCode != 0xFFFD && code != 0xFFFD && !previousWhite && !isWhite && kerning.TryGetValue(metrics.MakePair(previousRune, rune), out kern)) {
                units += kern;
            }
            if (units >= 16777216 || units <= -16777216) {
                lineWidth += units / 1000d * settings.PointSize;
                units = 0;
            }
            // Spaces are counted for RightSpacing. In non-plain mode they wait with the pending
            // whitespace and count only if a later non-white character keeps them inside the line.
            if (ch == ' ') {
                if (plainSpacing) {
                    spaceCount++;
                } else {
                    pendingSpaces++;
                }
            }
            previousCode = code;
            previousRune = rune;
            previousWhite = isWhite;
        }
        // Closes the last line. If text is empty or ends with a break, lineStart equals the length
        // and nothing is added, yet a width of 0 is still recorded for that final line.
        if (lineStart < text.Length) {
            lineWidth += ComputeAdvance<MetricsT, RuneT, RunePairT>(ref hasNullFilter, font, text.Length - trailingWhite - lineStart, in settings, units, spaceCount);
        }
        if (lineWidths != null) {
            if (widthArray != null) {
                if (lineIndex >= widthArray.Length) {
                    throw new ArgumentOutOfRangeException(paramName ?? ManifestStrings.ResolveString(-42295785), ManifestStrings.ResolveString(-42295709));
                }
                widthArray[lineIndex++] = lineWidth;
            } else {
                lineWidths.Add(lineWidth);
            }
        }
        if (maxWidth < lineWidth) {
            maxWidth = lineWidth;
        }
        return maxWidth;
    }

    /// <summary>
    /// Walks from source through nested forms until it finds the single image that fills rect. Each
    /// ResolveStep returns a PixMap (done), a FormXObject to descend into, or null (no match).
    /// transform is shared across steps: ResolveStep overwrites it with the matrix in force at the
    /// draw, which becomes the starting matrix for the nested form's content.
    /// </summary>
    internal static PixMap ResolveSurface(IndirectObject source, XRect2 rect, bool allowFlip) {
        AffineTransform transform = new AffineTransform();
        while (true) {
            IndirectObject next = ResolveStep(source, rect, transform, allowFlip);
            if (next == null) {
                return null;
            }
            PixMap pixMap = next as PixMap;
            if (pixMap != null) {
                return pixMap;
            }
            source = next;
        }
    }

    /// <summary>
    /// Accepts only a tiny content stream made of matrix operations and the drawing of a named
    /// object. Any other operator, a pop that empties the stack, or a missing name returns null. A
    /// page whose content streams total over 100 encoded bytes, or a form over 100, is rejected
    /// before parsing. The last name drawn and the matrix in force at that draw are the ones used.
    /// </summary>
    private static IndirectObject ResolveStep(IndirectObject source, XRect2 rect, AffineTransform transform, bool allowFlip) {
        PageRef page = source as PageRef;
        FormXObject form = source as FormXObject;
        byte[] content = null;
        if (page != null) {
            StreamObject[] streams = page.GetContentStreams();
            int total = 0;
            for (int index = 0; index < streams.Length; index++) {
                total += streams[index].EncodedLength;
                if (total > 100) {
                    return null;
                }
            }
            content = page.GetContentBytes();
        }
        if (form != null) {
            if (form.EncodedLength > 100) {
                return null;
            }
            if (!form.IsDecodable()) {
                throw new Exception(ManifestStrings.ResolveString(-42431294));
            }
            content = form.GetBytes();
        }
        int drawCount = 0;
        string xobjectName = null;
        AffineTransform drawTransform = null;
        // The stack starts with a copy of transform, so parsing changes transform only through the
        // assignment after the loop.
        Stack<AffineTransform> stack = new Stack<AffineTransform>();
        stack.Push(new AffineTransform(transform.ToString()));
        ArrayAtom atoms = ArrayAtom.FromBytes(content);
        foreach (Tuple<string, int> token in OperatorAtom.GetTokens(atoms)) {
            string op = token.Item1;
            // Two operators are ignored. Of the rest, one pushes a copy of the top matrix, one
            // pops, one prepends a six-number matrix to the top, and one records a draw.
            if (op == ManifestStrings.ResolveString(-42061362) || op == ManifestStrings.ResolveString(-42061369)) {
                continue;
            }
            if (op == ManifestStrings.ResolveString(-42045484)) {
                stack.Push(new AffineTransform(stack.Peek().Values));
            } else if (op == ManifestStrings.ResolveString(-42046420)) {
                stack.Pop();
                if (stack.Count == 0) {
                    return null;
                }
            } else if (op == ManifestStrings.ResolveString(-42046428)) {
                WebAlvetor.IG.Atoms.Atom[] operands = OperatorAtom.FindOperands(atoms, token.Item2);
                AffineTransform matrix = new AffineTransform(((NumberAtom)operands[0]).RealValue, ((NumberAtom)operands[1]).RealValue, ((NumberAtom)operands[2]).RealValue, ((NumberAtom)operands[3]).RealValue, ((NumberAtom)operands[4]).RealValue, ((NumberAtom)operands[5]).RealValue);
                stack.Peek().PrependTransform(matrix);
            } else if (op == ManifestStrings.ResolveString(-42046454)) {
                drawCount++;
                NameAtom name = OperatorAtom.FindOperand(atoms, token.Item2) as NameAtom;
                if (name == null) {
                    return null;
                }
                xobjectName = name.Text;
                drawTransform = new AffineTransform(stack.Peek().StringForm);
            } else {
                return null;
            }
        }
        if (xobjectName == null || drawTransform == null) {
            return null;
        }
        transform.StringForm = drawTransform.StringForm;
        IndirectObject target = IndirectObject.Lookup(source, ManifestStrings.ResolveString(-42064151), xobjectName);
        PixMap pixMap = target as PixMap;
        FormXObject nestedForm = target as FormXObject;
        if (pixMap != null) {
            // An image drawn more than once is rejected if it has a soft mask, an image mask or a
            // matte.
            if (drawCount > 1 && (pixMap.SoftMask != null || pixMap.ImageMask != null || pixMap.Matte != null)) {
                return null;
            }
            // Mapping the unit square's corners must give an axis-aligned rectangle; a skew or a
            // rotation other than a quarter turn leaves a corner off the min/max edges and is
            // rejected.
            PointD2[] corners = drawTransform.TransformPoints(new PointD2[] { new PointD2(0d, 0d), new PointD2(1d, 0d), new PointD2(1d, 1d) });
            // With matrix 100 0 0 50 10 20 the corners are (10,20), (110,20) and (110,70), giving
            // left 10, right 110, bottom 20 and top 70. Every corner lies on those edges.
            double left = Math.Min(Math.Min(corners[0].X, corners[1].X), corners[2].X);
            double right = Math.Max(Math.Max(corners[0].X, corners[1].X), corners[2].X);
            double bottom = Math.Min(Math.Min(corners[0].Y, corners[1].Y), corners[2].Y);
            double top = Math.Max(Math.Max(corners[0].Y, corners[1].Y), corners[2].Y);
            for (int index = 0; index < corners.Length; index++) {
                if (corners[index].X != left && corners[index].X != right) {
                    return null;
                }
                if (corners[index].Y != bottom && corners[index].Y != top) {
                    return null;
                }
            }
            // Without allowFlip, a mirror on either axis is rejected, and so is a quarter turn,
            // which passes that test: the square's bottom edge must stay horizontal and its right
            // edge vertical.
            if (!allowFlip) {
                if (corners[0].Y != corners[1].Y || corners[1].X != corners[2].X) {
                    return null;
                }
                if (corners[0].X > corners[1].X) {
                    return null;
                }
                if (corners[1].Y > corners[2].Y) {
                    return null;
                }
            }
            // The covered box, 10, 20, 100 by 50 in the example above, must equal rect after both
            // pass through DrawingRect.
            System.Drawing.Rectangle expected = rect.DrawingRect;
            System.Drawing.Rectangle actual = XRect2.FromSpan(left, bottom, right - left, top - bottom).DrawingRect;
            if (!expected.Equals(actual)) {
                return null;
            }
            return pixMap;
        }
        if (nestedForm != null) {
            // A nested form is accepted when its bounding box, mapped first by its own matrix and
            // then by the draw matrix, passes IsBorderClear against rect at the runtime scale.
            // ResolveSurface then parses that form.
            PointD2[] points = nestedForm.BoundingBox.GetCorners();
            AffineTransform matrix = nestedForm.Matrix;
            if (matrix != null) {
                points = matrix.TransformPoints(points);
            }
            points = drawTransform.TransformPoints(points);
            if (XRect2.IsBorderClear(rect, points, RuntimeSettings.GetScale())) {
                return nestedForm;
            }
        }
        return null;
    }

    /// <summary>
    /// Converts a line's remaining glyph units into points and adds style extras. LeftSpacing,
    /// turned into units and rounded half away from zero, is added once per gap between charCount
    /// characters. RightSpacing is added per counted space unless HasNullFilter holds, a result
    /// cached for the whole text; a non-positive PointSize skips both. Example: PointSize 10,
    /// LeftSpacing 1 and 5 characters give 100 units × 4 gaps = 400, which is 4 points. Bold adds a
    /// quarter of PointSize, italic adds 3 %, and BaselineShift is added as it is.
    /// </summary>
    internal static double ComputeAdvance<MetricsT, RuneT, RunePairT>(ref bool? hasNullFilter, NativeThingHandle font, int charCount, in TextMetricsSettings settings, int units, int spaceCount) where MetricsT : IGlyphMetrics<RuneT, RunePairT> {
        if (settings.PointSize > 0d) {
            double scaled;
            if (settings.LeftSpacing != 0d) {
                scaled = settings.LeftSpacing * (1000d / settings.PointSize) + (settings.LeftSpacing >= 0d ? 0.5 : -0.5);
                // The scaled value is clamped to int range before truncation, but the product with
                // the gap count is computed in int.
                units += (charCount - 1) * (scaled < int.MinValue ? int.MinValue : scaled > int.MaxValue ? int.MaxValue : (int)scaled);
            }
            if (settings.RightSpacing != 0d) {
                if (!hasNullFilter.HasValue) {
                    hasNullFilter = ImageGlueHelpers2.HasNullFilter(font);
                }
                if (!hasNullFilter.Value) {
                    scaled = settings.RightSpacing * (1000d / settings.PointSize) + (settings.RightSpacing >= 0d ? 0.5 : -0.5);
                    units += spaceCount * (scaled < int.MinValue ? int.MinValue : scaled > int.MaxValue ? int.MaxValue : (int)scaled);
                }
            }
        }
        double advance = units / 1000d * settings.PointSize;
        if (settings.IsBold) {
            advance += settings.PointSize * 0.25;
        }
        if (settings.IsItalic) {
            advance += settings.PointSize * 3d / 100d;
        }
        advance += settings.BaselineShift;
        return advance;
    }

    /// <summary>
    /// Holds the six style values used in measurement. One constructor reads them from a
    /// TextStyleHandle, and the other takes them directly.
    /// </summary>
    internal struct TextMetricsSettings {
        public double PointSize;
        public double LeftSpacing;
        public double RightSpacing;
        public bool IsBold;
        public bool IsItalic;
        public double BaselineShift;

        /// <summary>
        /// Keeps owner reachable until all six reads from style have finished.
        /// </summary>
        public TextMetricsSettings(TextStyleHandle style, object owner) {
            PointSize = style.GetDouble1();
            LeftSpacing = style.GetDouble3();
            RightSpacing = style.GetDouble4();
            IsBold = style.GetFlag4();
            IsItalic = style.GetFlag5();
            BaselineShift = style.GetDouble8();
            GC.KeepAlive(owner);
        }

        public TextMetricsSettings(double pointSize, double leftSpacing, double rightSpacing, bool isBold, bool isItalic, double baselineShift) {
            PointSize = pointSize;
            LeftSpacing = leftSpacing;
            RightSpacing = rightSpacing;
            IsBold = isBold;
            IsItalic = isItalic;
            BaselineShift = baselineShift;
        }
    }

    /// <summary>
    /// Native save callback that copies source into a file at targetPath once the native side
    /// reports success, then reports back through the result pointer. HasWritten shows whether that
    /// copy took place.
    /// </summary>
    internal sealed class StreamFileWriter {
        public bool HasWritten;
        private Stream source;
        private string targetPath;

        public StreamFileWriter(Stream source, string targetPath) {
            this.source = source;
            this.targetPath = targetPath;
        }

        public NativeCallback GetCallback() {
            return new NativeCallback(WriteStreamCallback);
        }

        /// <summary>
        /// Does nothing for a null result pointer, a non-zero status or an empty source. Otherwise
        /// the target file is created or truncated, and source is copied from position 0. Then 1 is
        /// written as an int at result and HasWritten is set; an exception during the copy skips
        /// both.
        /// </summary>
        public void WriteStreamCallback(nint status, nint result) {
            if (result == IntPtr.Zero) {
                return;
            }
            if (status.ToInt32() != 0 || source.Length <= 0L) {
                return;
            }
            using (FileStream file = new FileStream(targetPath, FileMode.Create, FileAccess.Write)) {
                source.Position = 0L;
                FileIO.CopyStream(source, file);
            }
            NativeInterop.WriteInt32At(result, 1);
            HasWritten = true;
        }

        /// <summary>
        /// Static callback used by SaveImageFile, where no stream is involved; it only acknowledges
        /// success.
        /// </summary>
        public static NativeCallback GetCallbackInstance() {
            return HandleReady;
        }

        /// <summary>
        /// Writes 1 at result when the pointer is non-null and status is 0. Nothing is copied.
        /// </summary>
        public static void HandleReady(nint status, nint result) {
            if (result == IntPtr.Zero) {
                return;
            }
            if (status.ToInt32() != 0) {
                return;
            }
            NativeInterop.WriteInt32At(result, 1);
        }
    }

    /// <summary>
    /// Option source for MeasureTextWidth. A non-zero secondary or tertiary mode sends measurement
    /// to native code, a non-zero primary mode turns on kerning, and IsFlagSet selects plain
    /// spacing.
    /// </summary>
    internal interface ITextOptions {
        bool IsFlagSet();
        TextStyle3.KerningMode GetPrimaryMode();
        UsageLevel GetSecondaryMode();
        TextStyle3.Justification GetTertiaryMode();
    }

    /// <summary>
    /// Glyph data for MeasureTextWidth. The rune map turns code points into T0 keys, single metrics
    /// give widths, and pair metrics give kerning, all in units where 1000 equal the point size.
    /// MakePair builds the pair key, and GetDefaultWidth supplies the fallback width.
    /// </summary>
    internal interface IGlyphMetrics<T0, T1> {
        ICharacterRangeMap<T0> GetRuneMap();
        IDictionary<T0, int> GetSingleMetrics();
        IDictionary<T1, int> GetPairMetrics();
        int GetDefaultWidth();
        T1 MakePair(T0 first, T0 second);
    }

    /// <summary>
    /// Cache contract used by FetchOrCreateObject and FetchOrCreateRoot. Objs holds wrappers by id,
    /// with -1 for the root. GetN returns the native handle a wrapper holds, and GetCreationType
    /// returns the object kind it was built for; both are compared with a fresh entry before reuse.
    /// </summary>
    internal interface IObjectCache<T0, T1> where T0 : class {
        Dictionary<int, T0> Objs {
            get;
        }
        T0 CreateObj(NativeThingHandle handle, T1 soup);
        NativeThingHandle GetN(T0 obj);
        ObjectKind2 GetCreationType(T0 obj);
    }
}
