/*
 * Wraps one annotation object of a document and exposes typed getters and setters over it. Simple
 * values go straight to the native object's properties, and each such call keeps the wrapper alive
 * until the native call ends. Other values are read and written as entries in the object's own
 * dictionary atom through the base class. Border colour, background colour and the rectangle are
 * cached in fields. Change handlers or a binding tie each cached value to the object, so edits to
 * a returned XColor or XRect are written back. Dispose releases the cached rectangle before the
 * base class disposal.
 */
namespace WebAlvetor.ABCpdf10.Objects {
    [System.ComponentModel.Category("Component")]
    internal sealed partial class Annotation : IndirectObject, System.IEquatable<Annotation> {
        /// <summary>
        /// Created only by GetRect, and only when the annotation belongs to a document. SetRect
        /// relies on GetRect having created it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal XRect rect;
        /// <summary>
        /// Colour returned by GetBorderColor. Its change handler writes edits back through
        /// SetBorderColor, and SetColor detaches it when a different colour is stored.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal XColor borderColor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal XColor backgroundColor;
        internal Annotation(NativeObject native, ObjectSoup soup) : base(native, soup) {
        }
        [System.ComponentModel.Description("Test whether the two Annotations are the same.")]
        [System.ComponentModel.Category("Settings")]
        public bool Equals(Annotation other) {
            return base.Equals((IndirectObject)other);
        }
        public string GetSubtype() {
            // Guard.KeepAlive returns the value read while keeping this wrapper reachable until
            // the native read has finished.
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Subtype, 0));
        }
        public string GetContents() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Contents, 0));
        }
        public string GetFullName() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.FullName, 0));
        }
        public FieldType GetFieldType() {
            // Uses the same helper as Field, so an annotation and a field on the same native
            // object report the same type.
            FieldType type = Field.ReadFieldType(Native);
            System.GC.KeepAlive(this);
            return type;
        }
        public string GetName() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Name, 0));
        }
        public void SetName(string name) {
            Native.SetString(NativeProperty.Name, 0, name);
            System.GC.KeepAlive(this);
        }
        public int GetRotation() {
            return GetInt(StringTable.Get(-715247207));
        }
        public void SetRotation(int angle) {
            // Only multiples of 90 pass. For example 0, 90, 270 and -90 are accepted, while 45
            // throws before anything is written.
            if (angle % 90 != 0) {
                throw new System.ArgumentException(StringTable.Get(-715247509));
            }
            SetInt(StringTable.Get(-715247552), angle);
        }
        public XColor GetBorderColor() {
            // The handler gets its owner as a parameter instead of capturing this. Edits to the
            // cached colour therefore call SetBorderColor on the annotation registered as its
            // owner.
            return GetColor(StringTable.Get(-715247533), ref borderColor, new XColor.ChangeHandler((XColor color, object owner) => ((Annotation)owner).SetBorderColor(color)));
        }
        public void SetBorderColor(XColor color) {
            SetColor(StringTable.Get(-715247533), ref borderColor, color);
        }
        public XColor GetBackgroundColor() {
            return GetColor(StringTable.Get(-715247583), ref backgroundColor, new XColor.ChangeHandler((XColor color, object owner) => ((Annotation)owner).SetBackgroundColor(color)));
        }
        public void SetBackgroundColor(XColor color) {
            SetColor(StringTable.Get(-715247583), ref backgroundColor, color);
        }
        /// <summary>
        /// Shared by both colour setters. A cached colour other than the one passed is detached and
        /// dropped, so the next GetColor rebuilds it from the stored text. Passing the cached
        /// instance itself keeps it. A null colour, or one whose space is Unknown, stores a fixed
        /// replacement string. Gray, RGB and CMYK colours are stored as the text of their component
        /// array. Any other colour space throws ArgumentException.
        /// </summary>
        private void SetColor(string path, ref XColor current, XColor color) {
            if (current != null && !object.ReferenceEquals(color, current)) {
                current.SetChangeHandler(null, null);
                current = null;
            }
            ColorSpaceType type = color != null ? color.GetColorSpaceType() : ColorSpaceType.Unknown;
            if (type == ColorSpaceType.Unknown) {
                SetString(path, StringTable.Get(-715247553));
                return;
            }
            switch (type) {
            case ColorSpaceType.Gray:
            case ColorSpaceType.RGB:
            case ColorSpaceType.CMYK:
                SetString(path, color.GetComponentsAtom().ToString());
                return;
            }
            throw new System.ArgumentException(StringTable.Get(-715247562));
        }
        /// <summary>
        /// Returns the cached colour when there is one. Otherwise it parses the stored string as an
        /// array and builds a colour from it. A missing value, a non-array or an empty array gives
        /// null and leaves the cache empty, so the next call tries again. A newly built colour gets
        /// the handler with this annotation as its owner.
        /// </summary>
        private XColor GetColor(string path, ref XColor current, XColor.ChangeHandler handler) {
            if (current == null) {
                ArrayAtom components = Atom.FromString(GetString(path)) as ArrayAtom;
                if (components == null || components.Count <= 0) {
                    return null;
                }
                current = XColor.FromArray(components);
                if (handler != null) {
                    current.SetChangeHandler(handler, this);
                }
            }
            return current;
        }
        public ArrayAtom GetBorder() {
            // Reads the entry straight from the dictionary atom and resolves it, so an indirect
            // reference yields the array it points to. Anything other than an array gives null.
            return Resolve(Atom.GetDictItem(GetAtom(), StringTable.Get(-715247389))) as ArrayAtom;
        }
        public void SetBorder(ArrayAtom border) {
            // Null removes the entry rather than storing an empty array.
            if (border == null) {
                Atom.RemoveDictItem(GetAtom(), StringTable.Get(-715247389));
                return;
            }
            Atom.SetDictItem(GetAtom(), StringTable.Get(-715247389), border);
        }
        [System.ComponentModel.Category("Settings")]
        public string[] GetOptions() {
            string options = Native.GetString(NativeProperty.Options, 0);
            System.GC.KeepAlive(this);
            return TextUtil.Split(options, StringTable.Get(-715250049));
        }
        public Page GetPage() {
            // Without a soup the stored page ID cannot be looked up. An ID that does not name a
            // Page also gives null.
            if (Soup != null) {
                return Soup[Guard.KeepAlive<int>(this, Native.GetInt(NativeProperty.PageID, 0))] as Page;
            }
            return null;
        }
        /// <summary>
        /// Moves the annotation between pages. Every reference to it is removed from the old page's
        /// annotation array. Its own page entry is then pointed at the new page, and a reference is
        /// appended to the new page's array, which is created if missing. Passing the page it is
        /// already on does nothing, so no duplicate reference is added.
        /// </summary>
        public void SetPage(Page page) {
            Page current = GetPage();
            if (!object.ReferenceEquals(page, current)) {
                ArrayAtom annots = current != null ? Resolve(Atom.GetDictItem(current.GetAtom(), StringTable.Get(-715247362))) as ArrayAtom : null;
                if (annots != null) {
                    RefAtom reference = new RefAtom((IndirectObject)this);
                    // Remove is repeated until it returns false, so all duplicate references go,
                    // not only the first.
                    do {
                    } while (annots.Remove(reference));
                }
                Atom.SetDictItem(GetAtom(), StringTable.Get(-715247411), new RefAtom((IndirectObject)page));
                if (page != null) {
                    annots = Resolve(Atom.GetDictItem(page.GetAtom(), StringTable.Get(-715247362))) as ArrayAtom;
                    if (annots == null) {
                        // The atom returned by SetDictItem is the one kept in the page dictionary,
                        // so the Add below lands in the stored array.
                        annots = (ArrayAtom)Atom.SetDictItem(page.GetAtom(), StringTable.Get(-715247362), new ArrayAtom());
                    }
                    annots.Add(new RefAtom((IndirectObject)this));
                }
            }
        }
        public XRect GetRect() {
            // Outside a document, a new rectangle is built from the native string on every call.
            // Inside one, a single binding-backed XRect is cached and refreshed so it shows the
            // current stored values.
            if (GetDoc() == null) {
                return new XRect(Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Rect, 0)));
            }
            if (rect == null) {
                rect = new XRect(new RectBinding(this, StringTable.Get(-715247419), null));
            }
            return rect.Refresh();
        }
        public void SetRect(XRect value) {
            if (value == null) {
                // A null rectangle is rejected before anything is written.
                throw new System.NullReferenceException();
            }
            if (GetDoc() == null) {
                Native.SetString(NativeProperty.Rect, 0, value.GetString());
                System.GC.KeepAlive(this);
                return;
            }
            // Called for its effect of creating the cached binding, which the next line writes
            // through.
            GetRect();
            rect.SetRect(value);
        }
        public AnnotationStyle.Highlight GetHighlighting() {
            return (AnnotationStyle.Highlight)Guard.KeepAlive<int>(this, Native.GetInt(NativeProperty.Highlighting, 0));
        }
        public void SetHighlighting(AnnotationStyle.Highlight highlight) {
            Native.SetInt(NativeProperty.Highlighting, 0, (int)highlight);
            System.GC.KeepAlive(this);
        }
        [System.ComponentModel.Category("Settings")]
        public void Check() {
            string error = Native.GetString(NativeProperty.ErrorMessage, 0);
            System.GC.KeepAlive(this);
            if (!string.IsNullOrEmpty(error)) {
                // A non-empty native error message becomes an InvalidOperationException: a fixed
                // prefix followed by that message. A null or empty message passes silently.
                throw Errors.InvalidOperation(StringTable.Get(-715247407) + error);
            }
        }
        [System.ComponentModel.Category("Settings")]
        public void Delete() {
            // Both results are discarded; the two reads are made for their effect on the native
            // object. After them, the document deletes the object by its ID.
            Native.GetInt(NativeProperty.Delete, 0);
            Native.GetInt(NativeProperty.RemoveFromPage, 0);
            Soup.GetDoc().Delete(GetID());
            System.GC.KeepAlive(this);
        }
        [System.ComponentModel.Category("Settings")]
        public bool Focus() {
            // Returns false and changes nothing when there is no document or no page. Otherwise it
            // makes the annotation's page current in the document and copies the annotation's
            // rectangle into the document's rectangle.
            if (GetDoc() == null || GetPage() == null) {
                return false;
            }
            GetDoc().SetPage(GetPage().GetID());
            GetDoc().GetRect().SetString(GetRect().GetString());
            return true;
        }
        public Annotation.AnnotationFlags GetFlags() {
            return (Annotation.AnnotationFlags)GetInt(StringTable.Get(-715247474));
        }
        public void SetFlags(Annotation.AnnotationFlags flags) {
            // Flags are stored as the decimal text of the enum's integer value. For example, a
            // combination whose value is 6 is written as "6".
            SetString(StringTable.Get(-715247460), ((int)flags).ToString());
        }
        internal static Annotation[] FromIDs(int[] ids, ObjectSoup soup) {
            return IndirectObject.FromIDs<Annotation>(ids, soup);
        }
        [System.ComponentModel.Description("Dispose of the Annotation.")]
        [System.ComponentModel.Category("Settings")]
        protected override void Dispose(bool disposing) {
            // The cached rectangle is disposed and cleared before the base class releases the
            // native object.
            if (rect != null) {
                rect.Dispose();
                rect = null;
            }
            base.Dispose(disposing);
        }
    }
}
