/*
 * Wraps a form field together with its subtree of kid fields and widget annotations. Simple
 * properties go through the native object. Flags, alignment and default appearance go through the
 * document's info calls. Alignment and appearance are inherited from ancestors, and finally from a
 * document-wide default. Rectangle and page placement are delegated to the field's annotations,
 * found by walking kid references; the setters require exactly one annotation. Text font and
 * colour live as operators inside the default appearance array, which SetTextFont and SetTextColor
 * edit and write back. Kids, options and text colour are cached in fields.
 */
namespace WebAlvetor.ABCpdf10.Objects {
    [System.ComponentModel.Category("Component")]
    internal partial class Field : IndirectObject, System.IEquatable<Field> {
        /// <summary>
        /// Filled by GetKids or DeleteTree and set back to null after a delete.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal FieldList kids;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal string[] options;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal XColor textColor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal Field parent;
        /// <summary>
        /// Stored as passed by the loader. It is null for fields loaded without a parent.
        /// </summary>
        internal Field(NativeObject native, ObjectSoup soup, Field parentField) : base(native, soup) {
            parent = parentField;
        }
        [System.ComponentModel.Description("Test whether the two Fields are the same.")]
        [System.ComponentModel.Category("Settings")]
        public bool Equals(Field other) {
            return base.Equals((IndirectObject)other);
        }
        public string GetName() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Name, 0));
        }
        public void SetName(string name) {
            Native.SetString(NativeProperty.Name, 0, name);
            System.GC.KeepAlive(this);
        }
        public FieldType GetFieldType() {
            FieldType type = ReadFieldType(Native);
            System.GC.KeepAlive(this);
            return type;
        }
        public string[] GetOptions() {
            if (options == null) {
                // Read once and kept; later calls return the same array.
                options = ReadOptions();
            }
            return options;
        }
        public string GetFullName() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.FullName, 0));
        }
        public Page GetPage() {
            if (Soup != null) {
                return Soup[GetPageID()] as Page;
            }
            return null;
        }
        public void SetPage(Page page) {
            // Placement belongs to the widget annotation. GetSingleAnnotation(true) throws unless
            // exactly one exists.
            GetSingleAnnotation(true).SetPage(page);
        }
        public virtual int GetPageID() {
            return Guard.KeepAlive<int>(this, Native.GetInt(NativeProperty.PageID, 0));
        }
        public virtual void SetPageID(int id) {
            // A missing soup, or an ID that does not name a Page, moves the annotation onto no
            // page.
            SetPage(Soup == null ? null : Soup[id] as Page);
        }
        public Field GetParent() {
            return parent;
        }
        /// <summary>
        /// Without a document, the native rectangle string is used. With a document, the field has
        /// a rectangle only when it has exactly one annotation; otherwise an empty XRect is
        /// returned rather than an exception.
        /// </summary>
        public XRect GetRect() {
            if (GetDoc() == null) {
                return new XRect(Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Rect, 0)));
            }
            Annotation[] annotations = GetAnnotations();
            if (annotations.Length != 1) {
                return new XRect();
            }
            return annotations[0].GetRect();
        }
        public void SetRect(XRect rect) {
            if (rect == null) {
                throw new System.NullReferenceException();
            }
            GetSingleAnnotation(true).SetRect(rect);
        }
        public FieldList GetKids() {
            if (kids == null) {
                int id = GetID();
                // An object with ID 0 gets an empty list without consulting the field tree.
                kids = id == 0 ? new FieldList(new Field[0], new string[0]) : LoadKids(this, Soup);
            }
            return kids;
        }
        [System.ComponentModel.Category("Settings")]
        public bool GetReadOnly() {
            return Guard.KeepAlive<bool>(this, Native.GetBool(NativeProperty.ReadOnly, 0));
        }
        [System.ComponentModel.Category("Settings")]
        public void Delete() {
            DeleteTree(0);
        }
        [System.ComponentModel.Category("Settings")]
        public Annotation[] GetAnnotations() {
            System.Collections.Generic.HashSet<int> ids = new System.Collections.Generic.HashSet<int>();
            CollectKids(this, int.MaxValue, ids, null);
            System.Collections.Generic.List<Annotation> annotations = new System.Collections.Generic.List<Annotation>();
            Annotation annotation;
            foreach (int id in ids) {
                annotation = GetDoc().GetObjectSoup()[id] as Annotation;
                if (annotation != null) {
                    annotations.Add(annotation);
                }
            }
            return annotations.ToArray();
        }
        private Annotation GetSingleAnnotation(bool required) {
            Annotation[] annotations = GetAnnotations();
            // With required false, zero or several annotations give null instead of throwing.
            if (annotations.Length == 0 & required) {
                throw new System.ArgumentOutOfRangeException(StringTable.Get(-715244607));
            }
            if (annotations.Length > 1 & required) {
                throw new System.ArgumentOutOfRangeException(StringTable.Get(-715244634));
            }
            if (annotations.Length != 1) {
                return null;
            }
            return annotations[0];
        }
        [System.ComponentModel.Category("Settings")]
        public Field[] GetDescendants(int depth) {
            System.Collections.Generic.List<Field> fields = new System.Collections.Generic.List<Field>();
            CollectDescendants(this, depth, new System.Collections.Generic.HashSet<int>(), fields);
            return fields.ToArray();
        }
        public string GetValue() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.Value, 0));
        }
        public string GetDefaultValue() {
            return Guard.KeepAlive<string>(this, Native.GetString(NativeProperty.DefaultValue, 0));
        }
        public bool GetRequired() {
            return Guard.KeepAlive<bool>(this, Native.GetBool(NativeProperty.Required, 0));
        }
        public Field.FieldFlags GetFlags() {
            // Read and written as integer text through the document's info calls, keyed by this
            // field's ID.
            return (Field.FieldFlags)GetDoc().GetInfoInt(GetID(), StringTable.Get(-715244952));
        }
        public void SetFlags(Field.FieldFlags flags) {
            GetDoc().SetInfo(GetID(), StringTable.Get(-715244935), ((int)flags).ToString());
        }
        public Field.TextAlignment GetAlignment() {
            // Takes the nearest value found up the parent chain, or the document default. No value
            // gives the enum's default. For example, a stored "2" becomes alignment value 2.
            string value = GetInheritedInfo(GetDoc(), GetID(), StringTable.Get(-715244937));
            if (string.IsNullOrEmpty(value)) {
                return default(Field.TextAlignment);
            }
            return (Field.TextAlignment)int.Parse(value);
        }
        public void SetAlignment(Field.TextAlignment alignment) {
            GetDoc().SetInfo(GetID(), StringTable.Get(-715244987), ((int)alignment).ToString());
        }
        public ArrayAtom GetDefaultAppearance() {
            string value = GetInheritedInfo(GetDoc(), GetID(), StringTable.Get(-715244976));
            // Null means no appearance was found anywhere. Otherwise the stored text is parsed as
            // an array.
            if (value == null) {
                return null;
            }
            return ArrayAtom.FromString(value);
        }
        public void SetDefaultAppearance(ArrayAtom appearance) {
            if (appearance == null) {
                GetDoc().SetInfo(GetID(), StringTable.Get(-715245022), string.Empty);
                return;
            }
            string text = appearance.ToString();
            // The first and last characters of the array's text form are dropped before storing.
            // For example, a 20-character text stores its 18 inner characters, and
            // GetDefaultAppearance parses them back with ArrayAtom.FromString.
            GetDoc().SetInfo(GetID(), StringTable.Get(-715245008), text.Substring(1, text.Length - 2));
        }
        public FontObject GetTextFont() {
            System.Tuple<FontObject, double> font = ParseTextFont(false);
            if (font == null) {
                return null;
            }
            return font.Item1;
        }
        public System.Nullable<double> GetTextSize() {
            System.Tuple<FontObject, double> font = ParseTextFont(false);
            if (font == null) {
                return default(System.Nullable<double>);
            }
            return new System.Nullable<double>(font.Item2);
        }
        /// <summary>
        /// Finds the last font operator in the default appearance. Its two operands are taken as a
        /// resource name and a size. The name is looked up among the root's font resources to get
        /// an object ID, and that font is returned with the size. Every failure is thrown inside
        /// the try: no operator, missing or mistyped operands, an unknown name or a non-font
        /// object. Such failures become null unless throwOnError is set, and both public callers
        /// pass false.
        /// </summary>
        private System.Tuple<FontObject, double> ParseTextFont(bool throwOnError) {
            ArrayAtom appearance;
            System.Tuple<FontObject, double> result;
            try {
                appearance = GetDefaultAppearance();
                if (appearance == null) {
                    return null;
                }
                System.Collections.Generic.IList<System.Tuple<string, int>> ops = OpAtom.Find(appearance, new string[]{StringTable.Get(-715248758)});
                if (ops.Count == 0) {
                    throw new System.ArgumentException(StringTable.Get(-715245053));
                }
                // When the appearance sets the font more than once, the last operator wins.
                Atom[] parameters = OpAtom.GetParameters(appearance, ops[ops.Count - 1].Item2);
                if (parameters == null) {
                    throw new System.ArgumentException(StringTable.Get(-715244804));
                }
                // The key is the resource name between a fixed prefix and suffix. An ID of 0 means
                // no such resource exists.
                int fontID = GetDoc().GetInfoInt(GetDoc().GetRoot(), StringTable.Get(-715244865) + ((NameAtom)parameters[0]).GetText() + StringTable.Get(-715248076));
                if (fontID == 0) {
                    throw new System.ArgumentException(StringTable.Get(-715244901));
                }
                FontObject font = GetDoc().GetObjectSoup()[fontID] as FontObject;
                if (font == null) {
                    throw new System.ArgumentException(StringTable.Get(-715244219));
                }
                result = new System.Tuple<FontObject, double>(font, ((NumAtom)parameters[1]).GetReal());
            } catch {
                if (throwOnError) {
                    throw;
                }
                result = null;
            }
            return result;
        }
        [System.ComponentModel.Category("Operation")]
        public void SetTextFont(FontObject font, double size) {
            ArrayAtom appearance;
            int index;
            System.Collections.Generic.IList<System.Tuple<string, int>> ops;
            int end;
            string name = font != null ? GetDoc().GetResourceManager().Add(font, StringTable.Get(-715248309), StringTable.Get(-715244235)) : null;
            index = 0;
            appearance = GetDefaultAppearance();
            if (appearance != null) {
                ops = OpAtom.Find(appearance, new string[]{StringTable.Get(-715248758)});
                end = ops.Count > 0 ? ops[ops.Count - 1].Item2 + 1 : 0;
                if (end > 0) {
                    // Example: an operator at index 5 gives end 6 and index 3. Atoms 3 to 5, the
                    // two operands and the operator, are removed, and the new triple goes in at 3.
                    // An operator at index 1 gives index 0, so only two atoms are removed.
                    index = System.Math.Max(0, end - 3);
                    appearance.RemoveRange(index, end - index);
                }
            }
            if (font != null) {
                if (appearance == null) {
                    appearance = new ArrayAtom();
                }
                // Each insert uses the same index, so inserting operator, size, then name leaves
                // them ordered name, size, operator.
                appearance.Insert(index, new OpAtom(StringTable.Get(-715248758)));
                appearance.Insert(index, new NumAtom(size));
                appearance.Insert(index, new NameAtom(name));
            }
            SetDefaultAppearance(appearance);
        }
        public XColor GetTextColor() {
            // Parsed from the colour operators in the default appearance, or gray level 0 when
            // none is found. The cached instance writes edits back through SetTextColor.
            if (textColor == null) {
                ArrayAtom appearance = GetDefaultAppearance();
                if (appearance != null) {
                    textColor = XColor.FromOps(appearance);
                }
                if (textColor == null) {
                    textColor = XColor.FromGray(0);
                }
                textColor.SetChangeHandler(new XColor.ChangeHandler((XColor color, object owner) => ((Field)owner).SetTextColor(color)), this);
            }
            return textColor;
        }
        /// <summary>
        /// Replaces the existing colour operator and its operands in place. If the appearance has
        /// no colour operator, the colour is appended at its end; if there is no appearance, a new
        /// array is started. Example: an operator at index 4 with three operands moves index back
        /// to 1, removes atoms 1 to 4, and inserts the new colour ops at 1. A cached colour other
        /// than the one passed is disposed, so the next GetTextColor parses again.
        /// </summary>
        public void SetTextColor(XColor color) {
            if (color == null) {
                throw new System.ArgumentNullException(StringTable.Get(-715244274));
            }
            ArrayAtom appearance = GetDefaultAppearance();
            int index = appearance == null ? -1 : XColor.FindColorOp(appearance);
            if (index >= 0) {
                Atom[] parameters = OpAtom.GetParameters(appearance, index);
                int count = parameters != null ? parameters.Length : 0;
                index -= count;
                appearance.RemoveRange(index, count + 1);
            } else if (appearance != null) {
                index = appearance.Count;
            } else {
                appearance = new ArrayAtom();
                index = 0;
            }
            color.InsertOps(appearance, index, false);
            if (textColor != null && !object.ReferenceEquals(color, textColor)) {
                textColor.Dispose();
                textColor = null;
            }
            SetDefaultAppearance(appearance);
        }
        [System.ComponentModel.Category("Settings")]
        public void Check() {
            foreach (Annotation annotation in GetAnnotations()) {
                annotation.Check();
            }
        }
        /// <summary>
        /// Looks for a value that is non-empty and not a fixed sentinel: first on the field, then
        /// on each ancestor, reached by an ID read under a fixed key. The search stops at ID 0 or
        /// after 100 levels, so a cyclic chain cannot loop forever. If nothing is found, the root
        /// is asked for the key with a fixed prefix. The sentinel there gives null, while any other
        /// text, including empty, is returned.
        /// </summary>
        internal static string GetInheritedInfo(Doc doc, int id, string key) {
            string value = string.Empty;
            for (int level = 0; level < 100; level++) {
                value = doc.GetInfo(id, key);
                if (value.Length > 0 && value != StringTable.Get(-715244261)) {
                    return value;
                }
                id = doc.GetInfoInt(id, StringTable.Get(-715244057));
                if (id == 0) {
                    break;
                }
            }
            value = doc.GetInfo(doc.GetRoot(), StringTable.Get(-715244087) + key);
            if (!(value != StringTable.Get(-715244261))) {
                return null;
            }
            return value;
        }
        /// <summary>
        /// Asks the soup's field tree for the kids of parentID (0 when there is no parent) as text,
        /// then splits that text into IDs and names. Each ID becomes a Signature when its native
        /// type is a signature, and a plain Field otherwise. An ID whose native object is null
        /// leaves a null slot, so fields and names stay aligned by index. Without a soup or tree,
        /// an empty string is parsed.
        /// </summary>
        internal static FieldList LoadKids(Field parentField, ObjectSoup soup) {
            int index;
            FieldTree tree;
            Field[] fields;
            int[] ids;
            NativeObject native;
            int parentID = parentField != null ? parentField.GetID() : 0;
            ids = null;
            string[] names = null;
            tree = soup != null ? soup.GetFieldTree() : null;
            TextUtil.ParseIDs(tree != null ? tree.GetKids(parentID) : string.Empty, StringTable.Get(-715244072), out ids, out names);
            fields = new Field[ids.Length];
            for (index = 0; index < ids.Length; index++) {
                native = tree.Soup.GetNative(ids[index]);
                if (native.IsNull()) {
                    fields[index] = null;
                } else if (ReadFieldType(native) == FieldType.Signature) {
                    fields[index] = new Signature(native, tree.Soup, parentField);
                } else {
                    fields[index] = new Field(native, tree.Soup, parentField);
                }
            }
            return new FieldList(fields, names);
        }
        /// <summary>
        /// The starting field is not itself added; only its kids are. The shared ID set stops a kid
        /// from being added twice.
        /// </summary>
        private void CollectDescendants(Field field, int depth, System.Collections.Generic.HashSet<int> ids, System.Collections.Generic.List<Field> found) {
            if (field == null || depth <= 0) {
                return;
            }
            foreach (Field kid in field.GetKids()) {
                if (kid != null && !ids.Contains(kid.GetID())) {
                    ids.Add(kid.GetID());
                    found.Add(kid);
                    CollectDescendants(kid, depth - 1, ids, found);
                }
            }
        }
        /// <summary>
        /// The object's ID is recorded before descending, so cycles and shared kids are visited
        /// once. Children come from the resolved kids array in the object's dictionary. found, when
        /// not null, receives the objects in visit order. depth drops by one per level, and the
        /// walk stops at 0.
        /// </summary>
        private static void CollectKids(IndirectObject obj, int depth, System.Collections.Generic.HashSet<int> ids, System.Collections.Generic.List<IndirectObject> found) {
            if (depth > 0 && obj != null && !ids.Contains(obj.GetID())) {
                ids.Add(obj.GetID());
                if (found != null) {
                    found.Add(obj);
                }
                ArrayAtom children = obj.Resolve(Atom.GetDictItem(obj.GetAtom(), StringTable.Get(-715247014))) as ArrayAtom;
                if (children != null) {
                    for (int index = 0; index < children.Count; index++) {
                        CollectKids(obj.ResolveObject(children[index]), depth - 1, ids, found);
                    }
                }
            }
        }
        /// <summary>
        /// Compares the native type string against seven fixed names. Anything else, including
        /// null, gives Unknown.
        /// </summary>
        internal static FieldType ReadFieldType(NativeObject native) {
            string name = native.GetString(NativeProperty.FieldType, 0);
            FieldType type = FieldType.Unknown;
            if (name == StringTable.Get(-715244080)) {
                type = FieldType.Button;
            } else if (name == StringTable.Get(-715244125)) {
                type = FieldType.Text;
            } else if (name == StringTable.Get(-715244112)) {
                type = FieldType.Choice;
            } else if (name == StringTable.Get(-715244148)) {
                type = FieldType.Checkbox;
            } else if (name == StringTable.Get(-715244135)) {
                type = FieldType.Radio;
            } else if (name == StringTable.Get(-715244142)) {
                type = FieldType.Combobox;
            } else if (name == StringTable.Get(-715244434)) {
                type = FieldType.Signature;
            }
            return type;
        }
        /// <summary>
        /// Deletes kids depth-first before the field itself. The walk stops silently past depth 100
        /// and at ID 0. The kid cache is cleared afterwards because it names objects that no longer
        /// exist.
        /// </summary>
        internal void DeleteTree(int depth) {
            if (depth > 100) {
                return;
            }
            if (GetID() == 0) {
                return;
            }
            if (kids == null) {
                kids = LoadKids(this, Soup);
            }
            foreach (Field kid in kids) {
                if (kid != null) {
                    kid.DeleteTree(depth + 1);
                }
            }
            kids = null;
            DeleteSelf();
        }
        internal void DeleteSelf() {
            // The result of the native read is discarded; the read is made for its effect before
            // the document deletes the object by ID.
            Native.GetInt(NativeProperty.Delete, 0);
            Soup.GetDoc().Delete(GetID());
            System.GC.KeepAlive(this);
        }
        internal string[] ReadOptions() {
            string text = Native.GetString(NativeProperty.Options, 0);
            System.GC.KeepAlive(this);
            return TextUtil.Split(text, StringTable.Get(-715250049));
        }
        [System.ComponentModel.Category("Settings")]
        public string[] GetExportValues() {
            int index;
            Atom item;
            // Each option entry is resolved, and a pair array contributes its first element.
            // String atoms give their text and anything else an empty string, so there is one
            // value per entry. For example, entries holding the pair "a","A" and the single string
            // "b" give "a" and "b".
            ArrayAtom items = Resolve(Atom.GetDictItem(GetAtom(), StringTable.Get(-715244418))) as ArrayAtom;
            string[] values;
            int count = items != null ? items.Count : 0;
            values = new string[count];
            for (index = 0; index < count; index++) {
                item = Resolve(items[index]);
                if (item is ArrayAtom) {
                    item = Resolve(Atom.GetArrayItem(item, 0));
                }
                if (item is StringAtom) {
                    values[index] = ((StringAtom)item).GetText();
                } else {
                    values[index] = string.Empty;
                }
            }
            return values;
        }
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Dispose of the Field.")]
        protected override void Dispose(bool disposing) {
            // On Dispose the cached colour is disposed. From a finaliser it is only detached from
            // this owner, not disposed.
            if (textColor != null) {
                if (disposing) {
                    textColor.Dispose();
                } else {
                    textColor.SetChangeHandler(null, null);
                }
            }
            base.Dispose(disposing);
        }
    }
}
