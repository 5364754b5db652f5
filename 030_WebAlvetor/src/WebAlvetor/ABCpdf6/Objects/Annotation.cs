using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf6;
using WebAlvetor.ABCpdf6.Atoms;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
    #region Annotation

    /// <summary>
    /// An Annotation such as a text note or hyperlink.
    /// </summary>
    [Description("An Annotation such as a text note or hyperlink.")]
    [Category("Component")]
    internal class Annotation : IndirectObject
    {
        #region Constructor

        internal Annotation(
            NIndirectObject inIndirectObject,
            ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The sub-type of Annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The sub-type of Annotation.")]
        public String SubType
        {
            get
            {
                // GC.KeepAlive after the native read keeps this wrapper, and so the underlying
                // object it owns, from being collected until the call has returned. The same
                // pattern follows every native call in this class.
                String rval = mIndirectObject.get_PropString(ObjectMethod.SubType, 0);
                GC.KeepAlive(this);
                return rval;
            }
        }

        /// <summary>
        /// The visible text of the annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The visible text of the annotation.")]
        public String Contents
        {
            get
            {
                String rval = mIndirectObject.get_PropString(ObjectMethod.Contents, 0);
                GC.KeepAlive(this);
                return rval;
            }
        }

        /// <summary>
        /// The full name of any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The full name of any form field associated with this annotation.")]
        public String FullName
        {
            get
            {
                String rval = mIndirectObject.get_PropString(ObjectMethod.FullName, 0);
                GC.KeepAlive(this);
                return rval;
            }
        }

        /// <summary>
        /// The field type of any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The field type of any form field associated with this annotation.")]
        public FieldType FieldType
        {
            get
            {
                // The field type is worked out from the underlying object by Field, not read as a
                // plain string property.
                FieldType rval = Field.GetFieldType(mIndirectObject);
                GC.KeepAlive(this);
                return rval;
            }
        }

        /// <summary>
        /// The value of any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The value of any form field associated with this annotation.")]
        public String FieldValue
        {
            get
            {
                String rval = mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0);
                GC.KeepAlive(this);
                return rval;
            }
            set
            {
                // Setting the value does not refresh how the field looks; call UpdateAppearance
                // afterwards so the visible appearance matches.
                mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The possible values for any form field associated with this annotation.
        /// </summary>
        [Category("Settings")]
        [Description("The possible values for any form field associated with this annotation.")]
        public String[] GetFieldOptions()
        {
            // Options come back as one comma separated string, which is unescaped and split into
            // separate values.
            String rval = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            GC.KeepAlive(this);
            return WebAlvetor.ABCpdf8.Internal.Utilities.UnescapeStringToStringArray(rval, ",");
        }

        /// <summary>
        /// The Page on which this annotation is located.
        /// </summary>
        [Category("Settings")]
        [Description("The Page on which this annotation is located.")]
        public Page Page
        {
            get
            {
                // Without an object collection there is nothing to resolve the page ID against, so
                // null is returned.
                if (mObjects == null) { return null; }
                int i = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
                GC.KeepAlive(this);
                // The native call returns an object ID; if that ID is not a Page in the
                // collection, the cast yields null rather than throwing.
                return mObjects[i] as Page;
            }
        }

        /// <summary>
        /// The rectangle which defines the position and area of the annotation on the page.
        /// </summary>
        [Category("Settings")]
        [Description("The rectangle which defines the position and area of the annotation on the page.")]
        public XRect Rect
        {
            get
            {
                // The rectangle arrives as text and is parsed by the XRect constructor.
                String str = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
                GC.KeepAlive(this);
                return new XRect(str);
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Update the Appearance Stream for this Annotation. 
        /// </summary>
        [Category("Settings")]
        [Description("Update the Appearance Stream for this Annotation.")]
        public void UpdateAppearance()
        {
            // The native call is made only for its side effect of rebuilding the appearance
            // stream; the integer result is ignored.
            mIndirectObject.get_PropInt32(ObjectMethod.UpdateAppearance, 0);
            GC.KeepAlive(this);
        }

        #endregion

        #region Internal

        /// <summary>
        /// Builds one Annotation for each ID, in the same order as the input array.
        /// </summary>
        internal static Annotation[] MakeArray(
            Int32[] inIDs,
            ObjectSoup inObjects)
        {
            return MakeArray<Annotation>(inIDs, inObjects);
        }

        #endregion
    }

    #endregion
}
