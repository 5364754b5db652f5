/*
 * Typed view over a NativeHandle5 in which each property reads or writes one named attribute of
 * the handle. The attribute name is fetched from ManifestStrings.ResolveString on every call, so
 * the struct keeps no values of its own. Scalar accessors address entry 0, while GetValues,
 * GetTags, GetAliases, GetIndex and GetText take the entry from the caller. LoadState and
 * Serialize move the same sixty-four values between the handle and a flat
 * BinaryReader/BinaryWriter byte layout, and both must use one fixed order. IsExpanded and
 * IsCollapsed are not stored on their own; they are bits of Flags.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

/// <summary>
/// LayoutKind.Auto lets the runtime choose the field order, so the struct cannot be marshalled by
/// value to unmanaged code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct PropertyBag : IValidatable {


    /// <summary>
    /// This is the struct's only state. Equality and hashing look only at this field, and every
    /// property value is read from it or written to it.
    /// </summary>
    private NativeHandle5 handle;
    


    /// <summary>
    /// A default PropertyBag skips this constructor and holds the default NativeHandle5 value.
    /// </summary>
    internal PropertyBag(NativeHandle5 handle) {
        this.handle = handle;
    }
    

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSatisfied() {
        return this.handle.IsSatisfied();
    }
    

    public override bool Equals(object obj) {
        // Only a boxed PropertyBag can be equal, so any other object, including null, gives false.
        // A match is then compared through == on the two handles.
        return obj is PropertyBag && this == (PropertyBag)obj;
    }
    

    public override int GetHashCode() {
        // Uses the handle's hash, which matches == and Equals in looking only at the handle.
        return this.handle.GetHashCode();
    }
    

    public static bool operator ==(PropertyBag left, PropertyBag right) {
        return left.handle == right.handle;
    }
    

    public static bool operator !=(PropertyBag left, PropertyBag right) {
        // Uses the handle's own != rather than negating ==, so the result depends on NativeHandle5
        // defining the two operators consistently.
        return left.handle != right.handle;
    }
    

    public int Left() {
        // Integer properties all follow this pattern. The getter reads entry 0 through
        // GetIntAttribute with a null third argument, and the setter writes through SetInt. Getter
        // and setter must resolve the same attribute name.
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42295448), null);
    }
    

    public void SetLeft(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42295448), value);
    }
    

    public string Title() {
        // String properties pair GetStringAttribute with SetStringValue in the same way. Title is
        // one of the six strings that Serialize writes last.
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42295431), null);
    }
    

    public void SetTitle(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42295431), value);
    }
    

    public string Description() {
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42030640), null);
    }
    

    public void SetDescription(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42030640), value);
    }
    

    public string Source() {
        // Source has a getter and a setter but appears in neither LoadState nor Serialize, so it
        // is not carried through the byte layout.
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42295480), null);
    }
    

    public void SetSource(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42295480), value);
    }
    

    public bool IsLocked() {
        // Boolean properties pair GetBoolAttribute, which takes no default argument, with SetBool.
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295462));
    }
    

    public void SetIsLocked(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295462), value);
    }
    

    public System.Nullable<bool> Approved() {
        // Three-state value. Serialize writes it through WriteNullableBool so that null gets its
        // own byte value instead of becoming false.
        return this.handle.GetNullableBoolAttribute(0, ManifestStrings.ResolveString(-42295467));
    }
    

    public void SetApproved(System.Nullable<bool> value) {
        this.handle.SetNullableBool(0, ManifestStrings.ResolveString(-42295467), value);
    }
    

    public System.Nullable<bool> Validated() {
        return this.handle.GetNullableBoolAttribute(0, ManifestStrings.ResolveString(-42295386));
    }
    

    public void SetValidated(System.Nullable<bool> value) {
        this.handle.SetNullableBool(0, ManifestStrings.ResolveString(-42295386), value);
    }
    

    public bool IsHidden() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295375));
    }
    

    public void SetIsHidden(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295375), value);
    }
    

    public bool IsReadOnly() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295424));
    }
    

    public void SetIsReadOnly(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295424), value);
    }
    

    public bool IsSelected() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295408));
    }
    

    public void SetIsSelected(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295408), value);
    }
    

    public bool IsExpanded() {
        // Bit value 1 of Flags. SetFlags(true, true) stores 3, and then both IsExpanded and
        // IsCollapsed report true.
        return (this.Flags() & 1) != 0;
    }
    

    public bool IsCollapsed() {
        // Bit value 2 of Flags: a Flags value of 2 reads as collapsed but not expanded.
        return (this.Flags() & 2) != 0;
    }
    

    public bool IsEnabled() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295326));
    }
    

    public void SetIsEnabled(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295326), value);
    }
    

    public bool IsVisibleInList() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295312));
    }
    

    public void SetIsVisibleInList(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295312), value);
    }
    

    public bool IsPinned() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295329));
    }
    

    public void SetIsPinned(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295329), value);
    }
    

    public bool IsFavorite() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296287));
    }
    

    public void SetIsFavorite(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296287), value);
    }
    

    public bool IsArchived() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296310));
    }
    

    public void SetIsArchived(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296310), value);
    }
    

    public bool IsDirty() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296296));
    }
    

    public void SetIsDirty(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296296), value);
    }
    

    public int Rank() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42296211), null);
    }
    

    public void SetRank(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42296211), value);
    }
    

    public int Count() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42296208), null);
    }
    

    public void SetCount(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42296208), value);
    }
    

    public int Index() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42296255), null);
    }
    

    public void SetIndex(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42296255), value);
    }
    

    public int Depth() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42296236), null);
    }
    

    public void SetDepth(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42296236), value);
    }
    

    public bool IsDeleted() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296135));
    }
    

    public void SetIsDeleted(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296135), value);
    }
    

    public bool IsDefault() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296178));
    }
    

    public void SetIsDefault(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296178), value);
    }
    

    public string Label() {
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42296169), null);
    }
    

    public void SetLabel(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42296169), value);
    }
    

    public string Comment() {
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42296077), null);
    }
    

    public void SetComment(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42296077), value);
    }
    

    public string Tooltip() {
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42296123), null);
    }
    

    public void SetTooltip(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42296123), value);
    }
    

    public int Priority() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42296024), null);
    }
    

    public void SetPriority(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42296024), value);
    }
    

    public bool IsLoaded() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296013));
    }
    

    public void SetIsLoaded(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296013), value);
    }
    

    public bool IsPublic() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42296062));
    }
    

    public void SetIsPublic(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42296062), value);
    }
    

    public CodecKind Category() {
        // Stored as a plain int and cast to CodecKind in both directions. The cast does not check
        // that the number names a defined CodecKind member.
        return (CodecKind)this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42296045), null);
    }
    

    public void SetCategory(CodecKind value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42296045), (int)value);
    }
    

    public int Weight() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42295968), null);
    }
    

    public void SetWeight(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42295968), value);
    }
    

    public int Width() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42295940), null);
    }
    

    public void SetWidth(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42295940), value);
    }
    

    public int Offset() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42295997), null);
    }
    

    public void SetOffset(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42295997), value);
    }
    

    public bool IsTemporary() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295889));
    }
    

    public void SetIsTemporary(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295889), value);
    }
    

    public bool IsHeader() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295888));
    }
    

    public void SetIsHeader(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295888), value);
    }
    

    public int Position() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42295905), null);
    }
    

    public void SetPosition(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42295905), value);
    }
    

    public int Size() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42295840), null);
    }
    

    public void SetSize(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42295840), value);
    }
    

    public bool IsLinked() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295819));
    }
    

    public void SetIsLinked(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295819), value);
    }
    

    public bool IsMarked() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42295867));
    }
    

    public void SetIsMarked(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42295867), value);
    }
    

    public bool IsAnimated() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298838));
    }
    

    public void SetIsAnimated(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298838), value);
    }
    

    public bool IsScrollable() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298844));
    }
    

    public void SetIsScrollable(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298844), value);
    }
    

    public bool IsWrapped() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298825));
    }
    

    public void SetIsWrapped(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298825), value);
    }
    

    public bool IsSticky() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298873));
    }
    

    public void SetIsSticky(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298873), value);
    }
    

    public bool IsFrozen() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298860));
    }
    

    public void SetIsFrozen(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298860), value);
    }
    

    public int Shift() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298760), null);
    }
    

    public void SetShift(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298760), value);
    }
    

    public int Scale() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298804), null);
    }
    

    public void SetScale(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298804), value);
    }
    

    public int Margin() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298788), null);
    }
    

    public void SetMargin(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298788), value);
    }
    

    public bool IsCompact() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298715));
    }
    

    public void SetIsCompact(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298715), value);
    }
    

    public bool IsSelectable() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298742));
    }
    

    public void SetIsSelectable(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298742), value);
    }
    

    public bool IsResizable() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298727));
    }
    

    public void SetIsResizable(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298727), value);
    }
    

    public bool IsTransparent() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298656));
    }
    

    public void SetIsTransparent(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298656), value);
    }
    

    public bool IsRounded() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298676));
    }
    

    public void SetIsRounded(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298676), value);
    }
    

    public bool IsBordered() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298578));
    }
    

    public void SetIsBordered(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298578), value);
    }
    

    public bool IsShadowed() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298616));
    }
    

    public void SetIsShadowed(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298616), value);
    }
    

    public int Opacity() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298595), null);
    }
    

    public void SetOpacity(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298595), value);
    }
    

    public int Angle() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298524), null);
    }
    

    public void SetAngle(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298524), value);
    }
    

    public int Zoom() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298552), null);
    }
    

    public void SetZoom(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298552), value);
    }
    

    public int Padding() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298530), null);
    }
    

    public void SetPadding(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298530), value);
    }
    

    public int Tab() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42298463), null);
    }
    

    public void SetTab(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42298463), value);
    }
    

    public bool IsGrouped() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298482));
    }
    

    public void SetIsGrouped(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298482), value);
    }
    

    public bool IsNested() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298473));
    }
    

    public void SetIsNested(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298473), value);
    }
    

    public bool IsHighlighted() {
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42298371));
    }
    

    public void SetIsHighlighted(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42298371), value);
    }
    

    public string Key() {
        return this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42298426), null);
    }
    

    public void SetKey(string value) {
        this.handle.SetStringValue(0, ManifestStrings.ResolveString(-42298426), value);
    }
    

    public int Top() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42299348), null);
    }
    

    public void SetTop(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42299348), value);
    }
    

    public int Bottom() {
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42299343), null);
    }
    

    public void SetBottom(int value) {
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42299343), value);
    }
    

    public bool IsWatched() {
        // Like Source, IsWatched lives only on the handle: Serialize does not write it and
        // LoadState does not restore it.
        return this.handle.GetBoolAttribute(0, ManifestStrings.ResolveString(-42299365));
    }
    

    public void SetIsWatched(bool value) {
        this.handle.SetBool(0, ManifestStrings.ResolveString(-42299365), value);
    }
    

    public int Flags() {
        // Raw bit field behind IsExpanded and IsCollapsed. It is serialized as a whole int, so
        // bits other than 1 and 2 also round-trip.
        return this.handle.GetIntAttribute(0, ManifestStrings.ResolveString(-42299293), null);
    }
    

    public void SetFlags(int value) {
        // Replaces every bit at once.
        this.handle.SetInt(0, ManifestStrings.ResolveString(-42299293), value);
    }
    

    public void SetFlags(bool expanded, bool collapsed) {
        // Builds the whole field from two bits and clears all others. (true, false) stores 1,
        // (false, true) stores 2, (true, true) stores 3 and (false, false) stores 0.
        int flags = 0;
        if (expanded)
            flags |= 1;
        if (collapsed)
            flags |= 2;
        this.SetFlags(flags);
    }
    

    public void ResetDefaults() {
        this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42299278), null);
    }
    

    public void Reload() {
        this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42299325), null);
    }
    

    public void Apply() {
        this.handle.GetStringAttribute(0, ManifestStrings.ResolveString(-42299312), null);
    }
    

    public string[] GetValues(int index) {
        // Reads the string at the given entry and passes it, with a second resolved string, to
        // Utilities.SplitUnescape, which does the splitting and unescaping.
        return Utilities.SplitUnescape(this.handle.GetStringAttribute(index, ManifestStrings.ResolveString(-42299232), null), ManifestStrings.ResolveString(-42070574));
    }
    

    public string[] GetTags(int index) {
        // Splits on ';' without unescaping, unlike GetValues. "a;b" gives ["a", "b"], "a;;b" keeps
        // an empty middle element, and an empty attribute gives null rather than an empty array.
        string text = this.handle.GetStringAttribute(index, ManifestStrings.ResolveString(-42299209), null);
        if (text != string.Empty)
            return text.Split(new char[] { ';' });
        return null;
    }
    

    public string[] GetAliases(int index) {
        // Splits its own attribute the same way as GetTags, so callers must handle the null
        // returned for an empty value.
        string text = this.handle.GetStringAttribute(index, ManifestStrings.ResolveString(-42299238), null);
        if (text != string.Empty)
            return text.Split(new char[] { ';' });
        return null;
    }
    

    public int GetIndex(int index) {
        // Per-entry integer read under a different attribute name from Index(), which always reads
        // entry 0.
        return this.handle.GetIntAttribute(index, ManifestStrings.ResolveString(-42299168), null);
    }
    

    public string GetText(int index) {
        // Per-entry string read with no splitting.
        return this.handle.GetStringAttribute(index, ManifestStrings.ResolveString(-42299147), null);
    }
    /// <summary>
    /// Reverses WriteNullableBool. Bytes 0 to 127 are booleans (0 is false, anything else true) and
    /// 128 to 255 mean null, so 0xff reads back as null and 1 and 0 as true and false.
    /// </summary>
    private static System.Nullable<bool> ReadNullableBool(BinaryReader reader) {
        byte value = reader.ReadByte();
        if (value < 128)
            return value > 0;
        return null;
    }
    

    /// <summary>
    /// Spends one byte per value, like a plain bool: null is 0xff, true is 1 and false is 0.
    /// </summary>
    private static void WriteNullableBool(BinaryWriter writer, System.Nullable<bool> value) {
        byte encoded = !value.HasValue ? (byte)0xff : value.Value ? (byte)1 : (byte)0;
        writer.Write(encoded);
    }
    

    /// <summary>
    /// Restores every serialized property in the order Serialize writes them. Each value goes into
    /// the handle as soon as it is read, so a short array ends in EndOfStreamException with the
    /// earlier properties already changed. Bytes after the last string are never read, so the
    /// untrimmed buffer from Serialize(false) loads the same as a trimmed one.
    /// </summary>
    public void LoadState(byte[] data) {
        using (MemoryStream stream = new MemoryStream(data)) {
            using (BinaryReader reader = new BinaryReader(stream)) {
                // Bytes 0 to 3 hold Category as a little-endian int, the width and byte order that
                // BinaryWriter produced.
                this.SetCategory((CodecKind)reader.ReadInt32());
                this.SetIsHidden(reader.ReadBoolean());
                // Byte 5 goes through ReadNullableBool, not ReadBoolean, because ReadBoolean would
                // turn a stored 0xff into true.
                this.SetApproved(PropertyBag.ReadNullableBool(reader));
                this.SetIsLocked(reader.ReadBoolean());
                this.SetIsReadOnly(reader.ReadBoolean());
                this.SetValidated(PropertyBag.ReadNullableBool(reader));
                this.SetIsSelected(reader.ReadBoolean());
                this.SetIsSelectable(reader.ReadBoolean());
                this.SetIsResizable(reader.ReadBoolean());
                // Zoom starts at byte 12, because eight one-byte values follow the 4-byte
                // Category.
                this.SetZoom(reader.ReadInt32());
                this.SetAngle(reader.ReadInt32());
                this.SetLeft(reader.ReadInt32());
                this.SetWidth(reader.ReadInt32());
                this.SetIndex(reader.ReadInt32());
                this.SetIsHeader(reader.ReadBoolean());
                // Offset starts at byte 33, right after IsHeader at byte 32; ints are packed with
                // no alignment padding.
                this.SetOffset(reader.ReadInt32());
                this.SetIsGrouped(reader.ReadBoolean());
                this.SetIsCompact(reader.ReadBoolean());
                this.SetIsFavorite(reader.ReadBoolean());
                this.SetIsDirty(reader.ReadBoolean());
                this.SetIsArchived(reader.ReadBoolean());
                this.SetIsPinned(reader.ReadBoolean());
                this.SetIsDefault(reader.ReadBoolean());
                this.SetIsTemporary(reader.ReadBoolean());
                this.SetIsNested(reader.ReadBoolean());
                this.SetRank(reader.ReadInt32());
                this.SetIsTransparent(reader.ReadBoolean());
                this.SetIsRounded(reader.ReadBoolean());
                this.SetOpacity(reader.ReadInt32());
                this.SetIsVisibleInList(reader.ReadBoolean());
                this.SetMargin(reader.ReadInt32());
                this.SetWeight(reader.ReadInt32());
                this.SetIsLoaded(reader.ReadBoolean());
                this.SetIsBordered(reader.ReadBoolean());
                this.SetIsShadowed(reader.ReadBoolean());
                this.SetIsFrozen(reader.ReadBoolean());
                this.SetShift(reader.ReadInt32());
                this.SetScale(reader.ReadInt32());
                this.SetIsDeleted(reader.ReadBoolean());
                this.SetPosition(reader.ReadInt32());
                this.SetIsPublic(reader.ReadBoolean());
                this.SetPadding(reader.ReadInt32());
                this.SetTab(reader.ReadInt32());
                this.SetPriority(reader.ReadInt32());
                this.SetDepth(reader.ReadInt32());
                this.SetIsEnabled(reader.ReadBoolean());
                // Flags sits at byte 100, and restoring it also restores IsExpanded and
                // IsCollapsed.
                this.SetFlags(reader.ReadInt32());
                this.SetCount(reader.ReadInt32());
                this.SetSize(reader.ReadInt32());
                this.SetIsMarked(reader.ReadBoolean());
                this.SetIsAnimated(reader.ReadBoolean());
                this.SetIsSticky(reader.ReadBoolean());
                this.SetIsHighlighted(reader.ReadBoolean());
                this.SetIsWrapped(reader.ReadBoolean());
                this.SetIsLinked(reader.ReadBoolean());
                this.SetIsScrollable(reader.ReadBoolean());
                this.SetTop(reader.ReadInt32());
                this.SetBottom(reader.ReadInt32());
                // The strings start at byte 127, after 23 ints and 35 one-byte values. Each string
                // has a 7-bit-encoded length prefix, so the offset of each later string depends on
                // the lengths before it.
                this.SetLabel(reader.ReadString());
                this.SetComment(reader.ReadString());
                this.SetTitle(reader.ReadString());
                this.SetDescription(reader.ReadString());
                this.SetTooltip(reader.ReadString());
                // Key is the last value. Nothing marks the end of the record, so the reader
                // depends on the fixed order alone.
                this.SetKey(reader.ReadString());
            }
        }
    }
    

    /// <summary>
    /// Writes the same 64 values in LoadState's order. Adding, removing or reordering a field on
    /// only one side shifts every later offset. With all six strings empty, the output is 133
    /// bytes: 127 fixed bytes plus a one-byte zero length for each string.
    /// </summary>
    public byte[] Serialize(bool trim) {
        using (MemoryStream stream = new MemoryStream()) {
            using (BinaryWriter writer = new BinaryWriter(stream)) {
                // Category is written as its int value, so the CodecKind numbering must stay
                // stable for saved data to load into the same members.
                writer.Write((int)this.Category());
                writer.Write(this.IsHidden());
                // Nullable values take one byte through WriteNullableBool, just like plain bools,
                // so the layout widths are unchanged.
                PropertyBag.WriteNullableBool(writer, this.Approved());
                writer.Write(this.IsLocked());
                writer.Write(this.IsReadOnly());
                PropertyBag.WriteNullableBool(writer, this.Validated());
                writer.Write(this.IsSelected());
                writer.Write(this.IsSelectable());
                writer.Write(this.IsResizable());
                writer.Write(this.Zoom());
                writer.Write(this.Angle());
                writer.Write(this.Left());
                writer.Write(this.Width());
                writer.Write(this.Index());
                writer.Write(this.IsHeader());
                writer.Write(this.Offset());
                writer.Write(this.IsGrouped());
                writer.Write(this.IsCompact());
                writer.Write(this.IsFavorite());
                writer.Write(this.IsDirty());
                writer.Write(this.IsArchived());
                writer.Write(this.IsPinned());
                writer.Write(this.IsDefault());
                writer.Write(this.IsTemporary());
                writer.Write(this.IsNested());
                writer.Write(this.Rank());
                writer.Write(this.IsTransparent());
                writer.Write(this.IsRounded());
                writer.Write(this.Opacity());
                writer.Write(this.IsVisibleInList());
                writer.Write(this.Margin());
                writer.Write(this.Weight());
                writer.Write(this.IsLoaded());
                writer.Write(this.IsBordered());
                writer.Write(this.IsShadowed());
                writer.Write(this.IsFrozen());
                writer.Write(this.Shift());
                writer.Write(this.Scale());
                writer.Write(this.IsDeleted());
                writer.Write(this.Position());
                writer.Write(this.IsPublic());
                writer.Write(this.Padding());
                writer.Write(this.Tab());
                writer.Write(this.Priority());
                writer.Write(this.Depth());
                writer.Write(this.IsEnabled());
                writer.Write(this.Flags());
                writer.Write(this.Count());
                writer.Write(this.Size());
                writer.Write(this.IsMarked());
                writer.Write(this.IsAnimated());
                writer.Write(this.IsSticky());
                writer.Write(this.IsHighlighted());
                writer.Write(this.IsWrapped());
                writer.Write(this.IsLinked());
                writer.Write(this.IsScrollable());
                writer.Write(this.Top());
                writer.Write(this.Bottom());
                // Each string getter must return non-null here, because BinaryWriter.Write(string)
                // throws on null.
                writer.Write(this.Label());
                writer.Write(this.Comment());
                writer.Write(this.Title());
                writer.Write(this.Description());
                writer.Write(this.Tooltip());
                writer.Write(this.Key());
                // Pushes all writer output into the stream before its buffer and Length are used.
                writer.Flush();
                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the data; bytes past stream.Length are unused capacity.
                byte[] buffer = stream.GetBuffer();
                // With trim false, or when the spare space is small, the returned array can be
                // longer than the written data.
                if (trim) {
                    int length = (int)stream.Length;
                    // Copies down to the exact length only when the spare space is over 4096 bytes
                    // and also over an eighth of the data. For example, 10000 bytes in a
                    // 16384-byte buffer leaves 6384 spare and is copied. 5000 bytes in an
                    // 8192-byte buffer leaves 3192 spare and is returned as is.
                    if (buffer.Length - length > 4096 && buffer.Length - length > length / 8) {
                        buffer = new byte[length];
                        Array.Copy(stream.GetBuffer(), buffer, length);
                    }
                }
                return buffer;
            }
        }
    }
}
