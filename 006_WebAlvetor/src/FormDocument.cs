/*
 * Exposes the form fields and form-level settings of a Document2. The field tree is built lazily
 * from the root catalog object and cached in FieldCollection until ResetCaches or PruneFields
 * clears it. The indexer resolves dotted names through nested child collections. Its setter,
 * through which the Add methods link new fields, makes sure the form structure and default fonts
 * exist and creates missing intermediate parents. Appearance streams for on/off states and oval
 * markers are created on first request and reused. RemoveField only unlinks object references from
 * page annotation arrays and from parent child arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

    [Category("Component")]
    internal sealed partial class FormDocument
    {
        /// <summary>
        /// The underlying document that settings, object creation and native calls go through.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Document2 Document;

        /// <summary>
        /// Cached top-level field collection; null means it is rebuilt on the next Fields access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FieldCollection FieldCollection;

        /// <summary>
        /// Cached appearance for the on state, created together with offAppearance by
        /// EnsureStateAppearances.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AppearanceStream onAppearance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AppearanceStream offAppearance;

        /// <summary>
        /// Cached appearances built from scratch ovals: comboAppearance holds outline plus fill
        /// content, baseAppearance only the outline.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AppearanceStream comboAppearance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AppearanceStream baseAppearance;

        /// <summary>
        /// Cached result of the catalog's field-name lookup, filled by the Fields getter and
        /// cleared by ResetCaches.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] FieldNames;

        /// <summary>
        /// Name of the on state, formatted into the on appearance's content template.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string OnStateName = ManifestStrings.ResolveString(-42252620);

        /// <summary>
        /// Only stores the document; nothing is read until a property or method needs it.
        /// </summary>
        internal FormDocument(Document2 a)
        {
            Document = a;
        }

        /// <summary>
        /// Gets all top level fields in the form.
        /// </summary>
        [Category("Settings")]
        [Description("All top level fields in the form.")]
        public FieldCollection Fields {
            get
            {
                // The name list is loaded once and kept until ResetCaches clears it.
                if (FieldNames == null)
                {
                    FieldNames = Document.IndirectObjectStore.Catalog.GetFieldNames();
                }
                if (FieldCollection == null)
                {
                    // The tree starts at the root catalog object; if that cannot be wrapped as a
                    // field, FieldCollection stays null and the lookup is retried on the next
                    // access.
                    FormField3 root = FormField3.FromObject(Document.RootCatalogId, Document.IndirectObjectStore);
                    if (root != null)
                    {
                        FieldCollection collection = new FieldCollection(root);
                        FieldCollection = collection;
                    }
                    else
                    {
                        FieldCollection = null;
                    }
                }
                return FieldCollection;
            }
        }

        /// <summary>
        /// Gets or sets whether values should be formatted before insertion into fields.
        /// </summary>
        [Category("Settings")]
        [Description("Whether values should be formatted before insertion into fields.")]
        public bool FormatValues
        {
            get
            {
                // Each boolean setting is read and written through ReadBool and SetInfo with id 0
                // and a key of its own, so values live in the document and are not cached here.
                return Document.ReadBool(0, ManifestStrings.ResolveString(-42385446));
            }
            set
            {
                Document.SetInfo(0, ManifestStrings.ResolveString(-42385446), value);
            }
        }

        /// <summary>
        /// Gets or sets the format provider for formatting dates and times.
        /// </summary>
        [Category("Settings")]
        [Description("The format provider for formatting dates and times.")]
        public IFormatProvider FormatProvider
        {
            get
            {
                // Reads the document's field directly, while the setter goes through
                // SetFormatProvider rather than assigning it.
                return Document.formatProvider;
            }
            set
            {
                Document.SetFormatProvider(value);
            }
        }

        /// <summary>
        /// Gets or sets whether field appearances should be pre-generated.
        /// </summary>
        [Category("Settings")]
        [Description("Whether field appearances should be pre-generated.")]
        public bool GenerateAppearances
        {
            get
            {
                return Document.ReadBool(0, ManifestStrings.ResolveString(-42386391));
            }
            set
            {
                Document.SetInfo(0, ManifestStrings.ResolveString(-42386391), value);
            }
        }

        /// <summary>
        /// Gets or sets whether the viewer should automatically regenerate field appearances.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the viewer should automatically regenerate field appearances.")]
        public bool AutoRegenerate
        {
            get
            {
                return Document.ReadBool(0, ManifestStrings.ResolveString(-42018126));
            }
            set
            {
                Document.SetInfo(0, ManifestStrings.ResolveString(-42018126), value);
            }
        }

        /// <summary>
        /// Gets or sets whether the viewer should run JavaScript field calculations.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the viewer should run JavaScript field calculations.")]
        public bool RunCalculations
        {
            get
            {
                return Document.ReadBool(0, ManifestStrings.ResolveString(-42386377));
            }
            set
            {
                Document.SetInfo(0, ManifestStrings.ResolveString(-42386377), value);
            }
        }

        /// <summary>
        /// Asks the catalog afresh on each call and does not touch the FieldNames cache.
        /// </summary>
        [Category("Settings")]
        public string[] ListFieldNames()
        {
            return Document.IndirectObjectStore.Catalog.GetFieldNames();
        }

        /// <summary>
        /// Gets or sets a particular field referenced by full name.
        /// </summary>
        [IndexerName("Field")]
        [Category("Settings")]
        [Description("Gets or sets a particular field referenced by full name.")]
        public FormField3 this[string a]
        {
            get
            {
                FormField3 field = null;
                // For "a.b.c" the loop looks up "a" among the top-level Fields, then "b" among a's
                // children and "c" among b's children.
                string[] array = a.Split('.');
                for (int i = 0; i < array.Length; i++) {
                    if (i == 0)
                        field = Fields.FindField(array[i]);
                    else
                        field = field.Children.FindField(array[i]);
                    // The walk stops at the first missing segment, so any unresolved part of the
                    // path yields null.
                    if (field == null) break;
                }
                return field;
            }
            set
            {
                EnsureAcroForm();  // Make sure the AcroForm has a resource dictionary.


                // Every segment except the last names a parent; missing parents are created as new
                // objects and stored in the current collection before the walk descends into their
                // children.
                FieldCollection collection = Fields;
                string[] array = a.Split('.');
                for (int i = 0; i < array.Length - 1; i++) {
                    FormField3 field = collection.FindField(array[i]);
                    if (field == null) {
                        // Example: setting this["a.b"] when no "a" exists creates a new object,
                        // stores it under "a", and the value is then appended to a's children
                        // under the name "b".
                        IndirectObject obj = Document.IndirectObjectStore[Document.AddObject(ManifestStrings.ResolveString(-42386428))];
                        field = FormField3.FromObject(obj.ObjectId, obj.ObjectSoup);
                        collection.SetField(array[i], field);
                    }
                    collection = field.Children;
                }
                // The final segment becomes the value's own name, written into its content before
                // it is appended.
                string name = array[array.Length - 1];
                Atom.SetChild(value.Content, ManifestStrings.ResolveString(-42055035), new StringAtom(name));
                collection.AppendField(value);
            }
        }

        /// <summary>
        /// Runs a script through the native document and returns its text result; an empty or
        /// whitespace script returns null without calling into native code.
        /// </summary>
        [Category("Operation")]
        public string RunOperation(string a, ScriptOptions b)
        {
            if (string.IsNullOrWhiteSpace(a))
                return null;
            // A null options argument is replaced by a default ScriptOptions instance.
            string result = Interop.InvokeWithCallback<ScriptCallInfo, JsValue>(Document.nativeDocument, a, b ?? new ScriptOptions(), Document);
            // Keeps Document reachable until the native call has returned, so it cannot be
            // collected while nativeDocument is in use.
            GC.KeepAlive(Document);
            return result;
        }

        /// <summary>
        /// Deletes each object in the field tree that reports itself as a form field, then drops
        /// the cached collection.
        /// </summary>
        [Category("Settings")]
        public void PruneFields()
        {
            Document.GetInfo(Document.RootCatalogId, ManifestStrings.ResolveString(-42386391));
            var fields = new List<FormField3>();
            // seen holds object ids already collected, so a field reached twice is listed once.
            var seen = new HashSet<int>();
            foreach (FormField3 field in Fields)
            {
                FormField3.CollectDescendants(field, 100, seen, fields);
                // The top-level field itself is added after its descendants, unless it is null,
                // already seen or has id 0.
                if (field != null && !seen.Contains(field.ObjectId) && field.ObjectId != 0)
                {
                    seen.Add(field.ObjectId);
                    fields.Add(field);
                }
            }
            var ids = new List<int>();
            foreach (FormField3 field in fields)
            {
                // Only objects with a nonzero id that pass IsFormField are deleted; other
                // collected nodes are left in place.
                if (field != null && field.ObjectId != 0 && field.IsFormField())
                {
                    ids.Add(field.ObjectId);
                }
            }
            foreach (int id in ids)
            {
                Document.DeletePage(id);
            }
            // Clearing the cache makes the next Fields access rebuild the tree from the document;
            // FieldNames is left as it is.
            FieldCollection = null;
        }

        public void DoNothing()
        {
        }

        /// <summary>
        /// Drops both caches so the next Fields access reloads the name list and rebuilds the tree.
        /// </summary>
        internal void ResetCaches()
        {
            FieldCollection = null;
            FieldNames = null;
        }

        [Category("Settings")]
        public void Submit()
        {
            Submit(null);
        }

        /// <summary>
        /// A null name falls back to a fixed default before the native document is notified, and
        /// KeepAlive holds Document reachable across that native call.
        /// </summary>
        [Category("Settings")]
        public void Submit(string a)
        {
            Document.nativeDocument.NotifyInteraction(a ?? ManifestStrings.ResolveString(-42386317));
            GC.KeepAlive(Document);
        }

        /// <summary>
        /// Registers object a in the catalog through FindOrCreateKey, passing the catalog, a fixed
        /// key and the two given strings, and returns that call's result; EnsureAcroForm uses it to
        /// add default fonts.
        /// </summary>
        [Category("Operation")]
        public string AddCatalogEntry(IndirectObject a, string b, string c)
        {
            Catalog catalog = Document.IndirectObjectStore.Catalog;
            return catalog.FindOrCreateKey(catalog, a, ManifestStrings.ResolveString(-42386353), b, c);
        }

        /// <summary>
        /// The combo and base getters share one lazy builder, so either call creates both
        /// appearances.
        /// </summary>
        internal AppearanceStream GetComboAppearance()
        {
            EnsureComboAppearances();
            return comboAppearance;
        }

        internal AppearanceStream GetBaseAppearance()
        {
            EnsureComboAppearances();
            return baseAppearance;
        }

        /// <summary>
        /// The on and off getters share EnsureStateAppearances, so either call creates both.
        /// </summary>
        internal AppearanceStream GetOnAppearance()
        {
            EnsureStateAppearances();
            return onAppearance;
        }

        internal AppearanceStream GetOffAppearance()
        {
            EnsureStateAppearances();
            return offAppearance;
        }

        private void EnsureStateAppearances()
        {
            // If either appearance is missing, both are rebuilt and a new font object is added,
            // replacing whichever appearance already existed.
            if (onAppearance == null || offAppearance == null)
            {
                int font = Document.AddFont(ManifestStrings.ResolveString(-42028069));
                // Both appearances use a 20 by 20 box and the same font under one resource name;
                // their content differs only in the state name formatted into the shared template.
                onAppearance = CreateAppearance(XRect2.FromEdges(0, 0, 20, 20), null, 0, ManifestStrings.ResolveString(-42184190), font, string.Format(ManifestStrings.ResolveString(-42029030), OnStateName));
                offAppearance = CreateAppearance(XRect2.FromEdges(0, 0, 20, 20), null, 0, ManifestStrings.ResolveString(-42184190), font, string.Format(ManifestStrings.ResolveString(-42029030), ManifestStrings.ResolveString(-42056028)));
            }
        }

        /// <summary>
        /// Draws scratch ovals (outline, then filled) to capture drawing content, then deletes them. The drawing
        /// text and colour are saved first and restored afterwards, so the caller's drawing state
        /// is unchanged.
        /// </summary>
        private void EnsureComboAppearances()
        {
            if (comboAppearance == null || baseAppearance == null)
            {
                var text = Document.DrawRectangle.Text;
                Document.DrawRectangle.Text = ManifestStrings.ResolveString(-42386349);
                int id = Document.AddOval(false);
                // The content of each scratch oval is read into a string before the oval is
                // deleted, so only its drawing content outlives it.
                string content = Document.GetInfo(id, ManifestStrings.ResolveString(-42029047));
                Document.DeletePage(id);
                var color = Document.DrawColor.PatternName;
                // The colour is changed only for the second, filled oval; the first oval is drawn
                // with the caller's colour.
                Document.DrawColor.PatternName = ManifestStrings.ResolveString(-42391056);
                Document.DrawRectangle.Text = ManifestStrings.ResolveString(-42386269);
                id = Document.AddOval(true);
                string extra = Document.GetInfo(id, ManifestStrings.ResolveString(-42029047));
                Document.DeletePage(id);
                Document.DrawColor.PatternName = color;
                Document.DrawRectangle.Text = text;
                // comboAppearance concatenates the outline and filled content, while
                // baseAppearance uses the outline alone; neither gets font or form resources
                // because b and d are null.
                comboAppearance = CreateAppearance(XRect2.FromEdges(0, 0, 20, 20), null, 0, null, 0, content + extra);
                baseAppearance = CreateAppearance(XRect2.FromEdges(0, 0, 20, 20), null, 0, null, 0, content);
            }
        }

        /// <summary>
        /// Creates a new form object and wraps it as an appearance with bounding box a and content
        /// f. For b or d, null omits that resource dictionary, an empty string creates it empty,
        /// and a non-empty name maps to object c or e respectively.
        /// </summary>
        private AppearanceStream CreateAppearance(XRect2 a, string b, int c, string d, int e, string f)
        {
            FormXObject xobject = (FormXObject)Document.IndirectObjectStore[Document.AddObject(ManifestStrings.ResolveString(-42386253))];
            var appearance = new AppearanceStream(xobject);
            appearance.GetAlternate().ApplyRect(a);
            if (b != null)
            {
                appearance.GetSub().SetXObjects(new DictElement<FormField2>(appearance, CreateMode.Default));
                if (b.Length > 0)
                    appearance.GetSub().GetXObjects()[b] = new FormField2(Document.IndirectObjectStore[c]);
            }
            if (d != null)
            {
                appearance.GetSub().SetFonts(new DictElement<CaptionElement3>(appearance, CreateMode.Default));
                if (d.Length > 0)
                    appearance.GetSub().GetFonts()[d] = new CaptionElement3(Document.IndirectObjectStore[e]);
            }
            xobject.WriteText(f);
            if (xobject.EncodedLength > 64)
            {
                xobject.IsWellFormed();
            }
            return appearance;
        }

        /// <summary>
        /// Creates, in order, each missing level of the form structure: the form dictionary, its
        /// field array, its default resources and their font dictionary. Each step relies on the
        /// one before, because the later getters are called on the earlier results without a null
        /// check.
        /// </summary>
        public void EnsureAcroForm()
        {
            PageElement3 catalog = new PageElement3(Document.IndirectObjectStore.Catalog);
            if (catalog.GetPageActions() == null)
            {
                catalog.SetAcroForm(new GroupElement12(catalog, CreateMode.Owned));
            }
            if (catalog.GetPageActions().GetItems() == null)
            {
                catalog.GetPageActions().SetFieldArray(new ArrayElement<CompositeElement5>(catalog, CreateMode.Default));
            }
            if (catalog.GetPageActions().GetDefaultResources() == null)
            {
                catalog.GetPageActions().SetDefaultResources(new ContainerElement8(catalog, CreateMode.Default));
            }
            if (catalog.GetPageActions().GetDefaultResources().GetFonts() == null)
            {
                catalog.GetPageActions().GetDefaultResources().SetFonts(new DictElement<CaptionElement3>(catalog, CreateMode.Default));
            }
            DictAtom key = catalog.GetPageActions().GetDefaultResources().GetFonts().GetDictionary();
            // Each of the three default fonts is added with Latin encoding only when its key is
            // absent, so repeated calls do not add it again.
            if (!key.HasKey(ManifestStrings.ResolveString(-42181137)))
            {
                AddCatalogEntry(Document.IndirectObjectStore[Document.AddFont(ManifestStrings.ResolveString(-42065746), TextEncoding.Latin)], ManifestStrings.ResolveString(-42072043), ManifestStrings.ResolveString(-42181137));
            }
            if (!key.HasKey(ManifestStrings.ResolveString(-42181126)))
            {
                AddCatalogEntry(Document.IndirectObjectStore[Document.AddFont(ManifestStrings.ResolveString(-42065784), TextEncoding.Latin)], ManifestStrings.ResolveString(-42072043), ManifestStrings.ResolveString(-42181126));
            }
            if (!key.HasKey(ManifestStrings.ResolveString(-42184190)))
            {
                AddCatalogEntry(Document.IndirectObjectStore[Document.AddFont(ManifestStrings.ResolveString(-42028069), TextEncoding.Latin)], ManifestStrings.ResolveString(-42072043), ManifestStrings.ResolveString(-42184190));
            }
            if (catalog.GetPageActions().GetItems().GetReference() != null)
            {
                catalog.GetPageActions().SetFieldArray(catalog.GetPageActions().GetItems());
            }
        }

        /// <summary>
        /// Makes the objects in b the children of field a, moves the first label and first default
        /// value found among them up to a, and clears label, value and default value on each item.
        /// </summary>
        private void AdoptChildren(IndirectObject a, List<IndirectObject> b)
        {
            CompositeElement5 parent = new CompositeElement5(a);
            int parentId = parent.GetOwningDocument().ObjectId;
            // An empty list, or a list holding only a itself, leaves a with no children array.
            if (b.Count == 0 || (b.Count == 1 && b[0].ObjectId == parentId))
            {
                parent.SetKids(null);
                return;
            }
            // A new children array replaces any existing one, so earlier children of a are no
            // longer listed.
            parent.SetKids(new ArrayElement<CompositeElement5>(parent, CreateMode.Default));
            string label = null;
            Element defaultValue = null;
            foreach (IndirectObject item in b)
            {
                CompositeElement5 child = new CompositeElement5(item);
                // a itself may appear in the list; it is not added as its own child but still
                // takes part in the label and value steps below.
                if (child.GetOwningDocument().ObjectId != parentId)
                {
                    child.SetParent(parent);
                    parent.GetChildItems().Add(child);
                }
                if (label == null)
                {
                    label = child.GetLabel();
                }

                if (defaultValue == null)
                {
                    defaultValue = child.GetSecondLink();
                }

                // These are cleared on every item, including a when it is in the list, which is
                // why a's own label and default value are set only after the loop.
                child.SetLabel(null);
                child.SetValue(null);
                child.SetDefaultValue(null);
            }
            if (label != null)
            {
                parent.SetLabel(label);
            }

            if (defaultValue != null)
            {
                parent.SetDefaultValue(defaultValue);
            }
        }

        /// <summary>
        /// Both text-field methods pass a type key to AddTextFieldCore, and the multiline key also
        /// selects a different repeat count there.
        /// </summary>
        public FormField3 AddMultilineField(XRect2 a, string b)
        {
            return AddTextFieldCore(ManifestStrings.ResolveString(-42386139), a, b);
        }

        public FormField3 AddTextField(XRect2 a, string b)
        {
            return AddTextFieldCore(ManifestStrings.ResolveString(-42386124), a, b);
        }

        private FormField3 AddTextFieldCore(string a, XRect2 b, string c)
        {
            // Any other type key returns null without creating anything.
            if (a == ManifestStrings.ResolveString(-42386139) || a == ManifestStrings.ResolveString(-42386124))
            {
                TransformedGroup group = new TransformedGroup(Document, b);
                FormField3 field = FormField3.FromObject(group.ObjectId, group.ObjectSoup);
                // The field is named and linked into the form through the indexer before its
                // properties are set, so a dotted name creates intermediate parents.
                this[c] = field;
                CompositeElement5 element = new CompositeElement5(field);
                element.SetLabel(ManifestStrings.ResolveString(-42021641));
                // The multiline key gives 131072, the other accepted key 0.
                element.SetRepeatCount(new int?(a == ManifestStrings.ResolveString(-42386139) ? 131072 : 0));
                element.SetNote(ManifestStrings.ResolveString(-42386170));
                // Starts the field with an empty string list and a single zero integer.
                field.WriteOptions(new string[0], new int[1]);
                return field;
            }
            return null;
        }

        public FormField3 AddFieldGroup(List<IndirectObject> a, string b, string c)
        {
            // A group needs at least one member; an empty list throws before any object is
            // created.
            if (a.Count == 0)
            {
                throw new Exception(ManifestStrings.ResolveString(-42386072));
            }
            FormField3 field = FormField3.FromObject(Document.AddObject(ManifestStrings.ResolveString(-42386107)), Document.IndirectObjectStore);
            this[b] = field;
            // The group is linked into the form before its members move under it, and c then
            // becomes its string value.
            AdoptChildren(field, a);
            CompositeElement5 element = new CompositeElement5(field);
            element.SetValue(new Element(new StringAtom(c), field));
            return field;
        }

        /// <summary>
        /// Without a name b the button is never passed to the indexer, so it is not linked into the
        /// form tree; without c no value is set.
        /// </summary>
        public FormField3 AddPushButton(XRect2 a, string b, string c)
        {
            AtomContainer container = new AtomContainer(Document, a);
            FormField3 field = FormField3.FromObject(container.ObjectId, container.ObjectSoup);
            if (b != null)
            {
                this[b] = field;
            }
            CompositeElement5 element = new CompositeElement5(field);
            element.SetLabel(ManifestStrings.ResolveString(-42021664));
            element.SetRepeatCount(new int?(4096));
            element.SetPriority(new int?(1));
            element.SetNote(ManifestStrings.ResolveString(-42386170));
            if (c != null)
            {
                element.SetValue(new Element(new StringAtom(c), field));
            }
            return field;
        }

        public FormField3 AddComboBox(XRect2 a, string b, string c)
        {
            ChartWidget widget = new ChartWidget(Document, a, c);
            FormField3 field = FormField3.FromObject(widget.ObjectId, widget.ObjectSoup);
            this[b] = field;
            CompositeElement5 element = new CompositeElement5(field);
            element.SetLabel(ManifestStrings.ResolveString(-42021639));
            element.SetRepeatCount(new int?(65536));
            element.SetNote(ManifestStrings.ResolveString(-42385999));
            return field;
        }

        public FormField3 AddCheckBox(XRect2 a, string b, bool c)
        {
            PageLayerFactory factory = new PageLayerFactory(Document, a, c);
            FormField3 field = FormField3.FromObject(factory.ObjectId, factory.ObjectSoup);
            this[b] = field;
            CompositeElement5 element = new CompositeElement5(field);
            element.SetLabel(ManifestStrings.ResolveString(-42021639));
            // The value is one of two fixed names chosen by c, which is also passed to
            // PageLayerFactory.
            element.SetValue(new Element(new NameAtom(c ? ManifestStrings.ResolveString(-42028786) : ManifestStrings.ResolveString(-42028752)), element.GetDocument()));
            return field;
        }

        public FormField3 AddRadioButtons(XRect2[] a, string b, int c)
        {
            List<IndirectObject> items = new List<IndirectObject>();
            for (int index = 0; index < a.Length; index++)
            {
                // Each button is named after its index and only the one at index c is created
                // selected; for three rectangles and c = 1 the names are "0", "1" and "2", the
                // second is selected, and the group value set below is the name "1".
                DictionaryElementHolder holder = new DictionaryElementHolder(Document, a[index], index.ToString(), index == c);
                items.Add(holder);
            }
            FormField3 field = FormField3.FromObject(Document.AddObject(ManifestStrings.ResolveString(-42386021)), Document.IndirectObjectStore);
            this[b] = field;
            AdoptChildren(field, items);
            CompositeElement5 element = new CompositeElement5(field);
            // If c matches no index, no button is selected but the group value is still set to c.
            element.SetValue(new Element(new NameAtom(c.ToString()), element.GetDocument()));
            return field;
        }


        /// <summary>
        /// Unlinks field a and its descendants from the form and their widgets from page annotation
        /// arrays; the objects themselves are not deleted here.
        /// </summary>
        public void RemoveField(FormField3 a)
        {
            var ids = new HashSet<int>();
            // Collects descendant ids into the set; the list passed is discarded after the call.
            FormField3.CollectDescendants(a, 100, ids, new List<FormField3>());

            ids.Add(a.ObjectId);

            // Widgets are removed from their pages first, then each collected id is removed from
            // its parent's children array or from the top-level array.
            foreach (Annotation2 widget in a.GetWidgets())
            {
                RemoveFromPageAnnotations(Document, widget.ObjectId);
            }
            foreach (int id in ids)
            {
                RemoveFromParentKids(Document, id);
            }
        }

        /// <summary>
        /// Returns without change when the object is not an annotation, has no page, or the page
        /// has no annotation array.
        /// </summary>
        private static void RemoveFromPageAnnotations(Document2 a, int b)
        {
            Annotation2 annotation = a.IndirectObjectStore[b] as Annotation2;
            if (annotation == null)
            {
                return;
            }
            PageRef page = annotation.Page;
            if (page == null)
            {
                return;
            }
            ArrayAtom annotations = page.ResolveAtom(Atom.GetChild(page.Content, ManifestStrings.ResolveString(-42024203))) as ArrayAtom;
            if (annotations == null)
            {
                return;
            }
            RemoveReference(annotations, b);
        }

        private static void RemoveFromParentKids(Document2 a, int b)
        {
            ArrayAtom kids = null;
            Catalog catalog = a.IndirectObjectStore.Catalog;
            IndirectObject item = a.IndirectObjectStore[b];
            // A field with no parent entry is looked up in the form dictionary's top-level array;
            // otherwise it is looked up in its parent's children array.
            IndirectObject parent = catalog.ResolveObject(Atom.GetChild(item.Content, ManifestStrings.ResolveString(-42010631)));
            if (parent == null)
            {
                Atom form = catalog.ResolveAtom(Atom.GetChild(catalog.Content, ManifestStrings.ResolveString(-42073731)));
                kids = catalog.ResolveAtom(Atom.GetChild(form, ManifestStrings.ResolveString(-42024209))) as ArrayAtom;
            }
            else
            {
                kids = parent.ResolveAtom(Atom.GetChild(parent.Content, ManifestStrings.ResolveString(-42021727))) as ArrayAtom;
            }

            // The parent entry is removed only when an array was found, so a field whose array is
            // missing keeps its link.
            if (kids != null)
            {
                RemoveReference(kids, b);
                Atom.RemoveChild(item.Content, ManifestStrings.ResolveString(-42010631));
            }
        }

        /// <summary>
        /// Removes only the first reference to object b and reports whether one was found; any
        /// later duplicates stay.
        /// </summary>
        private static bool RemoveReference(ArrayAtom a, int b)
        {
            if (a != null)
            {
                for (int index = 0; index < a.Count; index++)
                {
                    ReferenceAtom2 reference = a[index] as ReferenceAtom2;
                    if (reference != null && reference.ObjectNumber == b)
                    {
                        RemoveEntry(a, index);
                        return true;
                    }
                }
            }
            return false;
        }
        private static void RemoveEntry(ArrayAtom a, int b)
        {
            // Index 0 is removed by copying the entries, clearing the array and appending all but
            // the first; other indices use RemoveAt.
            if (b == 0)
            {
                Atom[] array = new Atom[a.Count];
                a.CopyTo(array, 0);
                a.Clear();
                for (int i = 1; i < array.Length; i++)
                {
                    a.Append(array[i]);
                }
                return;
            }
            a.RemoveAt(b);
        }
        
        /// <summary>
        /// Finds siblings of a, under its parent or at the top level, that share a caption, and
        /// moves each such set under one new node. That node takes over their label, caption,
        /// prefix, repeat count, value and default value. Returns true if at least one set was
        /// merged.
        /// </summary>
        public bool MergeDuplicateFields(FormField3 a)
        {
            bool result = false;
            PageElement3 catalog = new PageElement3(Document.IndirectObjectStore[Document.RootCatalogId]);
            CompositeElement5 element = new CompositeElement5(a);
            CompositeElement5 parent = element.GetLinkedNode();
            GroupElement12 acroForm = catalog.GetPageActions();
            // Without a parent, field a counts as top-level and its siblings are the form's own
            // field array.
            ArrayElement<CompositeElement5> siblings = parent != null ? parent.GetChildItems() : acroForm.GetItems();
            var groups = new Dictionary<string, List<CompositeElement5>>();
            // Siblings without a caption are skipped, since a null caption cannot be a dictionary key.
            foreach (CompositeElement5 sibling in siblings)
            {
                if (sibling != null)
                {
                    string caption = sibling.GetCaption();
                    if (caption == null)
                    {
                        continue;
                    }
                    if (!groups.ContainsKey(caption))
                    {
                        groups[caption] = new List<CompositeElement5>();
                    }
                    groups[caption].Add(sibling);
                }
            }
            foreach (KeyValuePair<string, List<CompositeElement5>> group in groups)
            {
                // Example: siblings captioned x, x and y give one merged node holding both x
                // fields, while the y field is left alone.
                if (group.Value.Count > 1)
                {
                    result = true;
                    // The new node joins the same level as the group before the members move, but
                    // after grouping is done, so it is never grouped itself.
                    CompositeElement5 merged = new CompositeElement5(catalog, CreateMode.Default);
                    merged.SetKids(new ArrayElement<CompositeElement5>(merged, CreateMode.Default));
                    if (parent != null)
                    {
                        parent.GetChildItems().Add(merged);
                        merged.SetParent(parent);
                    }
                    else
                    {
                        acroForm.GetItems().Add(merged);
                    }
                    // When several members carry the same property, the last non-empty one
                    // processed ends up on the merged node, and each member's copy is cleared.
                    foreach (CompositeElement5 item in group.Value)
                    {
                        if (!string.IsNullOrEmpty(item.GetLabel()))
                        {
                            merged.SetLabel(item.GetLabel());
                            item.SetLabel(null);
                        }
                        if (!string.IsNullOrEmpty(item.GetCaption()))
                        {
                            merged.SetCaption(item.GetCaption());
                            item.SetCaption(null);
                        }
                        if (!string.IsNullOrEmpty(item.GetPrefix()))
                        {
                            merged.SetPrefix(item.GetPrefix());
                            item.SetPrefix(null);
                        }
                        int? repeatCount = item.GetRepeatCount();
                        if (repeatCount.HasValue)
                        {
                            merged.SetRepeatCount(item.GetRepeatCount());
                            repeatCount = default(int?);
                            item.SetRepeatCount(repeatCount);
                        }

                        if (item.GetFirstLink() != null)
                        {
                            merged.SetValue(item.GetFirstLink());
                            item.SetValue(null);
                        }
                        if (item.GetSecondLink() != null)
                        {
                            merged.SetDefaultValue(item.GetSecondLink());
                            item.SetDefaultValue(null);
                        }
                        // siblings can be changed here because the loop runs over the group list
                        // built earlier, not over siblings.
                        siblings.Remove(item);
                        merged.GetChildItems().Add(item);
                        item.SetParent(merged);
                    }
                }
            }
            return result;
        }
    }
