/*
 * Wraps a Doc's interactive form. It lazily builds and caches the top-level Field collection,
 * resolves dotted full names to nested fields, and reads or writes three form-wide flags. The
 * flags are not stored here: each get and set goes straight to the Doc's info entries on object 0,
 * as the strings "1" or "0". The cached field list is dropped after Stamp and on Refresh, so the
 * next access rebuilds it from the document's ObjectSoup.
 */
using System;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf5.Objects;

namespace WebAlvetor.ABCpdf5
{
	/// <summary>
	/// XForm Class.
	/// </summary>
	[System.ComponentModel.Description("XForm Class.")]
	[System.ComponentModel.Category("Component")]
	internal class XForm
	{
		/// <summary>
		/// Doc that backs every member through its ObjectSoup and info entries. It is set once by
		/// the constructor.
		/// </summary>
		internal Doc mDoc;
		/// <summary>
		/// Cache of the top-level fields. Null means the list has not been built yet or has been
		/// invalidated.
		/// </summary>
		internal Fields mFields;

		internal XForm(Doc inDoc)
		{
			mDoc = inDoc;
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("All top level fields in the form.")]
		public virtual WebAlvetor.ABCpdf5.Objects.Fields Fields
		{
			get
			{
				if (mFields == null)
				{
					// Built on first use from the kids of object 0 in the document's ObjectSoup,
					// then reused until cleared.
					mFields = WebAlvetor.ABCpdf5.Objects.Field.GetKids(0, mDoc.ObjectSoup);
				}
				return mFields;
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields
		{
			get
			{
				// Any value other than exactly "1" reads as false, including a missing entry. The
				// other two flags follow the same rule.
				return (mDoc.GetInfo(0, "FormatFields") == "1");
			}

			set
			{
				mDoc.SetInfo(0, "FormatFields", value ? "1" : "0");
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances
		{
			get
			{
				return (mDoc.GetInfo(0, "GenerateAppearances") == "1");
			}

			set
			{
				mDoc.SetInfo(0, "GenerateAppearances", value ? "1" : "0");
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances
		{
			get
			{
				return (mDoc.GetInfo(0, "NeedAppearances") == "1");
			}

			set
			{
				mDoc.SetInfo(0, "NeedAppearances", value ? "1" : "0");
			}
		}

		/// <summary>
		/// Returns a particular field referenced by full name.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Returns a particular field referenced by full name.")]
		public Field this [string name]
		{
			get
			{
				Field aField = null;
				// A full name such as "a.b.c" splits into "a", "b" and "c". The first part is
				// looked up among the top-level Fields and each later part among the previous
				// field's Kids, so a name with no dot is a plain top-level lookup.
				string[] names = name.Split('.');
				for (int i = 0; i < names.Length; i++)
				{
					aField = (i == 0) ? Fields[names[i]] : aField.Kids[names[i]];
					// A missing part ends the walk early, and the whole lookup returns null.
					if (aField == null)
					{
						break;
					}
				}

				return aField;
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Stamp all fields into the document.")]
		public void Stamp()
		{
			Fields aFields = Fields;
			foreach (Field aField in aFields)
			{
				// Null entries in the collection are skipped rather than stamped.
				if (aField != null)
				{
					aField.Stamp();
				}
			}
			// The cached list is dropped after stamping, so the next Fields read rebuilds it from
			// the document instead of returning the collection that was just stamped.
			mFields = null;
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Refresh and reload the document fields.")]
		public void Refresh()
		{
			// Only the cache is cleared here; the actual reload is deferred to the next Fields
			// read.
			mFields = null;
		}
	}
}
