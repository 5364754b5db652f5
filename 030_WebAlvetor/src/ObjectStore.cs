/*
 * Wraps a native document, held as a raw pointer, in a value type whose methods forward each call
 * to one of two native libraries. The two libraries export the same entry points, and
 * Product.Uses32Bit picks one on every call. Getters for sub-objects such as color, rectangles,
 * text style and transform wrap the returned pointer in a new managed wrapper each time and cache
 * nothing. Typed option reads parse the text that GetInfo returns, and typed writes go through the
 * SetInfo family. ProcessRender is a static callback target that rebuilds managed objects from
 * native pointers, renders through PageRenderer, then disposes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal partial struct ObjectStore : IAtomBase, IAtomHandle
{
    /// <summary>
    /// The only instance field is the native document pointer that every instance method passes as
    /// its first native argument. Equality, hashing and GetHandle all read it. Copying the struct
    /// copies only this pointer, so every copy refers to the same native document.
    /// </summary>
    private IntPtr handle;

    /// <summary>
    /// This is the registering constructor. It records the pointer with AtomHandles, and Advance
    /// later deletes the native document and unregisters that same pointer. Registration happens
    /// after the field is set, so the registered value is exactly the stored one.
    /// </summary>
    private ObjectStore(IntPtr docHandle)
    {
        // The field must be assigned before Register, because a struct constructor has to assign
        // every field before the instance is used.
        this.handle = docHandle;
        AtomHandles.Register(this.handle);
    }

    /// <summary>
    /// Wraps an existing pointer without registering it with AtomHandles, unlike the one-argument
    /// constructor. ProcessRender uses this form for the images pointer that native code hands it,
    /// and every sub-object getter below builds its wrapper through a similar two-argument
    /// constructor on its own type.
    /// </summary>
    internal ObjectStore(bool owned, IntPtr docHandle)
    {
        this.handle = docHandle;
    }

    /// <summary>
    /// This static method needs no ObjectStore instance. It passes the block pointer together with
    /// the shared native context from AtomHandles.GetContext, not with a document pointer, to the
    /// native free entry point of whichever library is active.
    /// </summary>
    public static void FreeRenderData(IntPtr data)
    {
        // Product.Uses32Bit chooses between two import declarations that are identical apart from
        // the library they load. The same test appears in nearly every method below. When a
        // signature changes, both the unsuffixed declaration and the one ending in 2 must be
        // changed together, or one process bitness will fail at call time.
        if (Product.Uses32Bit)
        {
            NativeMethods.FreeRenderData(AtomHandles.GetContext(), data);
        }
        else
        {
            NativeMethods.FreeRenderData2(AtomHandles.GetContext(), data);
        }
    }

    /// <summary>
    /// Returns the bidirectional class of one code point, looked up through the shared native
    /// context. The parameter is a uint, so the value is passed on as given, including
    /// supplementary-plane values up to 0x10FFFF. No document is involved.
    /// </summary>
    public static BidiClass GetBidiClass(uint codePoint)
    {
        // Getters test !Uses32Bit first and setters test Uses32Bit first, but the mapping is the
        // same: 32-bit uses the unsuffixed import, 64-bit the import ending in 2.
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetBidiClass2(AtomHandles.GetContext(), codePoint);
        }
        return NativeMethods.GetBidiClass(AtomHandles.GetContext(), codePoint);
    }

    public bool IsValid()
    {
        return (this.handle == IntPtr.Zero);
    }

    /// <summary>
    /// Exposes the raw pointer to code outside this struct that calls native entry points directly.
    /// Returning it changes neither registration nor ownership.
    /// </summary>
    internal IntPtr GetHandle()
    {
        return this.handle;
    }

    /// <summary>
    /// Two values are equal only when they hold the same pointer. A boxed object of any other type,
    /// and null, fail the is-test and compare unequal before any cast is attempted.
    /// </summary>
    public override bool Equals(object other)
    {
        return ((other is ObjectStore) && (this == ((ObjectStore) other)));
    }

    /// <summary>
    /// Hashes the pointer alone, which matches Equals and the operators, so two wrappers of the
    /// same native document hash alike in dictionaries and sets.
    /// </summary>
    public override int GetHashCode()
    {
        return this.handle.GetHashCode();
    }

    /// <summary>
    /// This is a plain pointer comparison, so two wrappers that both hold IntPtr.Zero compare
    /// equal.
    /// </summary>
    public static bool operator ==(ObjectStore left, ObjectStore right)
    {
        return (left.handle == right.handle);
    }

    /// <summary>
    /// Kept as the exact negation of operator ==, so that a == b and a != b never agree.
    /// </summary>
    public static bool operator !=(ObjectStore left, ObjectStore right)
    {
        return (left.handle != right.handle);
    }

    /// <summary>
    /// Deletes the native document, then unregisters its pointer from AtomHandles. The struct and
    /// every copy of it still hold the old pointer afterwards, so no copy may call any method after
    /// this. Because Delete runs first, an exception from it leaves the pointer still registered.
    /// </summary>
    public void Advance()
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.Delete(this.handle);
        }
        else
        {
            NativeMethods.Delete2(this.handle);
        }
        // Unregistering uses the same pointer value that the one-argument constructor registered,
        // so the two calls pair up exactly.
        AtomHandles.Unregister(this.handle);
    }

    /// <summary>
    /// Reads item id 0 under a fixed string-table key and parses the text as a long through
    /// GetLongOption. ReadLongCounter works the same way with a different key.
    /// </summary>
    public long ReadLongProperty()
    {
        return this.GetLongOption(0, StringTable.Get(1402677832));
    }

    public long ReadLongCounter()
    {
        return this.GetLongOption(0, StringTable.Get(1402677848));
    }

    /// <summary>
    /// ReadBoolProperty and WriteBoolProperty use the same key on id 0. The write stores one of the
    /// two string-table values that SetBoolOption picks, and the read compares the stored text
    /// against the value used for true.
    /// </summary>
    public bool ReadBoolProperty()
    {
        return this.GetBoolOption(0, StringTable.Get(1402677800));
    }

    public void WriteBoolProperty(bool value)
    {
        this.SetBoolOption(0, StringTable.Get(1402677800), value);
    }

    /// <summary>
    /// The explicit null ItemKey cast selects the three-argument GetIntOption. WriteIntProperty
    /// stores under the same key through SetInfoInt as a native integer, while this read fetches it
    /// back as text and parses it.
    /// </summary>
    public int ReadIntProperty()
    {
        return this.GetIntOption(0, StringTable.Get(1402677817), (NativeItems.ItemKey) null);
    }

    public void WriteIntProperty(int value)
    {
        this.SetInfoInt(0, StringTable.Get(1402677817), value);
    }

    /// <summary>
    /// The runtime turns the delegate into a native function pointer that stays valid only while
    /// the delegate object is reachable. If native code calls it after this method returns, the
    /// caller must keep its own reference alive for that whole time. No ProductGuard.Check runs
    /// here.
    /// </summary>
    public void SetHostCallback(ObjectStore.HostCallback callback)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetHost(this.handle, callback);
        }
        else
        {
            NativeMethods.SetHost2(this.handle, callback);
        }
    }

    /// <summary>
    /// The same delegate-lifetime rule as for SetHostCallback applies to this callback, and no
    /// ProductGuard.Check runs here either.
    /// </summary>
    public void SetHtmlEmbedCallback(ObjectStore.HtmlEmbedCallback callback)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetHtmlEmbedCallback(this.handle, callback);
        }
        else
        {
            NativeMethods.SetHtmlEmbedCallback2(this.handle, callback);
        }
    }

    /// <summary>
    /// Passes the HTML text, id array, flags, parameter array and state pointer straight through.
    /// The counts are sent as given, so idCount must not exceed ids.Length and parameterCount must
    /// not exceed parameters.Length.
    /// </summary>
    public void UpdateHtmlParams(string html, IntPtr data, int[] ids, int idCount, int flags, HtmlParam[] parameters, int parameterCount, IntPtr state)
    {
        // The check comes before the native call, so if ProductGuard.Check throws, the document is
        // never touched.
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.UpdateHtmlParams(this.handle, html, data, ids, idCount, flags, parameters, parameterCount, state);
        }
        else
        {
            NativeMethods.UpdateHtmlParams2(this.handle, html, data, ids, idCount, flags, parameters, parameterCount, state);
        }
    }

    /// <summary>
    /// Reads the current page value directly from native state. No ProductGuard.Check runs, unlike
    /// SetPage.
    /// </summary>
    public int GetPage()
    {
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetPage2(this.handle);
        }
        return NativeMethods.GetPage(this.handle);
    }

    /// <summary>
    /// Writes the page value after ProductGuard.Check. The int goes to the native put_Page entry
    /// point unchanged, and no range check happens here.
    /// </summary>
    public void SetPage(int page)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetPage(this.handle, page);
        }
        else
        {
            NativeMethods.SetPage2(this.handle, page);
        }
    }

    /// <summary>
    /// Every text-style accessor fetches a new TextStyle wrapper from the document and forwards to
    /// it. Nothing is cached, so reading font size and then line spacing makes two separate native
    /// get_TextStyle calls.
    /// </summary>
    public int GetFontSize()
    {
        return this.GetTextStyle().GetFontSize();
    }

    public void SetFontSize(int size)
    {
        // The setter writes through a wrapper that is thrown away at once. The change only lasts
        // if the native text-style pointer refers to the document's own style object.
        this.GetTextStyle().SetFontSize(size);
    }

    public int GetLineSpacing()
    {
        return this.GetTextStyle().GetLineSpacing();
    }

    public void SetLineSpacing(int spacing)
    {
        this.GetTextStyle().SetLineSpacing(spacing);
    }

    /// <summary>
    /// Width is a double read and written directly on the document, not through TextStyle as the
    /// font size and spacing accessors are.
    /// </summary>
    public double GetWidth()
    {
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetWidth2(this.handle);
        }
        return NativeMethods.GetWidth(this.handle);
    }

    public void SetWidth(double width)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetWidth(this.handle, width);
        }
        else
        {
            NativeMethods.SetWidth2(this.handle, width);
        }
    }

    /// <summary>
    /// Character spacing and word spacing are doubles, while font size and line spacing are ints.
    /// Both kinds go through the same temporary TextStyle pattern.
    /// </summary>
    public double GetCharSpacing()
    {
        return this.GetTextStyle().GetCharSpacing();
    }

    public void SetCharSpacing(double spacing)
    {
        this.GetTextStyle().SetCharSpacing(spacing);
    }

    public double GetWordSpacing()
    {
        return this.GetTextStyle().GetWordSpacing();
    }

    public void SetWordSpacing(double spacing)
    {
        this.GetTextStyle().SetWordSpacing(spacing);
    }

    /// <summary>
    /// Wraps whatever color pointer native returns in a new ColorHandle, built with false as its
    /// first argument like the other sub-object getters. Each call gives a separate wrapper.
    /// </summary>
    public ColorHandle GetColor()
    {
        return new ColorHandle(false, Product.Uses32Bit ? NativeMethods.GetColor(this.handle) : NativeMethods.GetColor2(this.handle));
    }

    /// <summary>
    /// Only the color's pointer reaches native code. The ColorHandle itself is not stored, so it
    /// must hold a live native color at the time of the call.
    /// </summary>
    public void SetColor(ColorHandle color)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetColor(this.handle, color.GetHandle());
        }
        else
        {
            NativeMethods.SetColor2(this.handle, color.GetHandle());
        }
    }

    /// <summary>
    /// Returns a new Position wrapper around the native position pointer on every call.
    /// </summary>
    public Position GetPosition()
    {
        return new Position(false, Product.Uses32Bit ? NativeMethods.GetPosition(this.handle) : NativeMethods.GetPosition2(this.handle));
    }

    /// <summary>
    /// Position and the FormatOptions object are both passed as raw pointers, so both wrappers must
    /// hold live native objects during the call. ProductGuard.Check runs first, which GetPosition
    /// does not do.
    /// </summary>
    public void SetPosition(Position position, FormatOptions options)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetPosition(this.handle, position.GetHandle(), options.GetHandle());
        }
        else
        {
            NativeMethods.SetPosition2(this.handle, position.GetHandle(), options.GetHandle());
        }
    }

    /// <summary>
    /// The rectangle comes back as a FormatOptions wrapper. GetMediaBox and the box setters use the
    /// same wrapper type, so every rectangle-like value in this struct shares one managed
    /// representation.
    /// </summary>
    public FormatOptions GetRect()
    {
        return new FormatOptions(false, Product.Uses32Bit ? NativeMethods.GetRect(this.handle) : NativeMethods.GetRect2(this.handle));
    }

    /// <summary>
    /// Passes only the rectangle's pointer. No ProductGuard.Check runs here, unlike SetPosition.
    /// </summary>
    public void SetRect(FormatOptions rect)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetRect(this.handle, rect.GetHandle());
        }
        else
        {
            NativeMethods.SetRect2(this.handle, rect.GetHandle());
        }
    }

    /// <summary>
    /// Works like GetRect but reads the media box entry point, again with a new FormatOptions
    /// wrapper on each call.
    /// </summary>
    public FormatOptions GetMediaBox()
    {
        return new FormatOptions(false, Product.Uses32Bit ? NativeMethods.GetMediaBox(this.handle) : NativeMethods.GetMediaBox2(this.handle));
    }

    public void SetMediaBox(FormatOptions box)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetMediaBox(this.handle, box.GetHandle());
        }
        else
        {
            NativeMethods.SetMediaBox2(this.handle, box.GetHandle());
        }
    }

    /// <summary>
    /// Sends the FormatOptions pointer to the native crop-box setter, with the same 32/64-bit
    /// dispatch as the other box setters.
    /// </summary>
    public void SetCropBox(FormatOptions box)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetCropBox(this.handle, box.GetHandle());
        }
        else
        {
            NativeMethods.SetCropBox2(this.handle, box.GetHandle());
        }
    }

    /// <summary>
    /// Wraps the native render-options pointer. Like the other getters, it makes a new
    /// NativeRenderOptions wrapper on every call.
    /// </summary>
    public NativeRenderOptions GetRenderOptions()
    {
        return new NativeRenderOptions(false, Product.Uses32Bit ? NativeMethods.GetRenderOptions(this.handle) : NativeMethods.GetRenderOptions2(this.handle));
    }

    /// <summary>
    /// This is the shared source for the font-size and spacing accessors above. Every call crosses
    /// into native code once and builds a new TextStyle.
    /// </summary>
    public TextStyle GetTextStyle()
    {
        return new TextStyle(false, Product.Uses32Bit ? NativeMethods.GetTextStyle(this.handle) : NativeMethods.GetTextStyle2(this.handle));
    }

    /// <summary>
    /// Returns a new TransformHandle around the document's current transform pointer. SetTransform
    /// sends a transform back by pointer.
    /// </summary>
    public TransformHandle GetTransform()
    {
        return new TransformHandle(false, Product.Uses32Bit ? NativeMethods.GetTransform(this.handle) : NativeMethods.GetTransform2(this.handle));
    }

    public void SetTransform(TransformHandle transform)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetTransform(this.handle, transform.GetHandle());
        }
        else
        {
            NativeMethods.SetTransform2(this.handle, transform.GetHandle());
        }
    }

    /// <summary>
    /// The layer is an int read straight from native state. SetLayer writes it without
    /// ProductGuard.Check.
    /// </summary>
    public int GetLayer()
    {
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetLayer2(this.handle);
        }
        return NativeMethods.GetLayer(this.handle);
    }

    public void SetLayer(int layer)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetLayer(this.handle, layer);
        }
        else
        {
            NativeMethods.SetLayer2(this.handle, layer);
        }
    }

    /// <summary>
    /// Runs a script against this document through a new ScriptRunner2 that has a null stream. When
    /// isFile is true, script is a file path for RunFile; otherwise it is the script text for Run.
    /// The error is read from the runner after the run and the int result is returned unchanged.
    /// flag, timeout and debug go only to the constructor.
    /// </summary>
    public int ExecuteScript(string script, bool isFile, bool flag, int timeout, bool debug, out Exception error)
    {
        ScriptRunner2 runner = new ScriptRunner2(this, (StreamObject) null, flag, timeout, debug);
        int result = isFile ? runner.RunFile(script) : runner.Run(script);
        // The error is read after the run, so it reflects the outcome of RunFile or Run and not
        // some state from before.
        error = runner.GetError();
        return result;
    }

    /// <summary>
    /// Forwards to the five-argument Draw, passing false and IntPtr.Zero as its last two arguments.
    /// </summary>
    public int Draw(ObjectStore source, int page, FormatOptions rect)
    {
        return this.Draw(source, page, rect, false, IntPtr.Zero);
    }

    /// <summary>
    /// Hands the state pointer to the native destroy entry point together with this document's
    /// pointer, after ProductGuard.Check. Managed code should not use the state pointer after this
    /// call.
    /// </summary>
    public void DestroyImageDocState(IntPtr state)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.DestroyImageDocState(this.handle, state);
        }
        else
        {
            NativeMethods.DestroyImageDocState2(this.handle, state);
        }
    }

    /// <summary>
    /// Fetches the value as text through GetInfo and parses it with AtomText.TryParseInt. The
    /// success flag is not checked, so for missing or unparseable text the result is whatever
    /// TryParseInt leaves in its out argument.
    /// </summary>
    public int GetIntOption(int id, string name, NativeItems.ItemKey key)
    {
        int value;
        AtomText.TryParseInt(this.GetInfo(id, name, key), out value);
        return value;
    }

    /// <summary>
    /// Follows the GetIntOption pattern but always passes a null ItemKey and parses into a long.
    /// </summary>
    public long GetLongOption(int id, string name)
    {
        long value;
        AtomText.TryParseLong(this.GetInfo(id, name, null), out value);
        return value;
    }

    /// <summary>
    /// Unlike the int and long readers, this one uses the framework's double.TryParse, which sets
    /// the value to 0 on failure, so bad or missing text returns 0.
    /// </summary>
    public double GetDoubleOption(int id, string name)
    {
        double value;
        // The invariant culture makes the decimal separator always a period and accepts commas
        // only as thousands separators, so "1,234.5" gives 1234.5 on any machine locale.
        // NumberStyles.Float also allows surrounding whitespace, a leading sign and an exponent,
        // so "-2.5e3" gives -2500.
        double.TryParse(this.GetInfo(id, name, null), NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out value);
        return value;
    }

    /// <summary>
    /// Returns true only when the returned text equals, by ordinal string comparison, the
    /// string-table entry that SetBoolOption writes for true. Any other text gives false, including
    /// the entry written for false.
    /// </summary>
    public bool GetBoolOption(int id, string name)
    {
        return (this.GetInfo(id, name, null) == StringTable.Get(1402974916));
    }

    /// <summary>
    /// Reads a three-way value from integer text. Text that does not parse, or parses to a negative
    /// number, gives null; zero gives false; any positive number gives true. So "-1" gives null,
    /// "0" gives false and "7" gives true.
    /// </summary>
    public bool? GetNullableBoolOption(int id, string name)
    {
        int value;
        // The || short-circuits, so value is compared with zero only after a successful parse.
        if (!AtomText.TryParseInt(this.GetInfo(id, name, null), out value) || (value < 0))
        {
            return null;
        }
        // Any positive value counts as true, not just 1, so "2" also gives true.
        return new bool?(value > 0);
    }

    /// <summary>
    /// Passes utc as false to the three-argument overload.
    /// </summary>
    public DateTime GetDateOption(int id, string name)
    {
        return this.GetDateOption(id, name, false);
    }

    /// <summary>
    /// AtomText.ParseDate turns the text into a DateTime, and the utc flag is passed through to it.
    /// SetDateOption writes through the matching AtomText.FormatDate.
    /// </summary>
    public DateTime GetDateOption(int id, string name, bool utc)
    {
        return AtomText.ParseDate(this.GetInfo(id, name, null), utc);
    }

    /// <summary>
    /// Deletes one item by id after ProductGuard.Check. The id is sent as given, with no check here
    /// that the item exists.
    /// </summary>
    public void DeleteItem(int id)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.DeleteItem(this.handle, id);
        }
        else
        {
            NativeMethods.DeleteItem2(this.handle, id);
        }
    }

    /// <summary>
    /// The native side reports problems through the error out parameter. It is marshaled as a BSTR,
    /// so it arrives here as a managed string.
    /// </summary>
    public void MakeConformant(NativeItems.ItemKey key, out string error)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.MakeConformant(this.handle, key, out error);
        }
        else
        {
            NativeMethods.MakeConformant2(this.handle, key, out error);
        }
    }

    /// <summary>
    /// Checks the path for writing, runs ProductGuard.Check, then saves. IntPtr.Zero goes in the
    /// stream position, so the path is the only destination given to the native Save.
    /// </summary>
    public void Save(string path, NativeItems.ItemKey key, out string error)
    {
        // path is passed by ref, so the guard may replace it, and the native call receives
        // whatever value the guard leaves behind.
        FileAccessGuard.CheckWrite(ref path);
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.Save(this.handle, path, IntPtr.Zero, key, out error);
        }
        else
        {
            NativeMethods.Save2(this.handle, path, IntPtr.Zero, key, out error);
        }
    }

    /// <summary>
    /// Serializes the document or the listed pages into a native block. A null pages array is sent
    /// with a count of 0; otherwise the count is pages.Length. The pointer is always wrapped in a
    /// NativeBuffer, even if native leaves it at IntPtr.Zero, so callers should check length and
    /// error before reading.
    /// </summary>
    public void GetData(NativeItems.ItemKey key, int[] pages, out NativeBuffer buffer, out long length, out string error)
    {
        IntPtr data = IntPtr.Zero;
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            // The page count comes from the array itself, so the native side always gets a count
            // that matches the array sent.
            NativeMethods.GetData(this.handle, key, pages, (pages == null) ? 0 : pages.Length, out data, out length, out error);
        }
        else
        {
            NativeMethods.GetData2(this.handle, key, pages, (pages == null) ? 0 : pages.Length, out data, out length, out error);
        }
        // Wrapping happens after the native call on both the 32-bit and the 64-bit path, so there
        // is a single place where the buffer wrapper is built.
        buffer = new NativeBuffer(data);
    }

    /// <summary>
    /// Converts a UTF-16 string into a native data block for item id. length is sent as given and
    /// is not taken from text.Length. compress, escape and unicode go through as separate flags,
    /// and the result is wrapped in a NativeBuffer as in GetData.
    /// </summary>
    public void ConvertTextToData(int id, int mode, string text, int length, bool compress, bool escape, bool unicode, out NativeBuffer buffer, out int dataLength, out string error)
    {
        IntPtr data = IntPtr.Zero;
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.ConvertTextToData(this.handle, id, mode, text, length, compress, escape, unicode, out data, out dataLength, out error);
        }
        else
        {
            NativeMethods.ConvertTextToData2(this.handle, id, mode, text, length, compress, escape, unicode, out data, out dataLength, out error);
        }
        buffer = new NativeBuffer(data);
    }

    /// <summary>
    /// This is the byte-array version of ConvertTextToData. The text arrives as raw bytes, so no
    /// UTF-16 string marshaling happens on the way in. The rest is the same, including the
    /// NativeBuffer wrapping.
    /// </summary>
    public void ConvertATextToData(int id, int mode, byte[] text, int length, bool compress, bool escape, bool unicode, out NativeBuffer buffer, out int dataLength, out string error)
    {
        IntPtr data = IntPtr.Zero;
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.ConvertATextToData(this.handle, id, mode, text, length, compress, escape, unicode, out data, out dataLength, out error);
        }
        else
        {
            NativeMethods.ConvertATextToData2(this.handle, id, mode, text, length, compress, escape, unicode, out data, out dataLength, out error);
        }
        buffer = new NativeBuffer(data);
    }

    /// <summary>
    /// Convenience form that passes HandleFactory.Create(0) as the mode and a null key to the
    /// six-argument ReadPath.
    /// </summary>
    public void ReadPath(string path, string password, int flags, out string error)
    {
        this.ReadPath(path, password, flags, HandleFactory.Create(0), null, out error);
    }

    /// <summary>
    /// Convenience form with the same defaults as the short ReadPath. It keeps the caller's length,
    /// so a negative length still means the whole array.
    /// </summary>
    public void ReadData(byte[] data, int length, string password, int flags, out string error)
    {
        this.ReadData(data, length, password, flags, HandleFactory.Create(0), null, out error);
    }

    /// <summary>
    /// Checks the path for reading, runs ProductGuard.Check, and loads the file into this document.
    /// password, flags, mode and key go straight to native code, and native failure text comes back
    /// through error.
    /// </summary>
    public void ReadPath(string path, string password, int flags, int mode, NativeItems.ItemKey key, out string error)
    {
        // As with Save, path is passed by ref, so the native call sees whatever path the read
        // guard leaves.
        FileAccessGuard.CheckRead(ref path);
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.ReadPath(this.handle, path, password, flags, mode, key, out error);
        }
        else
        {
            NativeMethods.ReadPath2(this.handle, path, password, flags, mode, key, out error);
        }
    }

    /// <summary>
    /// Loads a document from a managed byte array. The negative-length default below is the only
    /// preprocessing before the native call.
    /// </summary>
    public void ReadData(byte[] data, int length, string password, int flags, int mode, NativeItems.ItemKey key, out string error)
    {
        // A negative length means the whole array. With length -1 and a 100-byte array, 100 is
        // sent; with a null array the length becomes 0. Non-negative lengths are sent as given, so
        // they must not exceed data.Length.
        if (length < 0)
        {
            length = (data == null) ? 0 : data.Length;
        }
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            // The int length is widened to long to fit the native signature, which the
            // pointer-based overload also uses.
            NativeMethods.ReadData(this.handle, data, (long) length, password, flags, mode, key, out error);
        }
        else
        {
            NativeMethods.ReadData2(this.handle, data, (long) length, password, flags, mode, key, out error);
        }
    }

    /// <summary>
    /// Pointer-based version. There is no negative-length default here, so length must be the exact
    /// number of bytes readable at data.
    /// </summary>
    public void ReadData(IntPtr data, long length, string password, int flags, int mode, NativeItems.ItemKey key, out string error)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.ReadData(this.handle, data, length, password, flags, mode, key, out error);
        }
        else
        {
            NativeMethods.ReadData2(this.handle, data, length, password, flags, mode, key, out error);
        }
    }

    /// <summary>
    /// data is passed by ref, so the native call can replace the caller's pointer. capacity is sent
    /// apart from length, so the block may be larger than the bytes to read. Callers must read the
    /// pointer back after the call instead of keeping a copy from before it.
    /// </summary>
    public void ReadDataAdopt(ref IntPtr data, long length, long capacity, string password, int flags, int mode, NativeItems.ItemKey key, out string error)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.ReadDataAdopt(this.handle, ref data, length, capacity, password, flags, mode, key, out error);
        }
        else
        {
            NativeMethods.ReadDataAdopt2(this.handle, ref data, length, capacity, password, flags, mode, key, out error);
        }
    }

    /// <summary>
    /// Stores a string under a type name for item id. The length sent is value.Length, or 0 for
    /// null, which counts UTF-16 code units, not bytes: "héllo" sends 5.
    /// </summary>
    public void SetInfo(int id, string type, string value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfo(this.handle, id, type, value, (value == null) ? 0 : value.Length);
        }
        else
        {
            NativeMethods.SetInfo2(this.handle, id, type, value, (value == null) ? 0 : value.Length);
        }
    }

    /// <summary>
    /// In the char[] overload the caller chooses length, so only the start of the array can be
    /// sent. The length must not exceed value.Length.
    /// </summary>
    public void SetInfo(int id, string type, char[] value, int length)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfo(this.handle, id, type, value, length);
        }
        else
        {
            NativeMethods.SetInfo2(this.handle, id, type, value, length);
        }
    }

    /// <summary>
    /// Sends the builder's current Length, or 0 for null. The runtime marshals a StringBuilder as
    /// an in/out buffer, so its contents are copied to native memory for the call and back
    /// afterwards.
    /// </summary>
    public void SetInfo(int id, string type, StringBuilder value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfo(this.handle, id, type, value, (value == null) ? 0 : value.Length);
        }
        else
        {
            NativeMethods.SetInfo2(this.handle, id, type, value, (value == null) ? 0 : value.Length);
        }
    }

    /// <summary>
    /// The typed setters store an int, long or double directly, without turning it into text. The
    /// Get*Option readers above always fetch text and parse it.
    /// </summary>
    public void SetInfoInt(int id, string type, int value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfoInt(this.handle, id, type, value);
        }
        else
        {
            NativeMethods.SetInfoInt2(this.handle, id, type, value);
        }
    }

    /// <summary>
    /// Uses its own SetInfoInt64 entry point, so values beyond the int range, such as 5000000000,
    /// are stored without truncation.
    /// </summary>
    public void SetInfoInt64(int id, string type, long value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfoInt64(this.handle, id, type, value);
        }
        else
        {
            NativeMethods.SetInfoInt642(this.handle, id, type, value);
        }
    }

    /// <summary>
    /// Sends a double to the native SetInfoDouble entry point after ProductGuard.Check.
    /// GetDoubleOption reads such values back through their text form.
    /// </summary>
    public void SetInfoDouble(int id, string type, double value)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetInfoDouble(this.handle, id, type, value);
        }
        else
        {
            NativeMethods.SetInfoDouble2(this.handle, id, type, value);
        }
    }

    /// <summary>
    /// Writes one of two string-table entries for true and false. GetBoolOption compares against
    /// the entry used here for true.
    /// </summary>
    public void SetBoolOption(int id, string name, bool value)
    {
        this.SetInfo(id, name, value ? StringTable.Get(1402974916) : StringTable.Get(1402984333));
    }

    public void SetNullableBoolOption(int id, string name, bool? value)
    {
        // Null maps to a third string-table entry, and true and false map to the same two entries
        // that SetBoolOption uses. HasValue is tested first, so Value is never read on a null.
        this.SetInfo(id, name, !value.HasValue ? StringTable.Get(1402677760) : value.Value ? StringTable.Get(1402974916) : StringTable.Get(1402984333));
    }

    /// <summary>
    /// Formats the date with AtomText.FormatDate, the counterpart of ParseDate in GetDateOption,
    /// and stores it as text through SetInfo.
    /// </summary>
    public void SetDateOption(int id, string name, DateTime value)
    {
        this.SetInfo(id, name, AtomText.FormatDate(value));
    }

    /// <summary>
    /// Calls the native Clear on this document after ProductGuard.Check. The handle and its
    /// registration stay as they are.
    /// </summary>
    public void ClearAll()
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.Clear(this.handle);
        }
        else
        {
            NativeMethods.Clear2(this.handle);
        }
    }

    /// <summary>
    /// Returns a new CryptHandle around the document's encryption pointer on every call, built with
    /// false like the other sub-object wrappers.
    /// </summary>
    public CryptHandle GetEncryption()
    {
        return new CryptHandle(false, Product.Uses32Bit ? NativeMethods.GetEncryption(this.handle) : NativeMethods.GetEncryption2(this.handle));
    }

    /// <summary>
    /// Appends other's content by sending both raw pointers. other stays a separate native document
    /// and is neither deleted nor unregistered here, so it still needs its own Advance if it was
    /// registered.
    /// </summary>
    public void AppendDocument(ObjectStore other)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            // other.handle is read directly, which is allowed because other is the same struct
            // type.
            NativeMethods.Append(this.handle, other.handle);
        }
        else
        {
            NativeMethods.Append2(this.handle, other.handle);
        }
    }

    /// <summary>
    /// Sends the options string unchanged after ProductGuard.Check. Parsing and validation happen
    /// on the native side.
    /// </summary>
    public void SetOptions(string options)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetOptions(this.handle, options);
        }
        else
        {
            NativeMethods.SetOptions2(this.handle, options);
        }
    }

    /// <summary>
    /// Sends the units string unchanged after ProductGuard.Check, like SetOptions.
    /// </summary>
    public void SetUnits(string units)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetUnits(this.handle, units);
        }
        else
        {
            NativeMethods.SetUnits2(this.handle, units);
        }
    }

    /// <summary>
    /// Reads a boolean flag from the document. See the TopDown import for how the bool crosses the
    /// boundary.
    /// </summary>
    public bool GetTopDown()
    {
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetTopDown2(this.handle);
        }
        return NativeMethods.GetTopDown(this.handle);
    }

    /// <summary>
    /// Writes the flag without ProductGuard.Check, unlike most of the setters that change content.
    /// </summary>
    public void SetTopDown(bool topDown)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetTopDown(this.handle, topDown);
        }
        else
        {
            NativeMethods.SetTopDown2(this.handle, topDown);
        }
    }

    /// <summary>
    /// Returns a new NSoupHandle around the pointer that native get_Soup returns.
    /// </summary>
    public NSoupHandle GetSoup()
    {
        return new NSoupHandle(false, Product.Uses32Bit ? NativeMethods.GetSoup(this.handle) : NativeMethods.GetSoup2(this.handle));
    }

    /// <summary>
    /// The color space is an int read straight from native state. SetColorSpace writes it without
    /// ProductGuard.Check.
    /// </summary>
    public int GetColorSpace()
    {
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetColorSpace2(this.handle);
        }
        return NativeMethods.GetColorSpace(this.handle);
    }

    public void SetColorSpace(int colorSpace)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.SetColorSpace(this.handle, colorSpace);
        }
        else
        {
            NativeMethods.SetColorSpace2(this.handle, colorSpace);
        }
    }

    /// <summary>
    /// Calls the put_FontStore entry point, not a getter, with IntPtr.Zero for both store and
    /// callback, and wraps the pointer it returns in a new FontStore.
    /// </summary>
    public FontStore GetFontStore()
    {
        return new FontStore(false, Product.Uses32Bit ? NativeMethods.SetFontStore(this.handle, IntPtr.Zero, IntPtr.Zero) : NativeMethods.SetFontStore2(this.handle, IntPtr.Zero, IntPtr.Zero));
    }

    /// <summary>
    /// Sends the store pointer and a typed callback delegate to put_FontStore. The
    /// delegate-lifetime rule noted at SetHostCallback applies if native code keeps the callback.
    /// </summary>
    public void SetFontStore(FontStore store, WebAlvetor.IG.Internal.Gecko.GeckoWorker.FontStoreCallback callback)
    {
        // The pointer is copied into a local and passed by ref, so anything the native call writes
        // back reaches only this local. The returned pointer is not kept either.
        IntPtr storeHandle = store.GetHandle();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetFontStore(this.handle, ref storeHandle, callback);
        }
        else
        {
            NativeMethods.SetFontStore2(this.handle, ref storeHandle, callback);
        }
    }

    /// <summary>
    /// Sends the map array with a start offset and a count. offset + count must stay within
    /// map.Length. deleteUnused is passed through unchanged after ProductGuard.Check.
    /// </summary>
    public void RemapPages(int[] map, int offset, int count, bool deleteUnused)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.RemapPagesIntArray(this.handle, map, offset, count, deleteUnused);
        }
        else
        {
            NativeMethods.RemapPagesIntArray2(this.handle, map, offset, count, deleteUnused);
        }
    }

    /// <summary>
    /// Sends the prefix string to native code after ProductGuard.Check, and passes it on unchanged.
    /// </summary>
    public void MakeFieldsUnique(string prefix)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.MakeFieldsUnique(this.handle, prefix);
        }
        else
        {
            NativeMethods.MakeFieldsUnique2(this.handle, prefix);
        }
    }

    /// <summary>
    /// Uses the same path rule as Save: FileAccessGuard.CheckWrite may rewrite path before the
    /// native render-save runs. append and the window callback go straight through, and the
    /// callback is subject to the delegate-lifetime rule at SetHostCallback.
    /// </summary>
    public void RenderSave(string path, bool append, WindowCallback callback, out string error)
    {
        FileAccessGuard.CheckWrite(ref path);
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.RenderSave(this.handle, path, append, callback, out error);
        }
        else
        {
            NativeMethods.RenderSave2(this.handle, path, append, callback, out error);
        }
    }

    /// <summary>
    /// Renders to an in-memory format named by the format string. A managed buffer and its length
    /// go in. Native code returns a data pointer, its length and a separate handle through out
    /// parameters, plus error text.
    /// </summary>
    public void RenderGetData(string format, bool append, byte[] buffer, int length, out IntPtr data, out int dataLength, out IntPtr dataHandle, out string error)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.RenderGetData(this.handle, format, append, buffer, length, out data, out dataLength, out dataHandle, out error);
        }
        else
        {
            NativeMethods.RenderGetData2(this.handle, format, append, buffer, length, out data, out dataLength, out dataHandle, out error);
        }
    }

    /// <summary>
    /// Asks native code to fill caller-owned memory at bits with the region width by height whose
    /// origin is x,y. The caller must size that memory for the whole region before the call.
    /// </summary>
    public void RenderGetBitmap(int x, int y, int width, int height, IntPtr bits, out string error)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.RenderGetBitmap(this.handle, x, y, width, height, bits, out error);
        }
        else
        {
            NativeMethods.RenderGetBitmap2(this.handle, x, y, width, height, bits, out error);
        }
    }

    /// <summary>
    /// Makes no ProductGuard.Check. The length is a ulong, so sizes above int.MaxValue fit without
    /// overflow.
    /// </summary>
    public void GetUnderlyingStreamData(out IntPtr data, out ulong length)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.GetUnderlyingStreamData(this.handle, out data, out length);
        }
        else
        {
            NativeMethods.GetUnderlyingStreamData2(this.handle, out data, out length);
        }
    }

    /// <summary>
    /// Reads the pattern id from native state without ProductGuard.Check. SetPatternId runs the
    /// check before writing.
    /// </summary>
    public int GetPatternId()
    {
        if (!Product.Uses32Bit)
        {
            return NativeMethods.GetPatternId2(this.handle);
        }
        return NativeMethods.GetPatternId(this.handle);
    }

    public void SetPatternId(int id)
    {
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            NativeMethods.SetPatternId(this.handle, id);
        }
        else
        {
            NativeMethods.SetPatternId2(this.handle, id);
        }
    }

    /// <summary>
    /// This static method collects names that native code reports one by one through a callback
    /// into a StringListBuilder, then returns its Items. It uses the shared context, not a
    /// document.
    /// </summary>
    public static string[] GetExporters(out string error)
    {
        Atom2.StringListBuilder builder = new Atom2.StringListBuilder();
        ProductGuard.Check();
        if (Product.Uses32Bit)
        {
            // The callback delegate is created inline and referenced only during this call, so it
            // must not be used by native code after GetExporters returns.
            NativeMethods.GetExporters(AtomHandles.GetContext(), new Atom2.IndexedStringCallback(builder.OnStringEntry), out error);
        }
        else
        {
            NativeMethods.GetExporters2(AtomHandles.GetContext(), new Atom2.IndexedStringCallback(builder.OnStringEntry), out error);
        }
        // Items is read only after the native call has returned, so it holds every entry the
        // callback received.
        return builder.Items;
    }

    /// <summary>
    /// Native code calls this entry point, which has the StringCallback shape, with raw pointers.
    /// It wraps images, resolves canvas and context, wraps rect and transform, copies the four
    /// value arrays, and calls PageRenderer.Render only when mode is 1. Other modes return null
    /// with a fixed string-table error. Exceptions become error text with a null result, and
    /// finally disposes everything built here, success included.
    /// </summary>
    public static string ProcessRender(RenderFlags mode, IntPtr imagesHandle, int page, IntPtr canvasHandle, IntPtr contextHandle, IntPtr rectHandle, IntPtr transformHandle, IntPtr intValues, int intCount, IntPtr doubleValues, int doubleCount, IntPtr stringValues, int stringCount, IntPtr pointerValues, int pointerCount, out string error)
    {
        ImageCollection images;
        int[] ints;
        StreamObject canvas = null;
        ImageContext context = null;
        int index;
        ConfigBag config = null;
        Matrix2 matrix = null;
        // images is set to null before the try, so the finally block can always test it, even when
        // the first statement inside the try throws.
        images = null;
        try
        {
            // A zero images pointer leaves images null, and the attach step further down is
            // skipped.
            if (imagesHandle != IntPtr.Zero)
            {
                images = new ImageCollection();
            }
            // The resolved object is cast with as. Anything that is not a StreamObject becomes
            // null, and the check below reports that as an error.
            if (canvasHandle != IntPtr.Zero)
            {
                canvas = ObjectResolver.Resolve(new NativeHandle2(canvasHandle), images.Context) as StreamObject;
            }
            if (contextHandle != IntPtr.Zero)
            {
                context = ObjectResolver.Resolve(new NativeHandle2(contextHandle), images.Context);
            }
            // The rect pointer is wrapped without registration and then wrapped again in a
            // ConfigBag tied to images. Disposing config in finally covers this pair.
            if (rectHandle != IntPtr.Zero)
            {
                config = new ConfigBag(new FormatOptions(false, rectHandle), (ConfigBag) null, images);
            }
            // A non-zero transform pointer becomes a Matrix2 around an unregistered
            // TransformHandle. Zero leaves matrix null for the renderer.
            if (transformHandle != IntPtr.Zero)
            {
                matrix = new Matrix2(new TransformHandle(false, transformHandle), images);
            }
            // images is attached only after canvas, context, rect and transform have been built,
            // by wrapping the raw images pointer in an unregistered ObjectStore.
            if (images != null)
            {
                images.Attach(new ObjectStore(false, imagesHandle), null);
            }
            // A non-zero pointer that resolved to nothing, for canvas or context, is an error.
            // Zero pointers are allowed and leave those objects null. This return still runs
            // finally, so anything already built is disposed.
            if (((canvas == null) && (canvasHandle != IntPtr.Zero)) || ((context == null) && (contextHandle != IntPtr.Zero)))
            {
                error = StringTable.Get(1402678244);
                return null;
            }
            // Each array stays null when its native pointer is zero, whatever its count. Otherwise
            // a managed array of exactly count elements is allocated and filled from native
            // memory.
            ints = null;
            if (intValues != IntPtr.Zero)
            {
                // The count comes from native code and is used as given. A negative count makes
                // the array allocation throw, and the catch turns that into error text.
                ints = new int[intCount];
                MemoryHelper.Copy(intValues, ints, 0, intCount);
            }
            double[] doubles = null;
            if (doubleValues != IntPtr.Zero)
            {
                doubles = new double[doubleCount];
                MemoryHelper.Copy(doubleValues, doubles, 0, doubleCount);
            }
            string[] strings = null;
            // The string area is an array of native pointers, and each pointer is dereferenced
            // into a managed string one at a time.
            if (stringValues != IntPtr.Zero)
            {
                strings = new string[stringCount];
                for (index = 0; index < stringCount; index++)
                {
                    // Entry index is at byte offset IntPtr.Size * index. With 8-byte pointers, the
                    // third string (index 2) is read from offset 16.
                    strings[index] = MemoryHelper.PtrToString(MemoryHelper.ReadIntPtr(stringValues, IntPtr.Size * index));
                }
            }
            IntPtr[] pointers = null;
            if (pointerValues != IntPtr.Zero)
            {
                pointers = new IntPtr[pointerCount];
                MemoryHelper.Copy(pointerValues, pointers, 0, pointerCount);
            }
            // Only mode 1 renders. Any other mode leaves the try normally and reaches the fallback
            // error after finally has run.
            if (mode == (RenderFlags) 1)
            {
                // More than four ints must be present, so that index 4 exists in the managed copy
                // and the write below stays inside the caller's array.
                if (((intCount > 4) && (ints != null)) && ((ints[4] & 8) != 0))
                {
                    // Sets bit 0x10 in the caller's native int array, not in the managed copy. The
                    // byte offset is 4 * sizeof(int) = 16. With ints[4] = 8, the value 24 is
                    // written back, but PageRenderer still receives 8 in ints[4].
                    MemoryHelper.WriteInt32(intValues, Marshal.SizeOf(typeof(int)) * 4, ints[4] | 0x10);
                }
                // The return value is computed before finally disposes images, canvas, context,
                // config and matrix. Anything Render keeps from these objects after returning will
                // therefore refer to disposed objects.
                return PageRenderer.Render(images, page, canvas, context, config, matrix, ints, doubles, strings, pointers, out error);
            }
        }
        catch (Exception exception)
        {
            // Every exception thrown in the try, from resolving, copying or rendering, becomes its
            // message with a null result. The native caller receives that message through the BSTR
            // out parameter.
            error = exception.Message;
            return null;
        }
        finally
        {
            // Disposal runs on every path in a fixed order: images, canvas, context, config,
            // matrix. Any of them that is still null is skipped.
            if (images != null)
            {
                images.Dispose();
            }
            if (canvas != null)
            {
                canvas.Dispose();
            }
            if (context != null)
            {
                context.Dispose();
            }
            if (config != null)
            {
                config.Dispose();
            }
            if (matrix != null)
            {
                matrix.Dispose();
            }
        }
        // This is reached only when mode is not 1 and no earlier return or exception happened
        // inside the try.
        error = StringTable.Get(1402678225);
        return null;
    }

    /// <summary>
    /// This delegate type has the same shape as ProcessRender. The returned string and the out
    /// error are marshaled as BSTRs, so the runtime allocates BSTRs for the native caller to
    /// receive.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    internal delegate string StringCallback(RenderFlags mode, IntPtr imagesHandle, int page, IntPtr canvasHandle, IntPtr contextHandle, IntPtr rectHandle, IntPtr transformHandle, IntPtr intValues, int intCount, IntPtr doubleValues, int doubleCount, IntPtr stringValues, int stringCount, IntPtr pointerValues, int pointerCount, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// The url and html strings arrive as UTF-16 pointers that are turned into managed strings for
    /// the duration of the call. data and items stay raw pointers, each with its own count, and
    /// state is passed through.
    /// </summary>
    internal delegate void HtmlEmbedCallback([MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.LPWStr)] string html, int length, bool isHtml, IntPtr data, int dataLength, IntPtr items, int itemCount, IntPtr state);

    /// <summary>
    /// This is the formatting callback type accepted by the native FormatString import. It receives
    /// a data pointer, a start and end position, and a state pointer.
    /// </summary>
    internal delegate void FormatCallback(IntPtr data, int start, int end, IntPtr state);

    /// <summary>
    /// The host object is marshaled as an IDispatch COM interface, so it must be an object the
    /// runtime can expose through IDispatch.
    /// </summary>
    internal delegate void HostCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object host);

    /// <summary>
    /// Collects doubles read from native memory. If a fixed array is set, values go into it at a
    /// moving offset; if no array is set, they are appended to a list.
    /// </summary>
    private sealed class DoubleReader
    {
        /// <summary>
        /// This is the target array when it is set. Values are written starting at offset, and the
        /// array never grows.
        /// </summary>
        public double[] buffer;
        /// <summary>
        /// The next free index in buffer. After each successful copy it moves forward by the number
        /// of values copied.
        /// </summary>
        public int offset;
        /// <summary>
        /// The parameter name reported in the range exception. When it is null, a string-table
        /// default is used.
        /// </summary>
        public string parameterName;
        /// <summary>
        /// Used only when buffer is null, and then it receives every value in source order.
        /// </summary>
        public IList<double> items;

        /// <summary>
        /// Copies count doubles starting at source. A count of zero or less does nothing, leaving
        /// both buffer and offset unchanged.
        /// </summary>
        internal void CopyValues(IntPtr source, int count)
        {
            if (count > 0)
            {
                if (this.buffer != null)
                {
                    // The overflow check runs before any copy, so a failing call leaves buffer and
                    // offset untouched. With a buffer of 8, offset 6 and count 4, the sum 10
                    // exceeds 8 and the call throws.
                    if ((this.offset + count) > this.buffer.Length)
                    {
                        throw new ArgumentOutOfRangeException(this.parameterName ?? StringTable.Get(1402677906), StringTable.Get(1402677870));
                    }
                    MemoryHelper.Copy(source, this.buffer, this.offset, count);
                    // offset moves forward only after the copy succeeds, so it keeps pointing at
                    // the first unwritten slot for the next call.
                    this.offset += count;
                }
                else
                {
                    // The element size comes from Marshal.SizeOf and not from a literal, so the
                    // byte offsets below follow the runtime's size for double.
                    int size = Marshal.SizeOf(typeof(double));
                    for (int i = 0; i < count; i++)
                    {
                        // Each value is read at byte offset size * i. With 8-byte doubles, the
                        // third value (i = 2) comes from offset 16.
                        double item = MemoryHelper.ReadDouble(source, size * i);
                        this.items.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the import declarations, each present twice, once for each native library.
    /// SuppressUnmanagedCodeSecurity skips the per-call stack walk for unmanaged-code permission
    /// wherever code access security applies. All imports use Cdecl, Unicode strings, exact
    /// entry-point names and SetLastError, so Marshal.GetLastWin32Error can read the native error
    /// code right after a call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        /// <summary>
        /// This import takes an AtomContext as its first argument, while the other context-taking
        /// imports below take a raw IntPtr.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GenericCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GenericCallback(AtomContext context, IntPtr data);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GenericCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GenericCallback2(AtomContext context, IntPtr data);
        /// <summary>
        /// Both the name and the value are sent as UTF-16 strings together with explicit lengths.
        /// The kind integer and the data pointer go through unchanged.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GenericStrCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GenericStrCallback(IntPtr context, int kind, IntPtr data, string name, int nameLength, string value, int valueLength);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GenericStrCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GenericStrCallback2(IntPtr context, int kind, IntPtr data, string name, int nameLength, string value, int valueLength);
        /// <summary>
        /// A managed byte array is sent with an offset and a length. The marshaler pins or copies
        /// the array for this call only, so native code must not keep the pointer afterwards.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GenericDataCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GenericDataCallback(IntPtr context, IntPtr data, byte[] buffer, int offset, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GenericDataCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GenericDataCallback2(IntPtr context, IntPtr data, byte[] buffer, int offset, int length);
        /// <summary>
        /// Passes a region's origin and size together with a raw bits pointer, like
        /// RenderGetBitmap, but against a context instead of a document.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_BitmapCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr BitmapCallback(IntPtr context, int x, int y, int width, int height, IntPtr bits);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_BitmapCallback", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr BitmapCallback2(IntPtr context, int x, int y, int width, int height, IntPtr bits);
        /// <summary>
        /// Returns the BidiClass enum by value. Its underlying type must match the integer size
        /// that the native function returns.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetUnicodeBidiClass", ExactSpelling=true, SetLastError=true)]
        public static extern BidiClass GetBidiClass(IntPtr context, uint codePoint);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetUnicodeBidiClass", ExactSpelling=true, SetLastError=true)]
        public static extern BidiClass GetBidiClass2(IntPtr context, uint codePoint);
        /// <summary>
        /// This is the static free call that ObjectStore.FreeRenderData uses. It takes the shared
        /// context and a data pointer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderFreeData", ExactSpelling=true, SetLastError=true)]
        public static extern void FreeRenderData(IntPtr context, IntPtr data);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderFreeData", ExactSpelling=true, SetLastError=true)]
        public static extern void FreeRenderData2(IntPtr context, IntPtr data);
        /// <summary>
        /// Takes input bytes with an offset, a length and an expected output length. The output
        /// pointer and its length come back through out parameters.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_DecompressFlate", ExactSpelling=true, SetLastError=true)]
        public static extern int DecompressFlate(IntPtr context, byte[] data, int offset, int length, int expectedLength, out IntPtr output, out int outputLength);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_DecompressFlate", ExactSpelling=true, SetLastError=true)]
        public static extern int DecompressFlate2(IntPtr context, byte[] data, int offset, int length, int expectedLength, out IntPtr output, out int outputLength);
        /// <summary>
        /// Creates a native document from a context and returns its pointer. This is the kind of
        /// pointer the registering constructor wraps.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_New", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreateDocument(IntPtr context);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_New", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreateDocument2(IntPtr context);
        /// <summary>
        /// This is the delete entry point used by Advance. After it runs, the document pointer must
        /// not be passed to any other import.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Delete", ExactSpelling=true, SetLastError=true)]
        public static extern void Delete(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Delete", ExactSpelling=true, SetLastError=true)]
        public static extern void Delete2(IntPtr doc);
        /// <summary>
        /// The delegate parameter is marshaled as a native function pointer. See SetHostCallback
        /// for the lifetime rule that goes with it.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetHost", ExactSpelling=true, SetLastError=true)]
        public static extern void SetHost(IntPtr doc, ObjectStore.HostCallback callback);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetHost", ExactSpelling=true, SetLastError=true)]
        public static extern void SetHost2(IntPtr doc, ObjectStore.HostCallback callback);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetHTMLEmbedCallback", ExactSpelling=true, SetLastError=true)]
        public static extern void SetHtmlEmbedCallback(IntPtr doc, ObjectStore.HtmlEmbedCallback callback);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetHTMLEmbedCallback", ExactSpelling=true, SetLastError=true)]
        public static extern void SetHtmlEmbedCallback2(IntPtr doc, ObjectStore.HtmlEmbedCallback callback);
        /// <summary>
        /// HtmlParam[] is marshaled as an array of structures for the duration of the call. The
        /// int[] ids array is pinned or copied in the same way.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_UpdateHtmlParams", ExactSpelling=true, SetLastError=true)]
        public static extern void UpdateHtmlParams(IntPtr doc, string html, IntPtr data, int[] ids, int idCount, int flags, HtmlParam[] parameters, int parameterCount, IntPtr state);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_UpdateHtmlParams", ExactSpelling=true, SetLastError=true)]
        public static extern void UpdateHtmlParams2(IntPtr doc, string html, IntPtr data, int[] ids, int idCount, int flags, HtmlParam[] parameters, int parameterCount, IntPtr state);
        /// <summary>
        /// The get_ and put_ pairs from here on read or write one document property each. The
        /// managed getters and setters above map to them one to one.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Page", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPage(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Page", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPage2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Page", ExactSpelling=true, SetLastError=true)]
        public static extern void SetPage(IntPtr doc, int page);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Page", ExactSpelling=true, SetLastError=true)]
        public static extern void SetPage2(IntPtr doc, int page);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Width", ExactSpelling=true, SetLastError=true)]
        public static extern double GetWidth(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Width", ExactSpelling=true, SetLastError=true)]
        public static extern double GetWidth2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Width", ExactSpelling=true, SetLastError=true)]
        public static extern void SetWidth(IntPtr doc, double width);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Width", ExactSpelling=true, SetLastError=true)]
        public static extern void SetWidth2(IntPtr doc, double width);
        /// <summary>
        /// Sub-object getters return raw pointers, which the managed methods wrap in new handle
        /// objects.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Color", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetColor(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Color", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetColor2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Color", ExactSpelling=true, SetLastError=true)]
        public static extern void SetColor(IntPtr doc, IntPtr color);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Color", ExactSpelling=true, SetLastError=true)]
        public static extern void SetColor2(IntPtr doc, IntPtr color);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Pos", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetPosition(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Pos", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetPosition2(IntPtr doc);
        /// <summary>
        /// The position is set together with an options pointer. Both are raw pointers taken from
        /// managed wrappers.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Pos", ExactSpelling=true, SetLastError=true)]
        public static extern void SetPosition(IntPtr doc, IntPtr position, IntPtr options);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Pos", ExactSpelling=true, SetLastError=true)]
        public static extern void SetPosition2(IntPtr doc, IntPtr position, IntPtr options);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Rect", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetRect(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Rect", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetRect2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Rect", ExactSpelling=true, SetLastError=true)]
        public static extern void SetRect(IntPtr doc, IntPtr rect);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Rect", ExactSpelling=true, SetLastError=true)]
        public static extern void SetRect2(IntPtr doc, IntPtr rect);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_MediaBox", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetMediaBox(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_MediaBox", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetMediaBox2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_MediaBox", ExactSpelling=true, SetLastError=true)]
        public static extern void SetMediaBox(IntPtr doc, IntPtr box);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_MediaBox", ExactSpelling=true, SetLastError=true)]
        public static extern void SetMediaBox2(IntPtr doc, IntPtr box);
        /// <summary>
        /// The crop-box getter returns a raw pointer, like the media-box getter.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_CropBox", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetCropBox(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_CropBox", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetCropBox2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_CropBox", ExactSpelling=true, SetLastError=true)]
        public static extern void SetCropBox(IntPtr doc, IntPtr box);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_CropBox", ExactSpelling=true, SetLastError=true)]
        public static extern void SetCropBox2(IntPtr doc, IntPtr box);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_RenderOpts", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetRenderOptions(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_RenderOpts", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetRenderOptions2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_TextStyle", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetTextStyle(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_TextStyle", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetTextStyle2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Transform", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetTransform(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Transform", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetTransform2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Transform", ExactSpelling=true, SetLastError=true)]
        public static extern void SetTransform(IntPtr doc, IntPtr transform);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Transform", ExactSpelling=true, SetLastError=true)]
        public static extern void SetTransform2(IntPtr doc, IntPtr transform);
        /// <summary>
        /// When a return value is marshaled as BStr, the runtime builds a managed string from the
        /// returned BSTR and then frees it. The native side must therefore allocate the result as a
        /// BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_License", ExactSpelling=true, SetLastError=true)]
        public static extern string GetLicense(IntPtr doc);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_License", ExactSpelling=true, SetLastError=true)]
        public static extern string GetLicense2(IntPtr doc);
        /// <summary>
        /// Root and Outline are returned as ints and not as pointers, so they are ids within the
        /// document rather than separate native objects.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Root", ExactSpelling=true, SetLastError=true)]
        public static extern int GetRoot(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Root", ExactSpelling=true, SetLastError=true)]
        public static extern int GetRoot2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Outline", ExactSpelling=true, SetLastError=true)]
        public static extern int GetOutline(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Outline", ExactSpelling=true, SetLastError=true)]
        public static extern int GetOutline2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Layer", ExactSpelling=true, SetLastError=true)]
        public static extern int GetLayer(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Layer", ExactSpelling=true, SetLastError=true)]
        public static extern int GetLayer2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Layer", ExactSpelling=true, SetLastError=true)]
        public static extern void SetLayer(IntPtr doc, int layer);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Layer", ExactSpelling=true, SetLastError=true)]
        public static extern void SetLayer2(IntPtr doc, int layer);
        /// <summary>
        /// Reads the layer count as an int, separate from the current layer that get_Layer returns.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_LayerCount", ExactSpelling=true, SetLastError=true)]
        public static extern int GetLayerCount(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_LayerCount", ExactSpelling=true, SetLastError=true)]
        public static extern int GetLayerCount2(IntPtr doc);
        /// <summary>
        /// The adding entry points below return int results from native code. Several also report
        /// failures through a BSTR error out parameter.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPage", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPage(IntPtr doc, int page);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPage", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPage2(IntPtr doc, int page);
        /// <summary>
        /// Sends a font-store pointer along with name and language strings and a vertical flag.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddFont", ExactSpelling=true, SetLastError=true)]
        public static extern int AddFont(IntPtr doc, IntPtr fontStore, string name, string language, bool vertical);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddFont", ExactSpelling=true, SetLastError=true)]
        public static extern int AddFont2(IntPtr doc, IntPtr fontStore, string name, string language, bool vertical);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddText", ExactSpelling=true, SetLastError=true)]
        public static extern int AddText(IntPtr doc, string text, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddText", ExactSpelling=true, SetLastError=true)]
        public static extern int AddText2(IntPtr doc, string text, int length);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddHtml", ExactSpelling=true, SetLastError=true)]
        public static extern int AddHtml(IntPtr doc, string html, int length, int flags);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddHtml", ExactSpelling=true, SetLastError=true)]
        public static extern int AddHtml2(IntPtr doc, string html, int length, int flags);
        /// <summary>
        /// count is passed by ref, so native code reads it and can also update it. The callback
        /// delegate is used during the measuring call, and the result is a double.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_MeasureText", ExactSpelling=true, SetLastError=true)]
        public static extern double MeasureText(IntPtr doc, IntPtr font, string text, int length, double size, double charSpacing, double wordSpacing, bool bold, bool italic, double width, bool wrap, int start, int end, int flags, ref int count, Atom2.DataCallback callback);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_MeasureText", ExactSpelling=true, SetLastError=true)]
        public static extern double MeasureText2(IntPtr doc, IntPtr font, string text, int length, double size, double charSpacing, double wordSpacing, bool bold, bool italic, double width, bool wrap, int start, int end, int flags, ref int count, Atom2.DataCallback callback);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FitText", ExactSpelling=true, SetLastError=true)]
        public static extern int FitText(IntPtr doc, string text, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FitText", ExactSpelling=true, SetLastError=true)]
        public static extern int FitText2(IntPtr doc, string text, int length);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FitHtml", ExactSpelling=true, SetLastError=true)]
        public static extern int FitHtml(IntPtr doc, string html, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FitHtml", ExactSpelling=true, SetLastError=true)]
        public static extern int FitHtml2(IntPtr doc, string html, int length);
        /// <summary>
        /// Takes two callbacks, each paired with its own data pointer, along with font, style
        /// flags, color pointer, size, alignment and a box given as x, y, width and height.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FormatString", ExactSpelling=true, SetLastError=true)]
        public static extern int FormatString(IntPtr doc, string text, int length, IntPtr font, string fontName, bool bold, bool italic, bool underline, bool strike, IntPtr color, double size, int align, double x, double y, double width, double height, NativeHandle2.StringCallback stringCallback, IntPtr stringData, ObjectStore.FormatCallback formatCallback, IntPtr formatData);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FormatString", ExactSpelling=true, SetLastError=true)]
        public static extern int FormatString2(IntPtr doc, string text, int length, IntPtr font, string fontName, bool bold, bool italic, bool underline, bool strike, IntPtr color, double size, int align, double x, double y, double width, double height, NativeHandle2.StringCallback stringCallback, IntPtr stringData, ObjectStore.FormatCallback formatCallback, IntPtr formatData);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddLine", ExactSpelling=true, SetLastError=true)]
        public static extern int AddLine(IntPtr doc, double x1, double y1, double x2, double y2);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddLine", ExactSpelling=true, SetLastError=true)]
        public static extern int AddLine2(IntPtr doc, double x1, double y1, double x2, double y2);
        /// <summary>
        /// The adopt flag and the BSTR error parameter appear in every image-adding import that
        /// takes external data.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageData", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageData(IntPtr doc, byte[] data, int offset, int length, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageData", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageData2(IntPtr doc, byte[] data, int offset, int length, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImagePath", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImagePath(IntPtr doc, string path, int frame, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImagePath", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImagePath2(IntPtr doc, string path, int frame, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageFile", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageFile(IntPtr doc, string path, int frame, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageFile", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageFile2(IntPtr doc, string path, int frame, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Takes two callback delegates, plus timeout, flags, mode and key. The delegate-lifetime
        /// rule applies if native code calls them later.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageUrl", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageUrl(IntPtr doc, string url, string options, int timeout, int flags, int mode, NativeItems.ItemKey key, ScriptRunner2.UrlCallback urlCallback, WorkerCallback workerCallback, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageUrl", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageUrl2(IntPtr doc, string url, string options, int timeout, int flags, int mode, NativeItems.ItemKey key, ScriptRunner2.UrlCallback urlCallback, WorkerCallback workerCallback, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Sends width and height as doubles together with a byte range, a window callback and a
        /// state pointer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageUrlGecko", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageUrlGecko(IntPtr doc, double width, double height, byte[] data, int offset, int length, WindowCallback callback, IntPtr state, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageUrlGecko", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageUrlGecko2(IntPtr doc, double width, double height, byte[] data, int offset, int length, WindowCallback callback, IntPtr state, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageID", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageId(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageID", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageId2(IntPtr doc, int id);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageCopy", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageCopy(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageCopy", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageCopy2(IntPtr doc, int id);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageToChain", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageToChain(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageToChain", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageToChain2(IntPtr doc, int id);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageObj", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageObj(IntPtr doc, IntPtr image, bool transparent, bool interpolate, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageObj", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageObj2(IntPtr doc, IntPtr image, bool transparent, bool interpolate, bool adopt, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Adds one page of another document, given by pointer, with an optional rect pointer and a
        /// state pointer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDoc", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageDoc(IntPtr doc, IntPtr source, int page, IntPtr rect, bool transparent, IntPtr state);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDoc", ExactSpelling=true, SetLastError=true)]
        public static extern int AddImageDoc2(IntPtr doc, IntPtr source, int page, IntPtr rect, bool transparent, IntPtr state);
        /// <summary>
        /// Creates a state pointer for a document. DestroyImageDocState in the managed struct
        /// releases such a state through the matching destroy import.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDocStateCreate", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreateImageDocState(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDocStateCreate", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreateImageDocState2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDocStateDestroy", ExactSpelling=true, SetLastError=true)]
        public static extern void DestroyImageDocState(IntPtr doc, IntPtr state);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDocStateDestroy", ExactSpelling=true, SetLastError=true)]
        public static extern void DestroyImageDocState2(IntPtr doc, IntPtr state);
        /// <summary>
        /// map is passed by ref, so native code can store a pointer into the caller's variable.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDocStateGetMap", ExactSpelling=true, SetLastError=true)]
        public static extern int GetImageDocStateMap(IntPtr doc, IntPtr state, ref IntPtr map);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddImageDocStateGetMap", ExactSpelling=true, SetLastError=true)]
        public static extern int GetImageDocStateMap2(IntPtr doc, IntPtr state, ref IntPtr map);
        /// <summary>
        /// GetInfo is the single text source behind all the managed Get*Option parsers. Its BSTR
        /// return is freed by the runtime after being copied into a managed string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern string GetInfo(IntPtr doc, int id, string type, NativeItems.ItemKey key);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern string GetInfo2(IntPtr doc, int id, string type, NativeItems.ItemKey key);
        /// <summary>
        /// Draws the current rectangle with corner radii. The fill flag selects between filled and
        /// outlined.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FrameRect", ExactSpelling=true, SetLastError=true)]
        public static extern int FrameRect(IntPtr doc, double radiusX, double radiusY, bool fill);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FrameRect", ExactSpelling=true, SetLastError=true)]
        public static extern int FrameRect2(IntPtr doc, double radiusX, double radiusY, bool fill);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FillRect", ExactSpelling=true, SetLastError=true)]
        public static extern int FillRect(IntPtr doc, double radiusX, double radiusY);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_FillRect", ExactSpelling=true, SetLastError=true)]
        public static extern int FillRect2(IntPtr doc, double radiusX, double radiusY);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_DeleteItem", ExactSpelling=true, SetLastError=true)]
        public static extern void DeleteItem(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_DeleteItem", ExactSpelling=true, SetLastError=true)]
        public static extern void DeleteItem2(IntPtr doc, int id);
        /// <summary>
        /// The error comes back as a BSTR through an out parameter, and the runtime frees it after
        /// copying.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_MakeConformant", ExactSpelling=true, SetLastError=true)]
        public static extern void MakeConformant(IntPtr doc, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_MakeConformant", ExactSpelling=true, SetLastError=true)]
        public static extern void MakeConformant2(IntPtr doc, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Two overloads bind to the same NDoc_Save entry point. This one takes an IntPtr in the
        /// stream position and ignores any return value.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Save", ExactSpelling=true, SetLastError=true)]
        public static extern void Save(IntPtr doc, string path, IntPtr stream, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Save", ExactSpelling=true, SetLastError=true)]
        public static extern void Save2(IntPtr doc, string path, IntPtr stream, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// The second NDoc_Save overload takes a SafeFileHandle, which the runtime keeps from
        /// closing during the call, and reads a long return value.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Save", ExactSpelling=true, SetLastError=true)]
        public static extern long Save(IntPtr doc, string path, Microsoft.Win32.SafeHandles.SafeFileHandle file, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Save", ExactSpelling=true, SetLastError=true)]
        public static extern long Save2(IntPtr doc, string path, Microsoft.Win32.SafeHandles.SafeFileHandle file, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// The length comes back as a long and the data as a raw pointer. The managed GetData wraps
        /// that pointer in a NativeBuffer.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetData", ExactSpelling=true, SetLastError=true)]
        public static extern void GetData(IntPtr doc, NativeItems.ItemKey key, int[] pages, int pageCount, out IntPtr data, out long length, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetData", ExactSpelling=true, SetLastError=true)]
        public static extern void GetData2(IntPtr doc, NativeItems.ItemKey key, int[] pages, int pageCount, out IntPtr data, out long length, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// The text is marshaled as a UTF-16 string. The data pointer and its int length come back
        /// through out parameters.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ConvertTextToData", ExactSpelling=true, SetLastError=true)]
        public static extern void ConvertTextToData(IntPtr doc, int id, int mode, string text, int length, bool compress, bool escape, bool unicode, out IntPtr data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ConvertTextToData", ExactSpelling=true, SetLastError=true)]
        public static extern void ConvertTextToData2(IntPtr doc, int id, int mode, string text, int length, bool compress, bool escape, bool unicode, out IntPtr data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ConvertATextToData", ExactSpelling=true, SetLastError=true)]
        public static extern void ConvertATextToData(IntPtr doc, int id, int mode, byte[] text, int length, bool compress, bool escape, bool unicode, out IntPtr data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ConvertATextToData", ExactSpelling=true, SetLastError=true)]
        public static extern void ConvertATextToData2(IntPtr doc, int id, int mode, byte[] text, int length, bool compress, bool escape, bool unicode, out IntPtr data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadPath", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadPath(IntPtr doc, string path, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadPath", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadPath2(IntPtr doc, string path, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Two overloads bind to NDoc_ReadData. This one sends a managed byte array, pinned or
        /// copied for the call.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadData", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadData(IntPtr doc, byte[] data, long length, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadData", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadData2(IntPtr doc, byte[] data, long length, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// The second NDoc_ReadData overload sends a raw pointer, so the caller keeps sole
        /// responsibility for that memory staying valid during the call.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadData", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadData(IntPtr doc, IntPtr data, long length, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadData", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadData2(IntPtr doc, IntPtr data, long length, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// data is passed by ref together with both a length and a capacity, which the managed
        /// ReadDataAdopt forwards unchanged.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadDataAdopt", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadDataAdopt(IntPtr doc, ref IntPtr data, long length, long capacity, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_ReadDataAdopt", ExactSpelling=true, SetLastError=true)]
        public static extern void ReadDataAdopt2(IntPtr doc, ref IntPtr data, long length, long capacity, string password, int flags, int mode, NativeItems.ItemKey key, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Like AddFont, but with subset and unicode flags added at the end.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_EmbedFont", ExactSpelling=true, SetLastError=true)]
        public static extern int EmbedFont(IntPtr doc, IntPtr fontStore, string name, string language, bool vertical, bool subset, bool unicode);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_EmbedFont", ExactSpelling=true, SetLastError=true)]
        public static extern int EmbedFont2(IntPtr doc, IntPtr fontStore, string name, string language, bool vertical, bool subset, bool unicode);
        /// <summary>
        /// Three overloads bind to NDoc_SetInfo and differ only in how the value is marshaled: as a
        /// string, as a char[] or as a StringBuilder. All three arrive as UTF-16 buffers with an
        /// explicit length.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfo(IntPtr doc, int id, string type, string value, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfo2(IntPtr doc, int id, string type, string value, int length);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfo(IntPtr doc, int id, string type, char[] value, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfo2(IntPtr doc, int id, string type, char[] value, int length);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfo(IntPtr doc, int id, string type, StringBuilder value, int length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfo", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfo2(IntPtr doc, int id, string type, StringBuilder value, int length);
        /// <summary>
        /// Each value type has its own entry point (int, Int64, double), so no text conversion
        /// happens on the way in.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfoInt", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfoInt(IntPtr doc, int id, string type, int value);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfoInt", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfoInt2(IntPtr doc, int id, string type, int value);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfoInt64", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfoInt64(IntPtr doc, int id, string type, long value);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfoInt64", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfoInt642(IntPtr doc, int id, string type, long value);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfoDouble", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfoDouble(IntPtr doc, int id, string type, double value);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_SetInfoDouble", ExactSpelling=true, SetLastError=true)]
        public static extern void SetInfoDouble2(IntPtr doc, int id, string type, double value);
        /// <summary>
        /// Sends a bookmark title as a UTF-16 string together with an open flag, and returns an int
        /// from native code.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddBookmark", ExactSpelling=true, SetLastError=true)]
        public static extern int AddBookmark(IntPtr doc, string title, bool open);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddBookmark", ExactSpelling=true, SetLastError=true)]
        public static extern int AddBookmark2(IntPtr doc, string title, bool open);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddObject", ExactSpelling=true, SetLastError=true)]
        public static extern int AddObject(IntPtr doc, string text);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddObject", ExactSpelling=true, SetLastError=true)]
        public static extern int AddObject2(IntPtr doc, string text);
        /// <summary>
        /// Takes an item id and returns an int result.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Flatten", ExactSpelling=true, SetLastError=true)]
        public static extern int Flatten(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Flatten", ExactSpelling=true, SetLastError=true)]
        public static extern int Flatten2(IntPtr doc, int id);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Clear", ExactSpelling=true, SetLastError=true)]
        public static extern void Clear(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Clear", ExactSpelling=true, SetLastError=true)]
        public static extern void Clear2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddGrid", ExactSpelling=true, SetLastError=true)]
        public static extern int AddGrid(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddGrid", ExactSpelling=true, SetLastError=true)]
        public static extern int AddGrid2(IntPtr doc);
        /// <summary>
        /// The put_PageNumber entry point returns an int, but the managed struct shown here has no
        /// wrapper that reads it.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_PageNumber", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageNumber(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_PageNumber", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageNumber2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_PageNumber", ExactSpelling=true, SetLastError=true)]
        public static extern int SetPageNumber(IntPtr doc, int number);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_PageNumber", ExactSpelling=true, SetLastError=true)]
        public static extern int SetPageNumber2(IntPtr doc, int number);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_PageCount", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageCount(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_PageCount", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageCount2(IntPtr doc);
        /// <summary>
        /// These two lookups convert in both directions between page numbers and item ids.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetPageByNumber", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageByNumber(IntPtr doc, int number);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetPageByNumber", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageByNumber2(IntPtr doc, int number);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetPageNumberByID", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageNumberById(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetPageNumberByID", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPageNumberById2(IntPtr doc, int id);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Encryption", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetEncryption(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Encryption", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetEncryption2(IntPtr doc);
        /// <summary>
        /// Takes two document pointers. The managed AppendDocument passes this document first and
        /// the appended one second.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Append", ExactSpelling=true, SetLastError=true)]
        public static extern void Append(IntPtr doc, IntPtr other);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_Append", ExactSpelling=true, SetLastError=true)]
        public static extern void Append2(IntPtr doc, IntPtr other);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddArc", ExactSpelling=true, SetLastError=true)]
        public static extern int AddArc(IntPtr doc, double angleStart, double angleEnd, double centerX, double centerY, double radiusX, double radiusY, bool fill);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddArc", ExactSpelling=true, SetLastError=true)]
        public static extern int AddArc2(IntPtr doc, double angleStart, double angleEnd, double centerX, double centerY, double radiusX, double radiusY, bool fill);
        /// <summary>
        /// The options getter returns a BSTR, which the runtime converts and frees, matching the
        /// put_Options setter below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Options", ExactSpelling=true, SetLastError=true)]
        public static extern string GetOptions(IntPtr doc);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Options", ExactSpelling=true, SetLastError=true)]
        public static extern string GetOptions2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Options", ExactSpelling=true, SetLastError=true)]
        public static extern void SetOptions(IntPtr doc, string options);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Options", ExactSpelling=true, SetLastError=true)]
        public static extern void SetOptions2(IntPtr doc, string options);
        /// <summary>
        /// The units getter and setter follow the same BSTR and string pattern as the options pair.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Units", ExactSpelling=true, SetLastError=true)]
        public static extern string GetUnits(IntPtr doc);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Units", ExactSpelling=true, SetLastError=true)]
        public static extern string GetUnits2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Units", ExactSpelling=true, SetLastError=true)]
        public static extern void SetUnits(IntPtr doc, string units);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_Units", ExactSpelling=true, SetLastError=true)]
        public static extern void SetUnits2(IntPtr doc, string units);
        /// <summary>
        /// A bool return without MarshalAs is marshaled by default as a 4-byte Win32 BOOL, where
        /// any nonzero value reads as true.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_TopDown", ExactSpelling=true, SetLastError=true)]
        public static extern bool GetTopDown(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_TopDown", ExactSpelling=true, SetLastError=true)]
        public static extern bool GetTopDown2(IntPtr doc);
        /// <summary>
        /// The bool parameter is sent as a 4-byte BOOL by the same default rule.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_TopDown", ExactSpelling=true, SetLastError=true)]
        public static extern void SetTopDown(IntPtr doc, bool topDown);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_TopDown", ExactSpelling=true, SetLastError=true)]
        public static extern void SetTopDown2(IntPtr doc, bool topDown);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Soup", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetSoup(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_Soup", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr GetSoup2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_ColorSpace", ExactSpelling=true, SetLastError=true)]
        public static extern int GetColorSpace(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_get_ColorSpace", ExactSpelling=true, SetLastError=true)]
        public static extern int GetColorSpace2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_ColorSpace", ExactSpelling=true, SetLastError=true)]
        public static extern void SetColorSpace(IntPtr doc, int colorSpace);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_ColorSpace", ExactSpelling=true, SetLastError=true)]
        public static extern void SetColorSpace2(IntPtr doc, int colorSpace);
        /// <summary>
        /// Two overloads bind to NDoc_put_FontStore. This one takes the store and callback as raw
        /// pointers, and GetFontStore passes zeros for both.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_FontStore", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr SetFontStore(IntPtr doc, IntPtr fontStore, IntPtr callback);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_FontStore", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr SetFontStore2(IntPtr doc, IntPtr fontStore, IntPtr callback);
        /// <summary>
        /// The second overload takes the store by ref and a typed callback delegate, and the
        /// managed SetFontStore uses it.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_FontStore", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr SetFontStore(IntPtr doc, ref IntPtr fontStore, WebAlvetor.IG.Internal.Gecko.GeckoWorker.FontStoreCallback callback);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_put_FontStore", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr SetFontStore2(IntPtr doc, ref IntPtr fontStore, WebAlvetor.IG.Internal.Gecko.GeckoWorker.FontStoreCallback callback);
        /// <summary>
        /// Loads a color space from a path and reports problems through a BSTR error.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddColorSpaceFile", ExactSpelling=true, SetLastError=true)]
        public static extern int AddColorSpaceFile(IntPtr doc, string path, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddColorSpaceFile", ExactSpelling=true, SetLastError=true)]
        public static extern int AddColorSpaceFile2(IntPtr doc, string path, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddColorSpaceSpot", ExactSpelling=true, SetLastError=true)]
        public static extern int AddColorSpaceSpot(IntPtr doc, string name, string color);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddColorSpaceSpot", ExactSpelling=true, SetLastError=true)]
        public static extern int AddColorSpaceSpot2(IntPtr doc, string name, string color);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddOval", ExactSpelling=true, SetLastError=true)]
        public static extern int AddOval(IntPtr doc, bool fill);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddOval", ExactSpelling=true, SetLastError=true)]
        public static extern int AddOval2(IntPtr doc, bool fill);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPie", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPie(IntPtr doc, double angleStart, double angleEnd, bool fill);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPie", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPie2(IntPtr doc, double angleStart, double angleEnd, bool fill);
        /// <summary>
        /// Sends a point array with an offset and a count into it. The count must stay within the
        /// array measured from offset.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPolyDoubleArray", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPolyDoubleArray(IntPtr doc, double[] points, int offset, int count, bool fill);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPolyDoubleArray", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPolyDoubleArray2(IntPtr doc, double[] points, int offset, int count, bool fill);
        /// <summary>
        /// Same offset-and-count convention as AddPolyDoubleArray, here applied to the page map
        /// that RemapPages forwards.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RemapPagesIntArray", ExactSpelling=true, SetLastError=true)]
        public static extern void RemapPagesIntArray(IntPtr doc, int[] map, int offset, int count, bool deleteUnused);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RemapPagesIntArray", ExactSpelling=true, SetLastError=true)]
        public static extern void RemapPagesIntArray2(IntPtr doc, int[] map, int offset, int count, bool deleteUnused);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_MakeFieldsUnique", ExactSpelling=true, SetLastError=true)]
        public static extern void MakeFieldsUnique(IntPtr doc, string prefix);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_MakeFieldsUnique", ExactSpelling=true, SetLastError=true)]
        public static extern void MakeFieldsUnique2(IntPtr doc, string prefix);
        /// <summary>
        /// The window callback is marshaled as a function pointer for the render-save call.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderSave", ExactSpelling=true, SetLastError=true)]
        public static extern void RenderSave(IntPtr doc, string path, bool append, WindowCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderSave", ExactSpelling=true, SetLastError=true)]
        public static extern void RenderSave2(IntPtr doc, string path, bool append, WindowCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// The managed buffer goes in with its length. The data pointer, its length and a separate
        /// handle come back as out parameters.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderGetData", ExactSpelling=true, SetLastError=true)]
        public static extern void RenderGetData(IntPtr doc, string format, bool append, byte[] buffer, int length, out IntPtr data, out int dataLength, out IntPtr dataHandle, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderGetData", ExactSpelling=true, SetLastError=true)]
        public static extern void RenderGetData2(IntPtr doc, string format, bool append, byte[] buffer, int length, out IntPtr data, out int dataLength, out IntPtr dataHandle, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderGetBitmap", ExactSpelling=true, SetLastError=true)]
        public static extern void RenderGetBitmap(IntPtr doc, int x, int y, int width, int height, IntPtr bits, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_RenderGetBitmap", ExactSpelling=true, SetLastError=true)]
        public static extern void RenderGetBitmap2(IntPtr doc, int x, int y, int width, int height, IntPtr bits, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// The length is an unsigned 64-bit out value, wider than the int lengths most other
        /// imports use.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetUnderlyingStreamData", ExactSpelling=true, SetLastError=true)]
        public static extern void GetUnderlyingStreamData(IntPtr doc, out IntPtr data, out ulong length);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetUnderlyingStreamData", ExactSpelling=true, SetLastError=true)]
        public static extern void GetUnderlyingStreamData2(IntPtr doc, out IntPtr data, out ulong length);
        /// <summary>
        /// Both invoke imports take object and method ids, flags and an argument string, and return
        /// a BSTR result along with a BSTR error.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_InvokeMethod", ExactSpelling=true, SetLastError=true)]
        public static extern string InvokeMethod(IntPtr doc, int objectId, int methodId, int flags, string arguments, [MarshalAs(UnmanagedType.BStr)] out string error);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_InvokeMethod", ExactSpelling=true, SetLastError=true)]
        public static extern string InvokeMethod2(IntPtr doc, int objectId, int methodId, int flags, string arguments, [MarshalAs(UnmanagedType.BStr)] out string error);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_InvokeStaticMethod", ExactSpelling=true, SetLastError=true)]
        public static extern string InvokeStaticMethod(IntPtr doc, int objectId, int methodId, int flags, string arguments, [MarshalAs(UnmanagedType.BStr)] out string error);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_InvokeStaticMethod", ExactSpelling=true, SetLastError=true)]
        public static extern string InvokeStaticMethod2(IntPtr doc, int objectId, int methodId, int flags, string arguments, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Returns a render pointer or reports failure through the BSTR error.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_CreatePageRender", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreatePageRender(IntPtr doc, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_CreatePageRender", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreatePageRender2(IntPtr doc, [MarshalAs(UnmanagedType.BStr)] out string error);
        /// <summary>
        /// Adds a pattern given by pointer, returns an int and reports failures through a BSTR
        /// error.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPattern", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPattern(IntPtr doc, IntPtr pattern, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_AddPattern", ExactSpelling=true, SetLastError=true)]
        public static extern int AddPattern2(IntPtr doc, IntPtr pattern, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetPatternID", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPatternId(IntPtr doc);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetPatternID", ExactSpelling=true, SetLastError=true)]
        public static extern int GetPatternId2(IntPtr doc);
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_PutPatternID", ExactSpelling=true, SetLastError=true)]
        public static extern void SetPatternId(IntPtr doc, int id);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_PutPatternID", ExactSpelling=true, SetLastError=true)]
        public static extern void SetPatternId2(IntPtr doc, int id);
        /// <summary>
        /// Takes the shared context and a callback that receives the entries one at a time.
        /// GetExporters builds its string array from these calls.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetExporters", ExactSpelling=true, SetLastError=true)]
        public static extern void GetExporters(IntPtr context, Atom2.IndexedStringCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
        [DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, EntryPoint="NDoc_GetExporters", ExactSpelling=true, SetLastError=true)]
        public static extern void GetExporters2(IntPtr context, Atom2.IndexedStringCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
    }
}
