/*
 * Wraps one PDF form field held as a native indirect object, reading each property by asking that
 * object for a string or integer keyed by an ObjectMethod value. Options and Kids are read once
 * and cached in mOptions and mFields. GetKids asks the catalog for a tab-separated list of child
 * object IDs and names, then wraps each child as a Signature or a plain Field depending on its
 * type. Stamp walks the child tree depth-first, stamping and deleting every child before the field
 * itself, so parents are flattened last.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
    ///<summary>
    /// A field in a PDF form.
    ///</summary>
    [Category("Component"), Description("A field in a PDF form.")]
    internal class Field : IndirectObject
    {
        /// <summary>
        /// Cached children, filled on the first Kids read or by StampKids, and set back to null
        /// after stamping so a later read rebuilds it from the catalog.
        /// </summary>
        internal Fields mFields = null;
        /// <summary>
        /// Cached option list, set on the first Options read and not refreshed afterwards, so later
        /// changes to the underlying field are not seen through this property.
        /// </summary>
        internal string[] mOptions = null;
        internal Field(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects) { }
        ///<summary>The value of the field.</summary>
        [Category("Settings"),Description("The value of the field.")]
        public String Value {
            get {
                string tempValue = mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0);
                // KeepAlive holds this wrapper reachable until the native property call has
                // returned; the same pattern follows each native call in this class.
                GC.KeepAlive(this);
                return tempValue;
            }
            set {
                mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
                GC.KeepAlive(this);
            }
        }
        ///<summary>The type of the field.</summary>
        [Category("Settings"),Description("The type of the field.")]
        public FieldType FieldType {
            get {
                FieldType tempValue = GetFieldType(mIndirectObject);
                GC.KeepAlive(this);
                return tempValue;
            }
        }
        ///<summary>The possible values for this field.</summary>
        [Category("Settings"),Description("The possible values for this field.")]
        public string[] Options {
            get {
                if (mOptions == null) {
                    mOptions = GetOptions();
                }
                return mOptions;
            }
        }
        ///<summary>The fully qualified field name.</summary>
        [Category("Settings"),Description("The fully qualified field name.")]
        public string Name {
            get {
                string name = mIndirectObject.get_PropString(ObjectMethod.FullName, 0);
                GC.KeepAlive(this);
                return name;
            }
        }
        ///<summary>The Page on which this field is located.</summary>
        [Category("Settings"),Description("The Page on which this field is located.")]
        public Page Page {
            get {
                // With no object soup there is nothing to look the page index up in, so the result
                // is null.
                if (mObjects == null) {
                    return null;
                }
                int pageIndex = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
                GC.KeepAlive(this);
                // The native Page property yields an object index, and the as cast gives null when
                // the object at that index is not a Page.
                return mObjects[pageIndex] as Page;
            }
        }
        ///<summary>The rectangle which defines the position and area of the annotation on the page.</summary>
        [Category("Settings"),Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect {
            get {
                string rect = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
                GC.KeepAlive(this);
                // The rectangle arrives as a string and XRect parses it.
                return new XRect(rect);
            }
        }

        ///<summary>All the children of this field.</summary>
        [Category("Settings"),Description("All the children of this field.")]
        public Fields Kids {
            get {
                if (mFields == null) {
                    int id = ID;
                    // An ID of zero means there is no underlying object to ask the catalog about,
                    // so an empty collection with no fields and no names is cached instead.
                    mFields = id == 0 ? new Fields(new Field[0], new String[0]) : GetKids(id, mObjects);
                }
                return mFields;
            }
        }

        ///<summary>Prepare document for drawing at the field location.</summary>
        [Category("Settings"),Description("Prepare document for drawing at the field location.")]
        public bool Focus() {
            int tempValue = mIndirectObject.get_PropInt32(ObjectMethod.Focus, 0);
            GC.KeepAlive(this);
            // Any nonzero value from the native Focus property counts as success.
            return tempValue != 0;
        }
        ///<summary>Stamp this field into the document.</summary>
        [Category("Settings"),Description("Stamp this field into the document.")]
        public void Stamp()  {
            StampKids(0);
        }
        ///<summary>The partial field name.</summary>
        [Category("Settings"),Description("The partial field name.")]
        public string PartialName {
            get {
                string partialName = mIndirectObject.get_PropString(ObjectMethod.PartialName, 0);
                GC.KeepAlive(this);
                return partialName;
            }
        }
        ///<summary>The format for this field.</summary>
        [Category("Settings"),Description("The format for this field.")]
        public string Format {
            get {
                string format = mIndirectObject.get_PropString(ObjectMethod.Format, 0);
                GC.KeepAlive(this);
                return format;
            }
        }
        ///<summary>Whether the field supports multiple selections.</summary>
        [Category("Settings"),Description("Whether the field supports multiple selections.")]
        public bool MultiSelect {
            get {
                int multiSelect = mIndirectObject.get_PropInt32(ObjectMethod.MultiSelect, 0);
                GC.KeepAlive(this);
                return multiSelect != 0;
            }
        }
        internal static Fields GetKids(int id, ObjectSoup soup) {
            int[] objectIds = null;
            string[] names = null;            
            Catalog catalog = soup == null ? null : soup.Catalog;
            // When the soup or its catalog is missing, an empty string is parsed in place of the
            // catalog's field string.
            string fieldString = catalog == null ? "" : catalog.GetFieldString(id);
            // The field string is split on tabs into two parallel arrays, child object IDs and
            // their names, which are passed on together to Fields.
            Utilities.UnescapeStringToIntStringArray(fieldString, "\t", out objectIds, out names);
            Field[] fields = new Field[objectIds.Length];
            for (int i = 0; i < objectIds.Length; i++) {
                NIndirectObject obj = catalog.mObjects.GetObjectPtr(objectIds[i]);
                // A missing object still takes its slot as null, so each field stays at the same
                // index as its name.
                if (obj.IsNull) {
                    fields[i] = null;
                } else if (GetFieldType(obj) == FieldType.Signature) {
                    fields[i] = new Signature(obj, catalog.mObjects);
                } else {
                    fields[i] = new Field(obj, catalog.mObjects);
                }
            }
            return new Fields(fields,names);
        }
        internal static FieldType GetFieldType(NIndirectObject inIndirectObject) {
            string type = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
            FieldType tempFieldType = FieldType.Unknown;
            // Any type string not listed here, including null, leaves the result as Unknown.
            switch (type) {
                case "Pushbutton" :
                    tempFieldType = FieldType.Pushbutton;
                    break;
                case "Checkbox" :
                    tempFieldType = FieldType.Checkbox;
                    break;
                case "Radio" :
                    tempFieldType = FieldType.Radio;
                    break;
                case "Text" :
                    tempFieldType = FieldType.Text;
                    break;
                case "List" :
                    tempFieldType = FieldType.List;
                    break;
                case "Combo" :
                    tempFieldType = FieldType.Combo;
                    break;
                case "Signature" :
                    tempFieldType = FieldType.Signature;
                    break;
            }
            return tempFieldType;

        }
        internal void StampKids(int depth) {
            // The cap stops recursion through deeply nested or cyclic field trees; a field past
            // depth 100 is not stamped at all.
            if (depth > 100) {
                return;
            }
            int id = ID;
            // A field with no underlying object has nothing to stamp.
            if (id == 0) {
                return;
            }
            if (mFields == null) {
                mFields = GetKids(id, mObjects);
            }
            // Each child subtree is stamped before this field, so children are flattened ahead of
            // their parent.
            foreach (Field field in mFields) {
                if (field != null) {
                    field.StampKids(depth+1);
                }
            }
            // The children have just been deleted from the document, so the cache is dropped
            // rather than left holding removed objects.
            mFields = null;
            StampSelf();
        }
        internal void StampSelf() {
            // Reading the Stamp property is what triggers the native stamp, so its return value is
            // ignored.
            mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
            // After stamping, the field's object is deleted from the document, so this wrapper no
            // longer refers to a live field.
            mObjects.Doc.Delete(ID);
            GC.KeepAlive(this);
        }

        internal string[] GetOptions() {
            string optionsString = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            // The native options come back as a single escaped string, which is split on commas
            // into one entry per option.
            return Utilities.UnescapeStringToStringArray(optionsString, ",");
        }

    }
}
