using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// An annotation such as a text note or hyperlink.
	/// </summary>
	[Description("An Annotation such as a text note or hyperlink."), Category("Component")]
	internal class Annotation : IndirectObject
	{
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// empty
		}

		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[Description("The sub-type of Annotation."), Category("Settings")]
		public string SubType
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.SubType, 0);
				GC.KeepAlive(this);
				return tmp;
			}
		}

		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Description("The visible text of the annotation."), Category("Settings")]
		public string Contents
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.Contents, 0);
				GC.KeepAlive(this);
				return tmp;
			}
		}

		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Description("The full name of any form field associated with this annotation."), Category("Settings")]
		public string FullName
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.FullName, 0);
				GC.KeepAlive(this);
				return tmp;
			}
		}

		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Description("The field type of any form field associated with this annotation."), Category("Settings")]
		public string FieldType
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
				GC.KeepAlive(this);
				return tmp;
			}
		}

		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Description("The value of any form field associated with this annotation."), Category("Settings")]
		public string FieldValue
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0);
				GC.KeepAlive(this);
				return tmp;
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Description("The possible values for any form field associated with this annotation."), Category("Settings")]
		public string[] GetFieldOptions()
		{
			string tmp = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// Options come back as one comma-separated escaped string and are split into single
			// values.
			return Utilities.UnescapeStringToStringArray(tmp, ",");
		}

		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Description("The Page on which this annotation is located."), Category("Settings")]
		public Page Page
		{
			get
			{
				if (mObjects == null) return null;
				int id = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
				GC.KeepAlive(this);
				return mObjects[id] as Page;
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Description("The rectangle which defines the position and area of the annotation on the page."), Category("Settings")]
		public XRect Rect
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
				GC.KeepAlive(this);
				// The rectangle is parsed from the native string form on every read; changing the
				// returned XRect does not change the annotation.
				return new XRect(tmp);
			}
		}

		internal static new Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Annotation>(inIDs, inObjects);
		}
	}
}
